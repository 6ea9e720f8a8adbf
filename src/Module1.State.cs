internal partial class Module1
{
	/// <summary>
	/// The viewer, group, parameter and value descriptions of a state item all come from the state
	/// section of the meter picked by DeviceID. None of them opens a session, and each returns 0,
	/// so a DeviceID outside the model list throws instead of giving a code.
	/// </summary>
	internal unsafe static int GetViewerCount(int DeviceID, int StateID, int* pCount)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetViewerCount(StateID, pCount);
		return 0;
	}

	internal unsafe static int GetViewerDesc(int DeviceID, int StateID, int ViewerID, VIEWER_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetViewerDesc(StateID, ViewerID, pDesc);
		return 0;
	}

	internal unsafe static int GetViewerItemDesc(int DeviceID, int StateID, int ViewerID, int ItemID, int* pCaptionID)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetViewerItemDesc(StateID, ViewerID, ItemID, pCaptionID);
		return 0;
	}

	internal unsafe static int GetStateGroupCount(int DeviceID, int StateID, int* pCount)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetStateGroupCount(StateID, pCount);
		return 0;
	}

	internal unsafe static int GetStateGroupDesc(int DeviceID, int StateID, int GroupID, STATE_GROUP_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetStateGroupDesc(StateID, GroupID, pDesc);
		return 0;
	}

	internal unsafe static int GetStateParameterDesc(int DeviceID, int StateID, int GroupID, int ParameterID, int* pCaptionID)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetStateParameterDesc(StateID, GroupID, ParameterID, pCaptionID);
		return 0;
	}

	/// <summary>
	/// Works like the configuration's GetParameterSubGroupIndex, but is asked of the state section
	/// and the index is written to *pSubGroupIndex.
	/// </summary>
	internal unsafe static int GetStateParameterSubGroupIndex(int DeviceID, int StateID, int GroupID, int ParameterID, int* pSubGroupIndex)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetStateParameterSubGroupIndex(StateID, GroupID, ParameterID, pSubGroupIndex);
		return 0;
	}

	internal unsafe static int GetStateValueDesc(int DeviceID, int StateID, int GroupID, int ValueID, int* pCaptionID)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetStateValueDesc(StateID, GroupID, ValueID, pCaptionID);
		return 0;
	}

	internal unsafe static int GetStateValueViewer(int DeviceID, int StateID, int GroupID, int ParameterID, int ValueID, int* pViewerID)
	{
		SupportMeters.GetMeter(DeviceID).Meter.State.GetStateValueViewer(StateID, GroupID, ParameterID, ValueID, pViewerID);
		return 0;
	}

	/// <summary>
	/// Reads Count state values into pValue over the session, with pProcessCallBack passed on.
	/// Unlike GetDataInfo, it does not clear DlmsSessionOpen first. A ProtocolException becomes its
	/// Code, and success gives 0.
	/// </summary>
	internal unsafe static int GetStateValue(SESSION Session, int DeviceID, STATE_VALUE* pValue, uint Count, void* pProcessCallBack)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.State.GetStateValue(Session, pValue, Count, pProcessCallBack);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}
}
