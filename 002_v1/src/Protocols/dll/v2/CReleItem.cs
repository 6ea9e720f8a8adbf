using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    class CReleItem : ConfigItem
    {
        private static bool IsRele()
        {
            ce308.Prot.dll.Read("COMPL()");
            return ((int.Parse(ce308.Prot.dll.valuesArr[0]) & 0x10) > 0);
        }
    }
}
