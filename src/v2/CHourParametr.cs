/*
 * Reads and writes one field of the device value named by the parameter, choosing the field from
 * the parameter's position in its group so that two parameters can share one device value.
 */
using TPO.Config;
using System.Windows.Forms;
using TPO.Data;
using TPO;
using System;
using System.Collections.Generic;


namespace v2
{
    class CHourParametr
    {

        public CHourParametr()
        {

        }

        // "HOURS()" -> "часПереходаНаЛетнее,часПереходаНаЗимнее"; параметры HOURS стоят в группе перехода 4-м и 5-м (ParameterID 3, 4)
        static int FieldIndex(int ParameterID)
        {
            return ParameterID - 3;
        }

        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Reads field FieldIndex(ParameterID) of "<name>()" as decimal into v; with name HOURS
            // and ParameterID 4, that is field 1 of HOURS().
            IecParamTools.ReadField(v, sender.paramName + "()", FieldIndex(ParameterID), IecParamTools.Fmt.Dec, 0, false);
        }

        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // Uses the same field selection as ReadValue, so a write at position 3 updates field
            // 0.
            IecParamTools.WriteField(v, sender.paramName + "()", sender.paramName, "", FieldIndex(ParameterID), IecParamTools.Fmt.Dec, 0);
        }
    }
}
