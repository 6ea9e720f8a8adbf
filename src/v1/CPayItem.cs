/*
 * Builds a configuration item of four groups: a CTE group of eight parameters and a CEN group of
 * two, each built once with groupID 1 and once with groupID 0. groupID picks the byte argument and
 * the step passed to every parameter in a group, and id is stored as paramIndex3. As a result, the
 * two copies share parameter IDs but differ in those values. All parameters read and write through
 * CDoubleDecConfigParametrWithIndex and run CMDENR_Parametr.BeforWriteValue before execution.
 */
using System.Windows.Forms;
using TPO.TPOComponents;
using TPO;
using TPO.Config;
namespace v1
{
    class CPayItem : ConfigItem
    {
        public CPayItem(int idItem)
        {
            bool bDestroyBase = false;
            try
            {
                base.Init(idItem, 896, true);

                InitBuff();

                // As in the other items, bDestroyBase is set only after InitBuff returns, so a
                // throw disposes the base item.
                bDestroyBase = true;
            }
            finally
            {
                if (!bDestroyBase)
                    base.Dispose(true);
            }
        }

        public void InitBuff()
        {
            // The F3 editor is shared by both CTE groups, and the F2 editor by both CEN groups.
            XNumericBuff tempNEditor1 = new XNumericBuff(0, 1000000, "F3");
            int nID_1 = base.AddEditor(tempNEditor1);
            XNumericBuff tempNEditor0 = new XNumericBuff(0, 10000000, "F2");
            int nID_0 = base.AddEditor(tempNEditor0);

            // Groups are added in the order CTE 1, CEN 1, CTE 0, CEN 0. The groupID 1 copies get
            // paramIndex3 -1, while the groupID 0 copies get 0 for CTE and 1 for CEN.
            base.AddGroup(this.CreateGroupCTE(1, nID_1, -1, 0x111F));
            base.AddGroup(this.CreateGroupCEN(1, nID_0, -1, 0x1121));

            base.AddGroup(this.CreateGroupCTE(0, nID_1, 0, 0x1120));
            base.AddGroup(this.CreateGroupCEN(0, nID_0, 1, 0x1122));
        }

        public unsafe ConfigGroup CreateGroupCTE(int groupID, int eCTE_ID,
                                                 int id, int captionID)
        {
            ConfigParametr param;

            ConfigGroup group = new ConfigGroup(captionID);
            group.AddValue(6002);
            group.isOneBefore = true;
            group.isStopByGroup = true;

            int curIndex = 1201;
            byte direct;

            // groupID 0 selects byte 2 and step -1; any other value selects byte 0 and step 1.
            // InitBuff's groupID 1 therefore gives byte 0 and step 1.
            switch (groupID)
            {
                case 0:
                    direct = (byte)2;
                    break;
                default:
                    direct = (byte)0;
                    break;
            }
            int step;
            switch (groupID)
            {
                case 0:
                    step = -1;
                    break;
                default:
                    step = 1;
                    break;
            }
            // Eight parameters with IDs 1201 to 1208 and index curIndex - 1200, that is, 1 to 8.
            // The first one built for groupID 1 is (1201, 0, -1, "CTE", 1, 1, 1000, false).
            for(uint i = 8; i > 0; i--)
            {
                param = new ConfigParametr(curIndex, direct,-1, "CTE",curIndex-1200, step, 1000, false);
                param.paramIndex3 = id;
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.WriteValue);
                param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleDecConfigParametrWithIndex.GetToReadParam);
                param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.SetReadValue);
                param.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.BeforWriteValue);
                param.AddEditor(eCTE_ID);
                group.AddParametr(param);
                curIndex++;
            }
            return group;
        }

        public unsafe ConfigGroup CreateGroupCEN(int groupID, int eCTE_ID, 
                                                 int id,int captionID)
        {
            ConfigParametr param;

            ConfigGroup group = new ConfigGroup(captionID);
            group.isOneBefore = true;
            group.isStopByGroup = true;

            group.AddValue(6002);

            int curIndex = 4317;
            byte direct;
            // Same groupID mapping as in CreateGroupCTE.
            switch (groupID)
            {
                case 0:
                    direct = (byte)2;
                    break;
                default:
                    direct = (byte)0;
                    break;
            }
            int step;
            switch (groupID)
            {
                case 0:
                    step = -1;
                    break;
                default:
                    step = 1;
                    break;
            }
            for (uint i = 2; i > 0; i--)
            {
                // Two parameters, IDs 4317 and 4318 with index 1 and 2, passing 100 where the CTE
                // group passes 1000.
                param = new ConfigParametr(curIndex, direct, -1, "CEN", curIndex - 4316, step, 100, false);
                param.paramIndex3 = id;
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.WriteValue);
                param.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.BeforWriteValue);

                param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleDecConfigParametrWithIndex.GetToReadParam);
                param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.SetReadValue);
                param.AddEditor(eCTE_ID);
                group.AddParametr(param);
                curIndex++;
            }
            return group;
        }
    }
}
