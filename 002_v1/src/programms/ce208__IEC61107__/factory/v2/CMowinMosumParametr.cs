using TPO.NativeDll;
using TPO.Config;
using System.Windows.Forms;
using TPO.Data;
using TPO;

namespace v2
{
    class CMowinMosumParametr
    {


        public CMowinMosumParametr()
        {
        }
    }
}
