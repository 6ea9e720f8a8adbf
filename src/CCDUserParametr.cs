/*
 * Static handlers that a ConfigParametr binds to its get-to-read, read, set-read and write events
 * for the CDUSE() command. Each handler finds the parameter's value record with the same
 * GetValueFomDict lookup, keyed by ConfigID, GroupID and ParameterID, and then hands the work to
 * IecParamTools.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using v1;
 class CCDUserParametr
 {
     public static unsafe List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
     {
         List<String> values = new List<String>();
         // Reads the byte 24 bytes into the value record. When it equals 1, the list comes back
         // empty and no CDUSE() request is queued; any other value yields exactly one request.
         if (*((byte*)((IntPtr)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0) + 24)) == ((Byte)1))
             return values;
         values.Add("CDUSE()");
         return values;
     }

     // Режимы учета CDUSE(): маска hex, бит = ParameterID
     public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
     {
         IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), "CDUSE()", ParameterID, false);
     }

     public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
     {
         // Same call as ReadValue, except that the last argument is true instead of false.
         IecParamTools.ReadBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), "CDUSE()", ParameterID, true);
     }

     public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
     {
         IecParamTools.WriteBit(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), "CDUSE()", "CDUSE", "", ParameterID);
     }
 }
