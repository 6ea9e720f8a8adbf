using TPO;
using TPO.Config;
using TPO.Command;
using TPO.Journal;
using TPO.State;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    class CPrfParam
    {
        public CPrfParam()
        {

        }

    }
}
