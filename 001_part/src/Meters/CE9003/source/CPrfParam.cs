using Zaltetra;
using Zaltetra.Config;
using Zaltetra.Command;
using Zaltetra.Journal;
using Zaltetra.State;
using Tpo.Tools;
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
