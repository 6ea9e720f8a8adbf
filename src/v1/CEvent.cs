/*
 * CEV_Pred handles three hex values, EVM14, EVM15 and EVM16. It picks the command from the
 * ParameterID within the group rather than from paramName. A paramIndex0 of 0 gives the unindexed
 * form, and any other value is used as the address.
 */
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
      // IDs 0, 1 and 2 map to 16, 15 and 14. Any other ID leaves iValue at 0 and yields EVM00.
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
      // D2 pads the number to two digits, so ID 2 with index 5 gives EVM14(5).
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

    // EVM16/EVM15/EVM14 (параметры 0/1/2) - hex
    static string GetCmd(ConfigParametr sender, int ParameterID)
    {
      // In this mapping, every ID other than 0 and 1 maps to 14.
      int iValue = ParameterID == 0 ? 16 : (ParameterID == 1 ? 15 : 14);
      if (sender.paramIndex0 == 0)
        return string.Format("EVM{0:D2}()", iValue);
      return string.Format("EVM{0:D2}({1})", iValue, sender.paramIndex0);
    }

    public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender, ParameterID), IecParamTools.Fmt.Hex, 0, false);
    }

    public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, GetCmd(sender, ParameterID), IecParamTools.Fmt.Hex, 0, true);
    }

    public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      string cmd = GetCmd(sender, ParameterID);
      IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Name(cmd), IecParamTools.Address(cmd), IecParamTools.Fmt.Hex, 0);
    }
  }

}
