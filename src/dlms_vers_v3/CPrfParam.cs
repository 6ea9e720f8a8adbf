/*
 * Provides read and write handlers for the profile capture period. The device stores it in
 * seconds, while the user sees it in minutes.
 */
using TPO;
using TPO.Config;
using TPO.Command;
using TPO.Journal;
using TPO.State;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    // Capture period of a profile (IC7 sender.ObisCode, attribute 4, seconds as double-long-unsigned) in minutes.
    class CPrfParam
    {
        public const string ProfileObis = "1.0.99.1.0.255";
        const int CapturePeriod = 4;

        public CPrfParam()
        {

        }

        /// <summary>
        /// Reads the long value of attribute 4 from class 7 into the first request value. It
        /// divides by 60 only when that value is marked as used, for example 1800 s becomes 30.
        /// </summary>
        public static unsafe void ReadTaverValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, System.Collections.Generic.Dictionary<string, System.IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            DlmsConfigTools.ReadLong(Session, v, sender.ObisCode, 7, CapturePeriod);
            if (DlmsConfigTools.IsUsed(v))
                v->Value /= 60;
        }

        /// <summary>
        /// Does nothing when the value is unused. Otherwise it multiplies by 60 (30 becomes 1800)
        /// and writes the result as double-long-unsigned.
        /// </summary>
        public static unsafe void WriteTaverValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, System.Collections.Generic.Dictionary<string, System.IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0);
            if (!DlmsConfigTools.IsUsed(v))
                return;
            long minutes = v->Value;
            v->Value = minutes * 60;
            DlmsConfigTools.WriteLong(Session, v, sender.ObisCode, 7, CapturePeriod, DlmsType.DoubleLongUnsigned);
            // Puts the minutes back so the caller's buffer still holds the value the user entered.
            v->Value = minutes;
        }

    }
}
