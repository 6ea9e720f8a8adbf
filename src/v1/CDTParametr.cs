/*
 * Handlers for seven decimal fields carried by a single TSUWI command, mapped in order to
 * parameters 0..6 of the group. GetToReadParam queues TSUWI() once per group. The read, set-read
 * and write handlers all pass the same freshly built field list to ConfigParamTools with the
 * trailing 10.
 */
using System;
using TPO.Config;
using System.Collections.Generic;

namespace v1
{
	class CDTParametr
	{
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			List<string> result = new List<string>();
			// The offset-24 byte of the value record is read before the ParameterID test, so
			// GetValueFomDict runs for every parameter of the group. If that byte is 1, nothing is
			// queued.
			if (*((byte*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)+24) ==1 ) return result;
			// Only parameter 0 queues the command, so one TSUWI() serves all seven fields.
			if (ParameterID != 0) return result;

			result.Add(string.Format("{0}()", "TSUWI"));

			return result;

		}

		// TSUWI(mode,monthSum,daySum,hourSum,monthWin,dayWin,hourWin): десятичные поля, параметры 0..6 группы
		static ConfigParamTools.Field[] Fields(int GroupID)
		{
			// A new array is built on every call. Field i refers to parameter i of the given
			// group, so the array index matches the ParameterID.
			ConfigParamTools.Field[] fields = new ConfigParamTools.Field[7];
			for (int i = 0; i < fields.Length; i++)
				fields[i] = new ConfigParamTools.Field(GroupID, i);
			return fields;
		}

		public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// SetRead receives the bare name, while Read receives "TSUWI()" and Write receives
			// both forms.
			ConfigParamTools.SetRead("TSUWI", cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID, 10);
		}

		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ConfigParamTools.Read("TSUWI()", cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID, 10);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			ConfigParamTools.Write("TSUWI", "TSUWI()", cValueList, ConfigID, Fields(GroupID), GroupID, ParameterID, 10);
		}
	}
}
