/*
 * Binds a configuration parameter to a device command built from sender.paramName and a two-digit
 * sender.paramIndex0, whose reply is a comma-separated pair of decimal fields spread over the
 * parameter's values. GetToReadParam queues the command, and ReadValue and SetReadValue decode the
 * reply with IecParamTools.ReadFields in decimal format. WriteValue sends all fields back with
 * WriteParamFields.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

	class CSIZParametr
    {
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void * pProcessCallBack)
        {       
            List<string>  list                                               = new List<string>();                                
            CFG_PARAM*    pPhysCh                                            = (CFG_PARAM*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // When the byte at offset 24 of the CFG_PARAM is 1, the parameter is left out of the
            // read list.
            if (((byte)*(byte*)((byte*)pPhysCh + 24)) == 1) return list;

            // There is no ParameterID check, so every parameter queues its own command; with
            // paramName "SIZ" and paramIndex0 1 the text is "SIZ01()".
            list.Add(string.Format("{0}{1:D2}()", sender.paramName, sender.paramIndex0));

            return list;

		}

        // SIZnn() (nn = paramIndex0): "признак,значение" (десятичные) -> значения 0, 1
        static string GetCmd(ConfigParametr sender)
        {
            return string.Format("{0}{1:D2}()", sender.paramName, sender.paramIndex0);
        }

        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Fmt.Dec makes every field of the reply parse as a decimal number, one field per
            // value of the parameter.
            IecParamTools.ReadFields(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Fmt.Dec, 0, false);
        }

        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadFields(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Fmt.Dec, 0, true);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteParamFields(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender), IecParamTools.Name(GetCmd(sender)), "", IecParamTools.Fmt.Dec, 0);
        }
    };
