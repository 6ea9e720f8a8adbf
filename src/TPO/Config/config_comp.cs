/*
 * Bundles the config, group and parameter ids with the shared value dictionary, so event handlers
 * can fetch values through ConfigSection.GetValueFomDict without being passed the ids separately.
 */
using System;
using System.Collections.Generic;

namespace TPO.Config
{
  public class ConfigRequest
  {
    public int ConfigID;
    public int GroupID;
    public int ParameterID;
    public Dictionary<string, IntPtr> ValueList;

    public ConfigRequest()
    {
    }

    public ConfigRequest(int configID, int groupID, int parameterID, Dictionary<string, IntPtr> cValueList)
    {
      this.ConfigID = configID;
      this.GroupID = groupID;
      this.ParameterID = parameterID;
      this.ValueList = cValueList;
    }

    public unsafe VALUE* GetValue(int parametrID, int valueID)
    {
      return ConfigSection.GetValueFomDict(this.ValueList, this.ConfigID, this.GroupID, parametrID, valueID);
    }

    /// <summary>
    /// Uses the stored ParameterID; the two-argument overload lets a handler reach another
    /// parameter in the same group.
    /// </summary>
    public unsafe VALUE* GetValue(int valueID)
    {
      return ConfigSection.GetValueFomDict(this.ValueList, this.ConfigID, this.GroupID, this.ParameterID, valueID);
    }
  }
}
