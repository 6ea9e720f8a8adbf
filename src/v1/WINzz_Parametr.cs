/*
 * Handlers for the window parameters WINnn. GetToReadParam queues paramName + "()" for each window
 * that is not flagged. The read handlers pass the command to IecParamTools.ReadFields, and the
 * write handler passes it to WriteParamFields, always in hex format with 0. BeforeWriteValue
 * resets the static val_cdwin before a write executes.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
	class WINzz_Parametr
	{
		/// <summary>
		/// Because this field is static, one value is shared by every window parameter of both
		/// items, and BeforeWriteValue resets it to -1.
		/// </summary>
		private static int val_cdwin;
		public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			List<string> result = new List<string>();
            // There is no ParameterID filter, so each window whose record byte at offset 24 is not
            // 1 queues its own WINnn() command.
            if (*((byte*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0) + 24) == 1) return result;
            result.Add(string.Format("{0}()", sender.paramName));

			return result;
		}

		public static unsafe void BeforeWriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			val_cdwin = -1;
		}

		// Окно WINnn(): поля через ',' (hex) -> значения 0..4
		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			IecParamTools.ReadFields(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", IecParamTools.Fmt.Hex, 0, false);
		}

		public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// Same call as ReadValue except that the final argument is true instead of false.
			IecParamTools.ReadFields(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", IecParamTools.Fmt.Hex, 0, true);
		}

		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			// Receives the command with brackets, the bare name and an empty string, with the same
			// hex format and 0 as the read handlers.
			IecParamTools.WriteParamFields(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", sender.paramName, "", IecParamTools.Fmt.Hex, 0);
		}


	}
}
