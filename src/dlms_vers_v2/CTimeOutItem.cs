/*
 * Builds a configuration item with one group of two parameters. The first uses a two-entry list
 * editor and the second a NumbLimitEditor constructed with 5 and 100. Both editors are registered
 * on the item before the group is built, and the parameters store the returned editor indices.
 * Reads and writes go through the static handlers of CTimeOutDlmsParametr.
 */
using TPO;
using TPO.Config;

namespace dlms_vers_v2
{
    unsafe class CTimeOutItem : ConfigItem
    {
        public CTimeOutItem(int idItem, int captionID)
        {
            // If Init or InitGeneral throws, bNoAbort stays false and the finally block disposes
            // the partly built item.
            bool bNoAbort = false;
            try
            {
                Init(idItem, 8180, true);
                InitGeneral();
                bNoAbort = true;
            }
            finally
            {
                if (!bNoAbort)
                    Dispose(true);
            }
        }

        ConfigGroup CreateGroup(int eProtID, int eTimeOutID)
        {
            // The group and its single value get fixed IDs, and the two parameters are added in
            // order: the list parameter, then the limit parameter.
            ConfigGroup confGroup = new ConfigGroup(8180);
            confGroup.AddValue(6002);

            ConfigParametr protParam = new ConfigParametr(8181, ParameterAccessType.PASSIVE_READ_ACTIVE_WRITE, -1);
            protParam.OnRead += new ConfigParametr.ExecuteValueHandler(CTimeOutDlmsParametr.ReadProtValue);
            protParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CTimeOutDlmsParametr.WriteProtValue);
            protParam.AddEditor(eProtID);
            confGroup.AddParametr(protParam);

            ConfigParametr timeOutParam = new ConfigParametr(8182, ParameterAccessType.PASSIVE_READ_ACTIVE_WRITE, -1);
            timeOutParam.OnRead += new ConfigParametr.ExecuteValueHandler(CTimeOutDlmsParametr.ReadTimeOutValue);
            timeOutParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CTimeOutDlmsParametr.WriteTimeOutValue);
            timeOutParam.AddEditor(eTimeOutID);
            confGroup.AddParametr(timeOutParam);

            return confGroup;
        }

        void InitGeneral()
        {
            ListEditor wProt = new ListEditor();
            // The list maps captions 8183 and 8184 to values 0 and 1.
            for (int i = 0; i < 2; i++)
                wProt.AddItem(i + 8183, i);
            int eProtID = AddEditor(wProt);

            NumbLimitEditor timeOutEditor = new NumbLimitEditor(5, 100);
            int eTimeOutID = AddEditor(timeOutEditor);

            // The group must be created after both AddEditor calls, since its parameters take
            // their indices.
            AddGroup(CreateGroup(eProtID, eTimeOutID));
        }
    }
}
