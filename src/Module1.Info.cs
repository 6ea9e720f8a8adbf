internal partial class Module1
{
	internal unsafe static int GetInfoCount(int DeviceID, int* pCount)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Info.GetInfoCount(pCount);
		return 0;
	}

	/// <summary>
	/// Reads Count information entries into pInfo over the session. A ProtocolException becomes its
	/// Code, otherwise the result is 0.
	/// </summary>
	internal unsafe static int GetInformation(SESSION Session, int DeviceID, INFO_DESC* pInfo, uint Count, void* pProcessCallBack)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Info.GetInformation(Session, pInfo, Count, pProcessCallBack);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}
}
