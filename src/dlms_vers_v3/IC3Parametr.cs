/*
 * Reads and writes one register parameter for the configuration host. Both handlers wrap their
 * arguments in a ConfigRequest and take its first value slot. They hand that slot, the parameter's
 * own OBIS code and the same trailing 3 to DlmsConfigTools, which does the actual read or write.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using TPO;
using dlms_vers_v1;

namespace dlms_vers_v3
{
	// Register sender.ObisCode (IC3): value (attribute 2) times 10^scaler (attribute 3) as a real number.
	class IC3Parametr
	{
		public IC3Parametr() { }

		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			DlmsConfigTools.ReadRegister(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, 3);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			DlmsConfigTools.WriteRegister(Session, new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList).GetValue(0), sender.ObisCode, 3);
		}
	}
}
