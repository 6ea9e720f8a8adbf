using System;
using System.Collections.Generic;
using dlms_vers;
using dlms_vers_v1;
using TPO.Config;

namespace dlms_vers_v2
{
    // Protocol and time-out of the optical port: default mode (attribute 2, enum) of the IEC local port setup
    // 0.0.20.0.0.255 (IC19) and inactivity time-out in seconds (attribute 8, long-unsigned) of the HDLC setup
    // 0.0.22.0.0.255 (IC23).
    partial class CTimeOutDlmsParametr
    {
        const string PortObis = "0.0.20.0.0.255";
        const string HdlcObis = "0.0.22.0.0.255";

        public static unsafe void ReadProtValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // GetValue(0) is this parameter's only value. Read and write address the same
            // attribute.
            DlmsConfigTools.ReadLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), PortObis, 19, 2);
        }

        public static unsafe void WriteProtValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Written as an enum to match attribute 2 of IC19. The type passed on write must match
            // the attribute's type.
            DlmsConfigTools.WriteLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), PortObis, 19, 2, DlmsType.Enum);
        }

        public static unsafe void ReadTimeOutValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsConfigTools.ReadLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), HdlcObis, 23, 8);
        }

        public static unsafe void WriteTimeOutValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Long-unsigned holds 0..65535. The item's editor keeps the time-out within 5..100.
            DlmsConfigTools.WriteLong(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), HdlcObis, 23, 8, DlmsType.LongUnsigned);
        }
    }
}
