using ce308.AlgProt;
using TPO;

namespace v1
{
    class InfoItemDlmsModelIec
    {
    }
}
