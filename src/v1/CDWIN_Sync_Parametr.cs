/*
 * Handlers for parameters that each hold one bit of the hex setting named by the sender's
 * paramName. The command text is paramName followed by "()". GetToReadParam queues that command
 * for each parameter not flagged in its record, and ReadBit and WriteBit receive the value record
 * together with ParameterID.
 */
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
			// There is no ParameterID filter, so the two CDWIN parameters of a TRSUM group each
			// queue "CDWIN()". A record whose byte at offset 24 is 1 queues nothing.
			if (*((byte*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)+24) ==1 ) return result;
			result.Add(string.Format("{0}()", sender.paramName));

			return result;
		}

		// Настройки окон CDWIN(): маска hex, бит = ParameterID
		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, false);
		}

		public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// Passes true as the last ReadBit argument, where ReadValue passes false.
			IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, true);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// paramName is passed with brackets as the command and bare as the name, and the
			// fourth argument is an empty string.
			IecParamTools.WriteBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID);
		}
	}
}
