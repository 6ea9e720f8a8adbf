/*
 * Configuration item with one group that holds the load profile capture period, read and written
 * by the CPrfParam handlers on CPrfParam.ProfileObis.
 */
using TPO.Config;

namespace dlms_vers_v3
{
    // Profile settings of the SPODES meters: the capture period of load profile 1 in minutes (CPrfParam).
    internal class CPrfItem : ConfigItem
    {
        public CPrfItem(int idItem)
        {
            // If any step throws, the flag stays false and the item is disposed before the
            // exception leaves the constructor.
            bool flag = false;
            try
            {
                base.Init(idItem, 4502, true);
                // Entered minutes are limited to 1..60 by this editor.
                int eTaverID = AddEditor(new NumbLimitEditor(1, 60));
                AddGroup(CreateGroupTAVER(eTaverID));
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

        private unsafe ConfigGroup CreateGroupTAVER(int eTaverID)
        {
            ConfigGroup grp = new ConfigGroup(4305);
            grp.AddValue(6002);
            ConfigParametr param = new ConfigParametr(4305, ParameterAccessType.ReadWrite, -1, CPrfParam.ProfileObis);
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CPrfParam.ReadTaverValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CPrfParam.WriteTaverValue);
            param.AddEditor(eTaverID);
            grp.AddParametr(param);
            return grp;
        }
    }
}
