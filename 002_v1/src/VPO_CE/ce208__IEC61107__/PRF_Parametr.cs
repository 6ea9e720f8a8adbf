using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;
using System;

namespace v1
{
    class CPRF_Parametr
    {
        public unsafe static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID,
                                                         int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> retVal = new List<string>();
            TPOValue* pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID,0,0,0);

            if (pNewVal != null)
            {
                return retVal;
            }
            pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID);
            if (pNewVal->ValueType == 1)
            {
                return retVal;
            }
            if (ParameterID > 0)
            {
                return retVal;
            }

            int iValue = sender.paramIndex0;
            if (iValue == 0)
            {
                retVal.Add(string.Format("PROFI()"));
            }
            else
            {
                retVal.Add(string.Format("{0}({1})", "PROFI", iValue));
            }


            return retVal;
        }
    }

    class CPRF_TAVER_Parametr
    {
        public unsafe static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID,
                                                         int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> retVal = new List<string>();
            TPOValue* pNewVal = (TPOValue*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID);

            if (pNewVal->ValueType == 1)
            {
                return retVal;
            }

            if (ParameterID > 0)
            {
                return retVal;
            }

            int iValue = sender.paramIndex0;
            if (iValue == 0)
            {
                retVal.Add(string.Format("PROFI()"));
            }
            else
            {
                retVal.Add(string.Format("{0}({1})", "PROFI", iValue));
            }


            return retVal;
        }
    }

}
