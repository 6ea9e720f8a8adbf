using System;
using System.Collections.Generic;
using TPO.Config;

namespace dlms_vers_v1
{
    partial class GRAF_DLMS_V1
    {
        // A switch of a day schedule from the host's values: tariff (list value) and start time (time editor)
        public unsafe void GetFromValue(VALUE* tarifItem, VALUE* time)
        {
            // A missing value reads as 0, so an absent pair counts as an empty switch (00:00,
            // tariff 0).
            tt = tarifItem == null ? 0 : (int)tarifItem->Value;
            hh = time == null || time->pDateTime == null ? 0 : time->pDateTime->Hour;
            mm = time == null || time->pDateTime == null ? 0 : time->pDateTime->Minute;
        }
    }

    // Day schedules of the DLMS v1 meters: parameter p = day schedule p + 1 of the activity calendar (DlmsCalendar),
    // values = 16 pairs (start time, tariff); the active program is read, the passive one read and written.
    partial class CGrfItemDlmsV1
    {
        private static unsafe void ReadActivValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsCalendar.ReadDaysById(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), DlmsCalendar.DaysActive);
        }

        private static unsafe void ReadPasivValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsCalendar.ReadDaysById(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList), DlmsCalendar.DaysPassive);
        }

        private static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            DlmsCalendar.WriteDaysById(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList));
        }

        // A schedule is refused (its values flagged, so it is not written) when a time has no tariff, one time has two
        // tariffs, or the request leaves every schedule empty.
        private static unsafe void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest request = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            // Schedules that are not part of the current request are not checked.
            if (!DlmsConfigTools.IsParamUsed(request, ParameterID))
                return;
            List<GRAF_DLMS_V1> grfList = DlmsCalendar.GetSwitches(request, ParameterID, 0);
            // Refuses clashing times, a time without a tariff, or this schedule being empty while
            // all 32 schedules in the request are empty.
            bool error = IsErrorInGrf(grfList) || grfList.Exists(g => g.isError())
                || (IsAllNull(grfList) && IsAllGrfNull(ConfigID, GroupID, cValueList));
            DlmsConfigTools.SetParamError(request, ParameterID, error);
        }
    }
}
