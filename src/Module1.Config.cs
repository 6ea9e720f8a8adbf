/*
 * Routes the host's configuration calls to the configuration section of the meter model picked by
 * DeviceID. Description calls (config, group, parameter, value and editor) fill the host's buffers
 * through their pointers, take no session and always return 0. The three execute calls work with
 * the meter through the session and turn a ProtocolException into its Code. The "40" variants pass
 * the larger descriptor structures, and ExecuteValue40 also passes a REFRESH_VIEW pointer.
 */
using ce308;
using TPO.Config;

internal partial class Module1
{
	/// <summary>
	/// Every method below goes through this lookup. DeviceID is the index into SupportMeters' list
	/// of models, so an id outside that list throws from the list instead of returning an error
	/// code.
	/// </summary>
	static ConfigSection GetConfigSection(int DeviceID)
	{
		return SupportMeters.GetMeter(DeviceID).Meter.Config;
	}

	internal unsafe static int GetConfigDesc(int DeviceID, int ConfigID, CONFIG_DESC* pDesc)
	{
		GetConfigSection(DeviceID).GetConfigDesc(ConfigID, pDesc);
		return 0;
	}

	internal unsafe static int GetGroupDesc(int DeviceID, int ConfigID, int GroupID, GROUP_DESC* pDesc)
	{
		GetConfigSection(DeviceID).GetGroupDesc(ConfigID, GroupID, pDesc);
		return 0;
	}

	internal unsafe static int GetGroupDesc40(int DeviceID, int ConfigID, int GroupID, GROUP_DESC40* pDesc)
	{
		GetConfigSection(DeviceID).GetGroupDesc40(ConfigID, GroupID, pDesc);
		return 0;
	}

	internal unsafe static int GetParameterDesc(int DeviceID, int ConfigID, int GroupID, int ParameterID, PARAMETER_DESC* pDesc)
	{
		GetConfigSection(DeviceID).GetParameterDesc(ConfigID, GroupID, ParameterID, pDesc);
		return 0;
	}

	internal unsafe static int GetParameterDesc40(int DeviceID, int ConfigID, int GroupID, int ParameterID, PARAMETER_DESC40* pDesc)
	{
		GetConfigSection(DeviceID).GetParameterDesc40(ConfigID, GroupID, ParameterID, pDesc);
		return 0;
	}

	internal unsafe static int GetParameterSubGroupIndex(int DeviceID, int ConfigID, int GroupID, int ParameterID, int* pSubGroupIndex)
	{
		GetConfigSection(DeviceID).GetParameterSubGroupIndex(ConfigID, GroupID, ParameterID, pSubGroupIndex);
		return 0;
	}

	internal unsafe static int GetValueDesc(int DeviceID, int ConfigID, int GroupID, int ValueID, int* pCaptionID)
	{
		GetConfigSection(DeviceID).GetValueDesc(ConfigID, GroupID, ValueID, pCaptionID);
		return 0;
	}

	internal unsafe static int GetValueEditor(int DeviceID, int ConfigID, int GroupID, int ParameterID, int ValueID, int* pEditorID)
	{
		GetConfigSection(DeviceID).GetValueEditor(ConfigID, GroupID, ParameterID, ValueID, pEditorID);
		return 0;
	}

	internal unsafe static int GetEditorCount(int DeviceID, int ConfigID, int* pCount)
	{
		GetConfigSection(DeviceID).GetEditorCount(ConfigID, pCount);
		return 0;
	}

	internal unsafe static int GetEditorDesc(int DeviceID, int ConfigID, int EditorID, EDITOR_DESC* pDesc)
	{
		GetConfigSection(DeviceID).GetEditorDesc(ConfigID, EditorID, pDesc);
		return 0;
	}

	internal unsafe static int GetEditorItemDesc(int DeviceID, int ConfigID, int EditorID, int ItemID, EDITOR_ITEM_DESC* pDesc)
	{
		GetConfigSection(DeviceID).GetEditorItemDesc(ConfigID, EditorID, ItemID, pDesc);
		return 0;
	}

	/// <summary>
	/// Takes no session and catches nothing. The Count values in pValue and the pView pointer are
	/// passed on unchanged, and the result is always 0.
	/// </summary>
	internal unsafe static int ValuesStateUpdated(int DeviceID, VALUE* pValue, uint Count, REFRESH_VIEW* pView)
	{
		GetConfigSection(DeviceID).ValuesStateUpdated(pValue, Count, pView);
		return 0;
	}

	/// <summary>
	/// Action, the Count values in pValue and pProcessCallBack are passed on unchanged. A
	/// ProtocolException raised while the meter is used becomes its Code, and success gives 0.
	/// </summary>
	internal unsafe static int BeforExecuteValue(SESSION Session, int DeviceID, byte Action, VALUE* pValue, uint Count, void* pProcessCallBack)
	{
		try
		{
			GetConfigSection(DeviceID).BeforExecuteValue(Session, Action, pValue, Count, pProcessCallBack);
			return 0;
		}
		catch (ProtocolException e)
		{
			return e.Code;
		}
	}

	/// <summary>
	/// Takes the same arguments as BeforExecuteValue and returns the same way, but calls the
	/// section's ExecuteValue.
	/// </summary>
	internal unsafe static int ExecuteValue(SESSION Session, int DeviceID, byte Action, VALUE* pValue, uint Count, void* pProcessCallBack)
	{
		try
		{
			GetConfigSection(DeviceID).ExecuteValue(Session, Action, pValue, Count, pProcessCallBack);
			return 0;
		}
		catch (ProtocolException e)
		{
			return e.Code;
		}
	}

	/// <summary>
	/// Same as ExecuteValue, with pView added so the section can be given the host's refresh
	/// structure.
	/// </summary>
	internal unsafe static int ExecuteValue40(SESSION Session, int DeviceID, byte Action, VALUE* pValue, uint Count, void* pProcessCallBack, REFRESH_VIEW* pView)
	{
		try
		{
			GetConfigSection(DeviceID).ExecuteValue40(Session, Action, pValue, Count, pProcessCallBack, pView);
			return 0;
		}
		catch (ProtocolException e)
		{
			return e.Code;
		}
	}
}
