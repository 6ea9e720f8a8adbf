/*
 * Handlers for one CDPnn() setting whose value is split into bits, one bit per parameter of the
 * group. The nn part is the sender's paramIndex0, padded to two digits. GetToReadParam queues the
 * command once per group. The read handlers pass the value record and ParameterID to
 * IecParamTools.ReadBit, and writing goes through IecParamTools.WriteBit.
 */
using System;
using TPO.Config;
using System.Collections.Generic;

	class CCDPParametr
	{
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			List<string> result = new List<string>();
			// Only a parameter with ID 0 or below queues the command, so a group of bit parameters
			// asks for CDPnn() once rather than once per bit.
			if (ParameterID>0) return result;
			// The ParameterID test runs first, so this raw read happens only for that one
			// parameter. If the byte 24 bytes into its value record equals 1, nothing is queued.
			if (*((byte*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)+24) ==1 ) return result;
			// Example: paramIndex0 3 gives "CDP03()". D2 sets only a minimum width, so 100 would
			// give "CDP100()".
			result.Add(string.Format("CDP{0:D2}()", sender.paramIndex0));

			return result;

		}

		// Настройка порта CDPnn() (nn = paramIndex0): маска hex, бит = ParameterID
		static string GetCmd(ConfigParametr sender)
		{
			return string.Format("CDP{0:D2}()", sender.paramIndex0);
		}

		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), ParameterID, false);
		}

		public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// This is the same call as ReadValue except that the last ReadBit argument is true
			// instead of false.
			IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), ParameterID, true);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// Name receives the full command text with brackets, and the fourth argument is an
			// empty string.
			IecParamTools.WriteBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), IecParamTools.Name(GetCmd(sender)), "", ParameterID);
		}

		public static unsafe void WriteValueSpds(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// Forwards every argument unchanged, so both write entries write the same bit in the
			// same way.
			WriteValue(sender, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
		}
	}
