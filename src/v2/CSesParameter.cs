/*
 * Reads, writes and checks one season parameter through the IEC command SESON(n), where n is
 * ParameterID+1, and maps it onto nine host values. ReadValue parses the first reply field into a
 * SesonValue and spreads it over those values. GetSeson rebuilds a SesonValue from them for
 * WriteValue and BeforeWrite. Each entry point returns early for an unused parameter.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using v2;

namespace v2
{
	class CSesParameter
	{
		public static int firstIndex = 1;
		public static int count = 12;

		// Сезон SESON(ParameterID+1): "dd-mm-g7-g1-g2-g3-g4-g5-g6";
		// значения: 0 - сезон задан, 1 - дата начала, 2..8 - графики дней (gr[0..6])
		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			List<string> values;
			bool ok = IecParamTools.Read(String.Format("SESON({0})", ParameterID + 1), out values);
			// Value i from 2 upward takes gr[i-2]. Parsing 01-03-07-01-02-03-04-05-06 puts 1 in
			// value 2 and 7 in value 8. The date uses year 2000, with a month or day below 1
			// raised to 1.
			IecParamTools.SetRecordValues(ok ? values[0] : null, s => new SesonValue(s), 9, (v, i, seson) =>
			{
				if (i == 0)
					v->Value = seson.isnull() ? 0 : 1;
				else if (i == 1)
					IecParamTools.SetDate(v, 2000, seson.mm < 1 ? 1 : seson.mm, seson.dd < 1 ? 1 : seson.dd, 0, 0, 0);
				else
					v->Value = seson.gr[i - 2];
			}, cValueList, ConfigID, GroupID, ParameterID);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			// The bracketed field follows the name directly. For example, ParameterID 2 with start
			// 01.03 and schedules 1 to 6 and 7 sends SESON(3)(01-03-07-01-02-03-04-05-06).
			bool ok = IecParamTools.Write(String.Format("SESON({0})", ParameterID + 1) + GetSeson(ConfigID, GroupID, ParameterID, cValueList).GetWriteValue());
			IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, !ok);
		}

		// Проверка сезона перед записью: у заданного сезона все графики дней заданы и дата верна
		public static unsafe void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			SesonValue seson = GetSeson(ConfigID, GroupID, ParameterID, cValueList);
			// Because of short-circuiting, DaysInMonth is reached only for a month from 1 to 12.
			// Year 2000 makes 29.02 valid, while 31.04 fails.
			bool isDate = seson.mm >= 1 && seson.mm <= 12 && seson.dd >= 1 && seson.dd <= DateTime.DaysInMonth(2000, seson.mm);
			// A cleared season passes whatever its date. A set season fails when any of gr[0..5]
			// is 0 or its date is invalid.
			if (seson.isError() || (!seson.isnull() && !isDate))
				IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
		}

		static unsafe SesonValue GetSeson(int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList)
		{
			SesonValue seson = new SesonValue();
			VALUE* check = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
			VALUE* date = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 1);
			// A flag value of 0 or a missing date gives the cleared season 01.01 with every
			// schedule 0.
			if ((check != null && check->Value == 0) || date == null || date->pDateTime == null)
			{
				seson.SetNull();
				return seson;
			}
			seson.dd = date->pDateTime->Day;
			seson.mm = date->pDateTime->Month;
			for (int i = 0; i < 7; i++)
			{
				VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i + 2);
				// Values 2 to 8 fill gr[0..6]. A missing value becomes 0, which makes a set season
				// fail isError when it falls in gr[0..5].
				seson.gr[i] = v != null ? (int)v->Value : 0;
			}
			return seson;
		}
	}
}
