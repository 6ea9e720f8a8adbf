internal partial class Module1
{
	/// <summary>
	/// The description getters always return 0. Failures surface only as exceptions from the meter
	/// lookup or the command section.
	/// </summary>
	internal unsafe static int GetCommandEditorCount(int DeviceID, int CommandID, int* pCount)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Command.GetCommandEditorCount(CommandID, pCount);
		return 0;
	}

	internal unsafe static int GetCommandEditorDesc(int DeviceID, int CommandID, int EditorID, EDITOR_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Command.GetCommandEditorDesc(CommandID, EditorID, pDesc);
		return 0;
	}

	internal unsafe static int GetCommandEditorItemDesc(int DeviceID, int CommandID, int EditorID, int ItemID, EDITOR_ITEM_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Command.GetCommandEditorItemDesc(CommandID, EditorID, ItemID, pDesc);
		return 0;
	}

	internal unsafe static int GetCommandValueCount(int DeviceID, int CommandID, int* pCount)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Command.GetCommandValueCount(CommandID, pCount);
		return 0;
	}

	internal unsafe static int GetCommandValueDesc(int DeviceID, int CommandID, int ValueID, COMMAND_VALUE_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Command.GetCommandValueDesc(CommandID, ValueID, pDesc);
		return 0;
	}

	/// <summary>
	/// ProtocolException is turned into its code. Any other exception propagates.
	/// </summary>
	internal unsafe static int ExecuteCommand(SESSION Session, int DeviceID, int CommandID, COMMAND_VALUE* pValue, uint Count)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Command.ExecuteCommand(Session, CommandID, pValue, Count);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}
}
