using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    //Класс конфигурирования DWIN-1
    class CDWIN_Parametr
    {
        unsafe public static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID,
        Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            bool x = false;
            List<string> retVal = new List<string>();

            x = ConfigSection.GetBooleanValueFomDict(cValueList, ConfigID, GroupID, ParameterID, false);

            if (x == true)
                return retVal;

            retVal.Add(string.Format("{0}()", sender.paramName));
            return retVal;
        }
    }

    //Класс конфигурирования WEN-1
    class CWENParametr
    {
        unsafe public static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID,
        Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            bool x = false;
            List<string> retVal = new List<string>();

            x = ConfigSection.GetBooleanValueFomDict(cValueList, ConfigID, GroupID, ParameterID, false);

            if (x == true)
                return retVal;

            retVal.Add(string.Format("{0}()", sender.paramName));
            return retVal;
        }
    }

    //Класс конфигурирования WTR-1
    class CWTRParametr
    {
        unsafe public static List<string> GetToReadParam(ConfigParametr sender, SESSION Session, Int32 ConfigID, Int32 GroupID,
        Int32 ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            bool x = false;
            List<string> retVal = new List<string>();

            x = ConfigSection.GetBooleanValueFomDict(cValueList, ConfigID, GroupID, ParameterID, false);

            if (x == true)
                return retVal;

            retVal.Add(string.Format("{0}()", sender.paramName));
            return retVal;
        }
    }
}
