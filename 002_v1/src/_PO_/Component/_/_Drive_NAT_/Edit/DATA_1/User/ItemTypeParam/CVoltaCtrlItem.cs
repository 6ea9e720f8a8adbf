using System.Windows.Forms;
using TPO.TPOComponents;
using TPO;
using TPO.Config;
namespace v1
{
    partial class CVoltaCtrlItem : ConfigItem
    {
        public CVoltaCtrlItem(int idItem)
        {
            bool bDestroyBase = false;
            try
            {
                base.Init(idItem, 898, true);

                this.InitBuff();

                bDestroyBase = true;
            }
            finally
            {
                if (!bDestroyBase)
                    base.Dispose(true);
            }
        }
    }
}
