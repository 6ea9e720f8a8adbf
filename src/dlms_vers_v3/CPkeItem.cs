/*
 * Builds the configuration item for two voltage limits. It holds one group and one shared editor,
 * and each limit is a read-write parameter routed to the IC3Parametr handlers with its own OBIS
 * code.
 */
using TPO.Config;

namespace dlms_vers_v3
{
    // Power quality settings of the SPODES meters: the voltage thresholds of the quality journals, registers
    // (IC3Parametr) 1.0.12.35.0.255 (over-limit) and 1.0.12.31.0.255 (under-limit), in volts.
    internal class CPkeItem : ConfigItem
    {
        public CPkeItem(int idItem)
        {
            // The flag stays false if Init, AddEditor or AddGroup throws; the finally block then
            // disposes the half-built item before the exception propagates.
            bool flag = false;
            try
            {
                base.Init(idItem, 5820, true);
                // Both limits share this editor through its returned id: 0..1000 with two
                // decimals.
                int eLimitID = AddEditor(new DoubleUpDownEditor(0, 1000, "F2"));
                AddGroup(CreateGroupVoltage(eLimitID));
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

        private unsafe ConfigGroup CreateGroupVoltage(int eLimitID)
        {
            ConfigGroup grp = new ConfigGroup(4565);
            grp.AddValue(6002);
            grp.AddParametr(CreateLimit(4563, "1.0.12.35.0.255", eLimitID));
            grp.AddParametr(CreateLimit(4564, "1.0.12.31.0.255", eLimitID));
            return grp;
        }

        private unsafe ConfigParametr CreateLimit(int captionID, string obis, int editorID)
        {
            ConfigParametr param = new ConfigParametr(captionID, ParameterAccessType.ReadWrite, -1, obis);
            param.OnRead += new ConfigParametr.ExecuteValueHandler(IC3Parametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(IC3Parametr.WriteValue);
            param.AddEditor(editorID);
            return param;
        }
    }
}
