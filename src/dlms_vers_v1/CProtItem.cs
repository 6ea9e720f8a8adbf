/*
 * Builds a configuration item with a communication group and an access group. InitProt registers
 * two text editors first and then calls the group builders. CreateCommGroup registers its own
 * two-entry list editor, and CreateACSESSGroup wires write-only parameters to the admin and user
 * write handlers of CPSWParametr.
 */
using TPO;
using TPO.Config;
namespace dlms_vers_v1
{
    partial class CProtItem : ConfigItem
    {
        /// <summary>
        /// If Init or InitProt throws, the finally block disposes the item and the exception still
        /// propagates.
        /// </summary>
        public CProtItem(int idItem)
        {
            bool flag = false;
            try
            {
                base.Init(idItem, 4100, true);
                InitProt();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        private unsafe TPO.Config.ConfigGroup CreateACSESSGroup(int ePSW_ID, int ePSW_User_ID)
        {
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(4101);
            grp.AddValue(6002);
            // Both parameters in this group are write-only, and no read handler is attached to
            // either.
            TPO.Config.ConfigParametr data = new TPO.Config.ConfigParametr(4103, ParameterAccessType.Write, -1);
            data.AddEditor(ePSW_ID);
            data.OnWrite += new ConfigParametr.ExecuteValueHandler(CPSWParametr.WriteAdminValue);
            grp.AddParametr(data);
            data = new TPO.Config.ConfigParametr(4104, ParameterAccessType.Write, -1);

            data.AddEditor(ePSW_User_ID);
            data.OnWrite += new ConfigParametr.ExecuteValueHandler(CPSWParametr.WriteUserValue);
            grp.AddParametr(data);
            return grp;
        }

        private unsafe TPO.Config.ConfigGroup CreateCommGroup(int groupCaptionID)
        {
            int i;
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(groupCaptionID);
            grp.AddValue(6002);

            i = 0;

            string[] obis_Strid = new string[] { "0.0.20.0.0.255", "0.1.20.0.1.255", "0.0.20.0.1.255" };
            TPO.Config.ListEditor x = new TPO.Config.ListEditor();
            // Two entries: captions 8183 and 8184 with values 0 and 1.
            for (i = 0; i < 2; ++i)
            {
                x.AddItem(i + 8183, i);
            }
            int xe = AddEditor(x);

            // Read/write parameter bound to the first address string, using ReadProtValue,
            // WriteProtValue and the list editor.
            ConfigParametr data = new TPO.Config.ConfigParametr(20055, ParameterAccessType.ReadWrite, -1, obis_Strid[0]);
            data.OnRead += new ConfigParametr.ExecuteValueHandler(ReadProtValue);
            data.OnWrite += new ConfigParametr.ExecuteValueHandler(WriteProtValue);
            data.AddEditor(xe);

            grp.AddParametr(data);



            return grp;

        }

        private void InitProt()
        {
            int ePSW_User_ID, ePSW_ID;
            // The two text editors differ only in their first argument, 1 versus 0. Their IDs must
            // be taken before CreateACSESSGroup needs them.
            ePSW_ID = AddEditor(new TextEditor(1L, 9L));
            ePSW_User_ID = AddEditor(new TextEditor(0L, 9L));
            AddGroup(CreateCommGroup(20058));
            AddGroup(CreateACSESSGroup(ePSW_ID, ePSW_User_ID));

        }
    }
}
