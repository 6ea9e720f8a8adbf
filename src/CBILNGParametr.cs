/*
 * Static handlers read and write the BILNG parameter as a hex scalar and list the device command
 * needed to fetch it. CControlItem registers them as a parameter's OnRead, OnWrite, OnGetToRead
 * and OnSetReadData events. Every command is built from sender.paramName and paramIndex0, and a
 * negative index means the bare form without an address.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;

    class CBILNGParametr
    {
        public unsafe static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID,
                                                         int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Returns an empty list when the value's ValueType is 1. Otherwise it returns exactly
            // one command: BILNG() for paramIndex0 -1, or BILNG(1) for paramIndex0 1.
            List<string> retVal = new List<string>();
            TPOValue* pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID);

            if (pNewVal->ValueType == 1)
            {
                return retVal;
            }

            int iValue = sender.paramIndex0;
            if (iValue < 0)
            {
                retVal.Add(string.Format("{0}()", sender.paramName));
            }
            else
            {
                retVal.Add(string.Format("{0}({1})", sender.paramName, iValue));
            }


            return retVal;
        }

        // Подсветка BILNG()/BILNG(i) - hex
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Hex, 0, false);
        }

        /// <summary>
        /// Makes the same call as ReadValue, except that the final argument is true instead of
        /// false.
        /// </summary>
        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Hex, 0, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // A negative index is sent as an empty address string, which matches the bare BILNG()
            // form used when reading.
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString(), IecParamTools.Fmt.Hex, 0);
        }
    }
