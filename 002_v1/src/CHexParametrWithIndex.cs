using System;
using System.Collections.Generic;
using TPO.Config;
using Field = ConfigParamTools.Field;

/// <summary>
/// A hexadecimal number in a parameter named with a two-digit index: sender.paramName + sender.paramIndex0, read
/// as "RTC01()" or, with sender.paramIndex1 >= 0, "LQB01(1)" (the other tariff set). Answer "RTC01(1E)".
/// </summary>
class CHexParametrWithIndex
{
	static Field[] Fields(int GroupID, int ParameterID)
	{
		return new Field[] { new Field(GroupID, ParameterID) };
	}

	static string Name(ConfigParametr sender)
	{
		return ConfigParamTools.IndexedName(sender.paramName, sender.paramIndex0);
	}

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		return ConfigParamTools.GetToRead(ConfigParamTools.Request(Name(sender), sender.paramIndex1), cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		ConfigParamTools.SetRead(Name(sender), cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID, 16);
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		ConfigParamTools.Read(ConfigParamTools.Request(Name(sender), sender.paramIndex1), cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID, 16);
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		ConfigParamTools.Write(Name(sender), ConfigParamTools.Request(Name(sender), sender.paramIndex1), cValueList, ConfigID, Fields(GroupID, ParameterID), GroupID, ParameterID, 16);
	}
}
