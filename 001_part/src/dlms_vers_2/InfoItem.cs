using TPO;
using TPO.Information;

namespace dlms_vers_v1
{
    //модель прибора
    class InfoItemDlmsModel : InfoItem
    {
        private string obis;
    }
    //модель прибора
    class InfoItemDlmsModelIec : InfoItem
    {
        private string obis;
    }
}
