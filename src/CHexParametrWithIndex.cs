/*
 * Builds the command for a hexadecimal meter parameter whose name carries a two-digit index. It
 * then hands that command to IecParamTools for the handler steps: listing the request, filling the
 * value from a group answer or a direct read, and writing. Only value 0 of the parameter is read
 * or written.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

// Параметр hex с номером в имени: "{paramName}{paramIndex0:D2}()" или "{paramName}{paramIndex0:D2}(paramIndex1)" (LQB01, RTC01, ...)
class CHexParametrWithIndex
{
	/// <summary>
	/// D2 pads the index but never cuts it: "LQB" with index 7 gives "LQB07", and with 123 gives
	/// "LQB123".
	/// </summary>
	static string GetCmd(ConfigParametr sender)
	{
		string name = string.Format("{0}{1:D2}", sender.paramName, sender.paramIndex0);
		return IecParamTools.Cmd(name, sender.paramIndex1);
	}

	public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		List<string> list = new List<string>();
		// When value 0 of this parameter is not in use, the method asks for nothing, so the group
		// request leaves this parameter out.
		if (!IecParamTools.IsUsed(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0)))
			return list;
		list.Add(GetCmd(sender));
		return list;
	}

	public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Fmt.Hex, 0, false);
	}

	public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		// This matches ReadValue except that the last argument to ReadScalar is true.
		IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Fmt.Hex, 0, true);
	}

	public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
	{
		string cmd = GetCmd(sender);
		IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Name(cmd), IecParamTools.Address(cmd), IecParamTools.Fmt.Hex, 0);
	}
}
