/*
 * Maps three device parameters onto configuration values: PWLMT() as a list of four decimal
 * fields, EXTRA() as one field per parameter, and HIDEG() as one bit per parameter. Reads go
 * through IecParamTools with the NAME() command, and writes get both that command and the bare
 * name.
 */
using static ce308.Prot;
using TPO;
using TPO.Config;
using TPO.State;
using System;
using System.Collections.Generic;

namespace v2
{
    class CPwlmtParametr
    {
        // Пределы мощности по тарифам PWLMT(): "п1,п2,п3,п4" (десятичные) -> значения 0..3
        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadFields(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", IecParamTools.Fmt.Dec, 0, false);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Writes receive both the NAME() read command and the bare name, with an empty
            // address.
            IecParamTools.WriteParamFields(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", sender.paramName, "", IecParamTools.Fmt.Dec, 0);
        }

        // Дополнительные настройки ЖКИ EXTRA(): поля через ',' (десятичные), поле = ParameterID
        public static unsafe void ReadExtraValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Only value 0 of the parameter is used. ParameterID serves both as the dictionary key
            // and as the field position, so these parameter IDs must follow the field order.
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, IecParamTools.Fmt.Dec, 0, false);
        }

        public static unsafe void WriteExtraValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID, IecParamTools.Fmt.Dec, 0);
        }

        // Скрытые группы HIDEG(): маска hex, бит = ParameterID
        public static unsafe void ReadHIDEGValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The bit is stored in value 0 of the parameter.
            IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, false);
        }

        public static unsafe void WriteHIDEGValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Like WriteField, WriteBit gets the read command as well as the name, with an empty
            // address.
            IecParamTools.WriteBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID);
        }
    }
}
