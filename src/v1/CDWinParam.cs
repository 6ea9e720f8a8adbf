/*
 * Supplies the handler sets for three device parameters, CDWIN, WEN and WTR, whose values are
 * exchanged as hex through IecParamTools. Each class has the same four static methods with the
 * ConfigParametr handler signatures, and CJKIItem attaches them to a parameter's OnGetToRead,
 * OnRead, OnSetReadData and OnWrite events. GetToReadParam decides whether a read command is
 * queued. The read, set-read and write handlers each make a single IecParamTools call in Hex
 * format with 0 as the next argument. The CDWIN handlers leave out the parameter index; the WEN
 * and WTR handlers include paramIndex0 in the command.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    //Класс конфигурирования DWIN-1
    class CDWIN_Parametr
    {
        /// <summary>
        /// Returns the read commands to queue for this parameter: an empty list or exactly one
        /// command string.
        /// </summary>
        unsafe public static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID,
        Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            bool x = false;
            List<string> retVal = new List<string>();

            // The flag is looked up in cValueList by the config, group and parameter IDs, with
            // false as the default.
            x = ConfigSection.GetBooleanValueFomDict(cValueList, ConfigID, GroupID, ParameterID, false);

            // A true flag means nothing is queued and the caller gets the empty list; only false
            // or a missing flag leads to the command below.
            if (x == true)
                return retVal;

            // The index is never used here, so a parameter named "CDWIN" always yields "CDWIN()".
            retVal.Add(string.Format("{0}()", sender.paramName));
            return retVal;
        }
        // CDWIN: значение hex "NAME()"
        unsafe public static void ReadValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The index -1 passed to Cmd keeps the index out of the command; the last argument,
            // false, is the only difference from SetReadValue.
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, -1), IecParamTools.Fmt.Hex, 0, false);
        }

        unsafe public static void SetReadValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Same call as ReadValue but with true as the last argument; this method is bound to
            // OnSetReadData.
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, -1), IecParamTools.Fmt.Hex, 0, true);
        }

        unsafe public static void WriteValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // CDWIN writes always pass an empty index string.
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, "", IecParamTools.Fmt.Hex, 0);
        }
    }

    //Класс конфигурирования WEN-1
    class CWENParametr
    {
        /// <summary>
        /// Same rule as the CDWIN version: a true flag gives an empty list; otherwise one command
        /// built with paramIndex0.
        /// </summary>
        unsafe public static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID,
        Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            bool x = false;
            List<string> retVal = new List<string>();

            x = ConfigSection.GetBooleanValueFomDict(cValueList, ConfigID, GroupID, ParameterID, false);

            if (x == true)
                return retVal;

            // Cmd gets paramIndex0 as it is, so the same command text is used here and in
            // ReadValue and SetReadValue.
            retVal.Add(IecParamTools.Cmd(sender.paramName, sender.paramIndex0));
            return retVal;
        }
        // WEN01/WEN02: значение hex "NAME()" / "NAME(i)"
        unsafe public static void ReadValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Hex, 0, false);
        }

        unsafe public static void SetReadValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Hex, 0, true);
        }

        unsafe public static void WriteValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // A negative paramIndex0 becomes an empty index string; otherwise it is its decimal
            // text, so -1 gives "" and 2 gives "2".
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString(), IecParamTools.Fmt.Hex, 0);
        }
    }

    //Класс конфигурирования WTR-1
    class CWTRParametr
    {
        /// <summary>
        /// Same logic as CWENParametr.GetToReadParam: empty list on a true flag, else one Cmd
        /// string built from paramName and paramIndex0.
        /// </summary>
        unsafe public static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID,
        Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            bool x = false;
            List<string> retVal = new List<string>();

            x = ConfigSection.GetBooleanValueFomDict(cValueList, ConfigID, GroupID, ParameterID, false);

            if (x == true)
                return retVal;

            retVal.Add(IecParamTools.Cmd(sender.paramName, sender.paramIndex0));
            return retVal;
        }
        // WTR01/WTR02: значение hex "NAME()" / "NAME(i)"
        unsafe public static void ReadValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Hex, 0, false);
        }

        unsafe public static void SetReadValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Hex, 0, true);
        }

        unsafe public static void WriteValue(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID, Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Index text follows the WEN rule: "" for a negative paramIndex0, its decimal digits
            // otherwise.
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString(), IecParamTools.Fmt.Hex, 0);
        }
    }
}
