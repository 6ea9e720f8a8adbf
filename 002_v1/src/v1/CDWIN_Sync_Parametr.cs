using System;
using TPO.Config;
using System.Collections.Generic;

namespace v1
{
	class CDWIN_Sync_Parametr
	{
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			List<string> result = new List<string>();
			if (*((byte*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)+24) ==1 ) return result;
			result.Add(string.Format("{0}()", sender.paramName));

			return result;
		}

		// Настройки окон CDWIN(): поля через ',' (hex), поле = ParameterID
		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, IecParamTools.Fmt.Hex, 0, false);
		}

		public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, IecParamTools.Fmt.Hex, 0, true);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID, IecParamTools.Fmt.Hex, 0);
		}
	}
}
