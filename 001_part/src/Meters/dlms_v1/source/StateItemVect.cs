using TPO.Config;
using TPO.State;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    class StateItemVect
    {
        private unsafe static double GetRegisterDouble(DLMSClasses* dlms_un)
        {
            VARVALUE_CS value = new VARVALUE_CS(dlms_un->DlmsVarValue);

            return value.DoubleValue;
        }

    }
}
