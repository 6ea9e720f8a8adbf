/*
 * Static handlers that a ConfigParametr calls to read, write and check the access-condition fields
 * of an interface list. Each handler takes value slot 0 of the parameter from cValueList by
 * ConfigID, GroupID and ParameterID and passes it to IecParamTools as a decimal field of a device
 * command. BeforeWriteList is hooked as the pre-execute check of the same parameters, so
 * out-of-range values are flagged before they are executed.
 */
using static ce308.Prot;
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v2 {
    internal class CCondiParametr {
        public CCondiParametr() { }

        // Условия доступа к интерфейсам: LISTR()/LISTI() - чтение (имя параметра), LISTW() - запись;
        // поля через ',' (0..2), поле = ParameterID
        public static unsafe void ReadListRValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack) {
            // The command name is built from the sender, so a parameter named LISTI reads through
            // LISTI(). Any parameter whose name follows this pattern can share this handler.
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, IecParamTools.Fmt.Dec, 0, false);
        }

        public static unsafe void WriteListRValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack) {
            // Uses the same sender-derived command as ReadListRValue, with the bare name as the
            // second label and an empty third argument.
            IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID, IecParamTools.Fmt.Dec, 0);
        }

        public static unsafe void ReadListWValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack) {
            // Unlike the R pair, the command is fixed to LISTW() whatever the sender is named.
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), "LISTW()", ParameterID, IecParamTools.Fmt.Dec, 0, false);
        }

        public static unsafe void WriteListWValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack) {
            IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), "LISTW()", "LISTW", "", ParameterID, IecParamTools.Fmt.Dec, 0);
        }

        // Проверка перед записью: условие 0..2, иначе не пишется
        public static unsafe void BeforeWriteList(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack) {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // IsUsed is tested first, so an unused value is never range-checked. A used value of 3
            // or -1 gets its error flag set, while 0, 1 and 2 pass unchanged.
            if (IecParamTools.IsUsed(v) && (v->Value < 0 || v->Value > 2))
                IecParamTools.SetError(v, true);
        }
    }
}
