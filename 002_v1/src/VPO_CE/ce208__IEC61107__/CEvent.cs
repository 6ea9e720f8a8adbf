using System.Collections.Generic;
using System.Windows.Forms;
using System;
using TPO.Config;

namespace v1
{
  class CEV_Pred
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

      int iValue = 0;
      switch (ParameterID)
      {
        case 0:
          iValue = 16;
          break;
        case 1:
          iValue = 15;
          break;
        case 2:
          iValue = 14;
          break;
      }

      int iNum = sender.paramIndex0;
      if (iNum == 0)
      {
        retVal.Add(string.Format("EVM{0:D2}()", iValue));
      }
      else
      {
        retVal.Add(string.Format("EVM{0:D2}({1})", iValue, iNum));
      }

      return retVal;
    }
  }

}
