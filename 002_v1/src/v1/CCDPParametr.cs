using System;
using TPO.Config;
using TPO.COMMON;
using TPO.MultiLanguage;
using System.Collections.Generic;

namespace v1
{
	class CCDPParametr
	{
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			List<string> result = new List<string>();
			if (ParameterID>0) return result;
			if (*((byte*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)+24) ==1 ) return result;
			result.Add(string.Format("CDP{0:D2}()", sender.paramIndex0));

			return result;

		}
	}
}
