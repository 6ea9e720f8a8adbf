using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    class CDoubleDecConfigParametrWithIndex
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

            int iNum = sender.paramIndex1;
            if (iNum >= 0)
            {
                retVal.Add(string.Format("{0}{1:X2}({2})", sender.paramName, sender.paramIndex0, iNum));
            }
            else
            {
                retVal.Add(string.Format("{0}{1:X2}()", sender.paramName, sender.paramIndex0));
            }


            return retVal;
        }
    }

}
