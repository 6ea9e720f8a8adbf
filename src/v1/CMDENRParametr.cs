/*
 * Handlers for the MDENR energy-control reply, a single comma-separated decimal record. Its fields
 * are spread over consecutive parameters, with the field index equal to the ParameterID.
 * Parameters with an ID above 0 request nothing, so one read supplies every field. Reads and
 * writes go through IecParamTools.ReadField and WriteField on slot 0 of each parameter's value.
 * paramIndex0 of 0 selects MDENR(); other values select MDENR(n).
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TPO.Config;

namespace v1
{

  internal class CMDENR_Parametr
  {
    /// <summary>
    /// Static, so it is shared by all MDENR parameters; BeforWriteValue resets it to false.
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

      // Fields after the first return no command, so the device is queried once per item instead
      // of once per field.
      if (ParameterID > 0)
      {
        return retVal;
      }

      int iValue = sender.paramIndex0;
      if (iValue == 0)
      {
        retVal.Add(string.Format("MDENR()"));
      }
      else
      {
        retVal.Add(string.Format("MDENR({0})", iValue));
      }

      return retVal;
    }

    public unsafe static void BeforWriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, 
                                              Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      isWrite = false;
    }

    // Режим контроля энергии MDENR()/MDENR(i): поля через ',' (десятичные), поле = ParameterID
    static string GetCmd(ConfigParametr sender)
    {
      // Index 0 gives MDENR(), and index 1 gives MDENR(1).
      return sender.paramIndex0 == 0 ? "MDENR()" : string.Format("MDENR({0})", sender.paramIndex0);
    }

    public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), ParameterID, IecParamTools.Fmt.Dec, 0, false);
    }

    public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), GetCmd(sender), ParameterID, IecParamTools.Fmt.Dec, 0, true);
    }

    // групповое чтение пункта: ответ MDENR раздается всем параметрам группы
    public unsafe static void SetReadValueInOneItem(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      // Forwards to SetReadValue with the same arguments.
      SetReadValue(sender, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
    }

    public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      string cmd = GetCmd(sender);
      // The address is split from the command GetCmd built, so reading and writing address the
      // same record.
      IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), cmd, "MDENR", IecParamTools.Address(cmd), ParameterID, IecParamTools.Fmt.Dec, 0);
    }

    // время усреднения TAVER (hex) с записью как у параметра hex
    public unsafe static void WriteValueWithApply(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
    {
      // Delegates entirely to CHexParametr.WriteValue.
      CHexParametr.WriteValue(sender, Session, ConfigID, GroupID, ParameterID, cValueList, pProcessCallBack);
    }
    
  }
}
