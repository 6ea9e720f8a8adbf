internal partial class Module1
{
	/// <summary>
	/// The section fills GMT time, local time, zone and DST through the pointers. A
	/// ProtocolException returns its Code from inside the catch, and 0 is returned only after the
	/// call succeeds.
	/// </summary>
	internal unsafe static int GetDateTime(SESSION Session, int DeviceID, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Time.GetDateTime(Session, pGMT, pLocal, pZone, pDst);
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
		return 0;
	}

	/// <summary>
	/// SetDateTime and TimeCorrection hand the GMT and local values, or the correction record, to
	/// the time section in the same way.
	/// </summary>
	internal unsafe static int SetDateTime(SESSION Session, int DeviceID, DATETIME GMT, DATETIME Local)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Time.SetDateTime(Session, GMT, Local);
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
		return 0;
	}

	internal unsafe static int TimeCorrection(SESSION Session, int DeviceID, CORRECTION* pCorrection)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Time.TimeCorrection(Session, pCorrection);
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
		return 0;
	}
}
