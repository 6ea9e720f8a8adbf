/*
 * Handlers for one decimal setting addressed by paramName + "()", using a scale taken from
 * paramIndex0. GetToReadParam queues the command for each parameter not flagged in its record. The
 * read handlers call IecParamTools.ReadScalar and the write handler calls WriteScalar, all in
 * decimal format and all with Scale(sender).
 */
using System;
using TPO.Config;
using System.Collections.Generic;

namespace v1
{
	class CDoubleDeConfigParametr
	{
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			List<string> result = new List<string>();
			// There is no ParameterID filter, so every parameter whose record byte at offset 24 is
			// not 1 queues its own command.
			if (*((byte*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)+24) ==1 ) return result;
			result.Add(string.Format("{0}()", sender.paramName));

			return result;
		}

		// "NAME()" -> десятичное целое; значение хоста = число / paramIndex0 (цена единицы)
		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", IecParamTools.Fmt.Dec, Scale(sender), false);
		}

		public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// Same as ReadValue except that the last ReadScalar argument is true.
			IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", IecParamTools.Fmt.Dec, Scale(sender), true);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// Writing passes the bare paramName with an empty string, while the read handlers pass
			// the name with brackets.
			IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, "", IecParamTools.Fmt.Dec, Scale(sender));
		}

		static double Scale(ConfigParametr sender)
		{
			// A paramIndex0 of zero or below falls back to 1, so the scale is always at least 1.
			// For example, paramIndex0 10 gives 10, while 0 or -1 gives 1.
			return sender.paramIndex0 > 0 ? sender.paramIndex0 : 1;
		}
	}
}
