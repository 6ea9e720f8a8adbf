/*
 * Reads, writes and checks one special-day parameter through the IEC command EXDAY(n), where n is
 * ParameterID+1, and maps the record onto four host values. ReadValue parses the first reply field
 * into an ExDate and spreads it over values 0 to 3. GetDay rebuilds an ExDate from the same four
 * values, and both WriteValue and BeforeWrite use it. Each entry point returns early when
 * IecParamTools.IsParamUsed reports the parameter unused.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using v2;

namespace v2
{
	class CExdayParam
	{
		// Особый день EXDAY(ParameterID+1): "dd.mm.g" (бит 7 номера графика - рабочий день);
		// значения: 0 - день задан, 1 - дата, 2 - график, 3 - рабочий день (если есть)
		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			List<string> values;
			bool ok = IecParamTools.Read(String.Format("EXDAY({0})", ParameterID + 1), out values);
			// The reply field is passed only when the read succeeded. The date is stored in year
			// 2000 with a month or day below 1 raised to 1, so a cleared day parsed as 00.00 still
			// becomes 01.01.2000, and 29.02 is valid because 2000 is a leap year.
			IecParamTools.SetRecordValues(ok ? values[0] : null, s => new ExDate(s), 4, (v, i, day) =>
			{
				if (i == 0)
					v->Value = day.isnull() ? 0 : 1;
				else if (i == 1)
					IecParamTools.SetDate(v, 2000, day.mm < 1 ? 1 : day.mm, day.dd < 1 ? 1 : day.dd, 0, 0, 0);
				else if (i == 2)
					v->Value = day.gr;
				else
					v->Value = day.workDay ? 1 : 0;
			}, cValueList, ConfigID, GroupID, ParameterID);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			// A cleared day goes out as 00.00.00. A failed write marks the parameter with an
			// error.
			bool ok = IecParamTools.Write(IecParamTools.WriteCmd("EXDAY", (ParameterID + 1).ToString(), GetDay(ConfigID, GroupID, ParameterID, cValueList).GetWriteValue()));
			IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, !ok);
		}

		// Проверка перед записью: у заданного дня есть график
		public static unsafe void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			// Only a set day with schedule number 0 fails here (ExDate.isError); a cleared day
			// passes.
			if (GetDay(ConfigID, GroupID, ParameterID, cValueList).isError())
				IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
		}

		static unsafe ExDate GetDay(int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList)
		{
			ExDate day = new ExDate();
			VALUE* check = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
			VALUE* date = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 1);
			VALUE* gr = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 2);
			VALUE* work = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 3);
			// A flag value of 0, a missing date value or a date without a DateTime gives the null
			// day 00.00 with schedule 0. A missing flag value alone does not clear the day.
			if ((check != null && check->Value == 0) || date == null || date->pDateTime == null)
			{
				day.SetNull();
				return day;
			}
			day.dd = date->pDateTime->Day;
			day.mm = date->pDateTime->Month;
			// A missing schedule value falls back to 0 and a missing work-day value to false.
			day.gr = gr != null ? (int)gr->Value : 0;
			day.workDay = work != null && work->Value != 0;
			return day;
		}
	}
}
