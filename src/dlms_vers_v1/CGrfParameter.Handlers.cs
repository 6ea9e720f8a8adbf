using System;
using System.Collections.Generic;
using TPO.Config;

namespace dlms_vers_v1
{
    // Day schedules of the SPODES meters (CGrfItem): parameter p = day schedule p + 1 of the activity calendar
    // (DlmsCalendar), values = 16 pairs (start time, tariff); the active program is read, the passive one read and
    // written.
    partial class CGrfParameter
    {
        public static unsafe void ReadActivValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Only the active program is read; the schedules of this object are never written.
            DlmsCalendar.ReadDaysById(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), DlmsCalendar.DaysActive);
        }

        public static unsafe void ReadPasivValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsCalendar.ReadDaysById(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), DlmsCalendar.DaysPassive);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsCalendar.WriteDaysById(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList));
        }

        // A schedule is refused (its values flagged, so it is not written) when a time has no tariff, one time has two
        // tariffs, or the request leaves every schedule empty.
        public static unsafe void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // A parameter not in use is left alone and is not flagged.
            if (!DlmsConfigTools.IsParamUsed(request, ParameterID))
                return;
            List<GRAF> grfList = new List<GRAF>();
            // Values come in pairs: the time at the even index and the tariff at the next odd one.
            // With 16 pairs this reads indices 0..31. The first missing value ends the list, so
            // pairs after it are not checked.
            for (int i = 0; i < 2 * DlmsCalendar.SwitchCount; i += 2)
            {
                VALUE* time = request.GetValue(ParameterID, i);
                VALUE* tarifItem = request.GetValue(ParameterID, i + 1);
                if (time == null || tarifItem == null)
                    break;
                GRAF grf = new GRAF();
                grf.GetFromValue(tarifItem, time);
                grfList.Add(grf);
            }
            // An empty schedule is refused only when all 32 schedules of the request are empty as
            // well.
            bool error = IsErrorInGrf(grfList) || grfList.Exists(g => g.isError())
                || (IsAllNull(grfList) && IsAllGrfNull(ConfigID, GroupID, cValueList));
            DlmsConfigTools.SetParamError(request, ParameterID, error);
        }
    }
}
