/*
 * A variant of the MDENR handlers that always sends an explicit index, MDENR(n), even when
 * paramIndex0 is 0, and has no GetCmd helper. Each parameter still maps to the comma-separated
 * decimal field given by its ParameterID, and parameters with an ID above 0 request no read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    internal class CMDENR_DZN_Parametr
    {
        /// <summary>
        /// A separate static flag from CMDENR_Parametr.isWrite, reset by BeforWriteValue.
        /// </summary>
        public static bool isWrite = false;
        public unsafe static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID,
                                                        int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> retVal = new List<string>();
            TPOValue* pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID);

            if (pNewVal->ValueType == 1)
            {
                return retVal;
            }

            // Later fields share the reply fetched for parameter 0.
            if (ParameterID > 0)
            {
                return retVal;
            }

            // Index 0 yields MDENR(0) here, not MDENR().
            retVal.Add(string.Format("{0}({1})", "MDENR", sender.paramIndex0));

            return retVal;
        }

        public unsafe static void BeforWriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID,
                                                  Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            isWrite = false;
        }

        // MDENR(i): поля через ',' (десятичные), поле = ParameterID
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), string.Format("MDENR({0})", sender.paramIndex0), ParameterID, IecParamTools.Fmt.Dec, 0, false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), string.Format("MDENR({0})", sender.paramIndex0), ParameterID, IecParamTools.Fmt.Dec, 0, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The address is paramIndex0 as text, matching the MDENR(n) used for reading.
            IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), string.Format("MDENR({0})", sender.paramIndex0), "MDENR", sender.paramIndex0.ToString(), ParameterID, IecParamTools.Fmt.Dec, 0);
        }
    }
}
