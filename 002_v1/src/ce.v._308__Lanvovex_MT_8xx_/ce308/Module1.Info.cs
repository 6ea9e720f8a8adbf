internal partial class Module1
{
	internal unsafe static int GetInfoCount(int DeviceID, int* pCount)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Info.GetInfoCount(pCount);
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
		return 0;
	}

	internal unsafe static int GetInformation(SESSION Session, int DeviceID, INFO_DESC* pInfo, uint Count, void* pProcessCallBack)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Info.GetInformation(Session, pInfo, Count, pProcessCallBack);
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
		return 0;
	}
}
