/*
 * Maps three group parameters onto the MOSUM and MOWIN device values. Positions 1 and 2 read and
 * write those months directly, while position 0 is a derived switch. Reading the switch queries
 * both months. Writing it as off sets both months to zero and makes the month parameters skip
 * their own writes. BeforeWrite flags all three values when an enabled transition has an
 * out-of-range or equal pair of months.
 */
using TPO.Config;
using System.Windows.Forms;
using TPO.Data;
using TPO;
using System;
using System.Collections.Generic;

namespace v2
{
    class CMowinMosumParametr
    {


        public CMowinMosumParametr()
        {
        }

        // Группа перехода на летнее время CE208: параметр 0 - переход включен (MOSUM и MOWIN не 0),
        // параметр 1 - месяц перехода на летнее (MOSUM), параметр 2 - месяц перехода на зимнее (MOWIN); месяц 0 - перехода нет
        static string GetName(int ParameterID)
        {
            // Position 0 also yields MOSUM, but ReadValue and WriteValue return before calling
            // this for position 0.
            return ParameterID == 2 ? "MOWIN" : "MOSUM";
        }

        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (!IecParamTools.IsUsed(v))
                return;
            if (ParameterID != 0)
            {
                IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetName(ParameterID) + "()", IecParamTools.Fmt.Dec, 0, false);
                return;
            }
            List<string> sum, win;
            long mosum = 0, mowin = 0;
            // Each Read or ParseDec runs only if the previous one succeeded, and only the first
            // returned element is parsed. Example: MOSUM 3 and MOWIN 10 give 1; MOSUM 0 gives 0.
            bool ok = IecParamTools.Read("MOSUM()", out sum) && IecParamTools.ParseDec(sum[0], out mosum)
                   && IecParamTools.Read("MOWIN()", out win) && IecParamTools.ParseDec(win[0], out mowin);
            if (ok)
                v->Value = (mosum != 0 && mowin != 0) ? 1 : 0;
            // The error flag is set on any failed read or parse and cleared otherwise; on failure
            // v->Value keeps its previous value.
            IecParamTools.SetError(v, !ok);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (!IecParamTools.IsUsed(v))
                return;
            VALUE* on = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, 0, 0);
            // The switch counts as off only if it is in use and zero; an unused switch lets the
            // months be written normally.
            bool isOff = IecParamTools.IsUsed(on) && on->Value == 0;
            if (ParameterID == 0)
            {
                // выключение перехода: оба месяца 0
                bool ok = true;
                if (isOff)
                    ok = IecParamTools.Write("MOSUM(0)") && IecParamTools.Write("MOWIN(0)");
                IecParamTools.SetError(v, !ok);
                return;
            }
            // With the switch off, the months stay at the zeros written for position 0, whatever
            // the month editors hold.
            if (isOff)
                return;
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, GetName(ParameterID), "", IecParamTools.Fmt.Dec, 0);
        }

        // Проверка перед записью: при включенном переходе месяцы 1..12 и различны, иначе значения группы не пишутся
        public static unsafe void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* on = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, 0, 0);
            // No check is made when the switch is unused or off, or when either month is unused.
            if (!IecParamTools.IsUsed(on) || on->Value == 0)
                return;
            VALUE* sum = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, 1, 0);
            VALUE* win = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, 2, 0);
            if (!IecParamTools.IsUsed(sum) || !IecParamTools.IsUsed(win))
                return;
            // Example: sum 3 and win 3 fail as equal, sum 0 or 13 fails as out of range, and sum 3
            // with win 10 passes.
            if (sum->Value < 1 || sum->Value > 12 || win->Value < 1 || win->Value > 12 || sum->Value == win->Value)
            {
                IecParamTools.SetError(on, true);
                IecParamTools.SetError(sum, true);
                IecParamTools.SetError(win, true);
            }
        }
    }
}
