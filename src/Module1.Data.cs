/*
 * Routes the host's data calls (descriptions, values and archive indexes) to the data section of
 * the meter picked by DeviceID. The calls that read the meter catch ProtocolException and return
 * its Code. GetDataInfo and GetMCInfo first clear DlmsSessionOpen. They then let the section
 * report through the isOpenSes pointer, and DataSection.CloseSession gets that flag after the
 * read.
 */
using TPO.Data;

internal partial class Module1
{
	/// <summary>
	/// Число записей месячного архива (индекс последней записи, 1 - последний месяц): глубина архива, пока список
	/// дат LST02 не прочитан до конца; ReadDataArhiv ставит сюда, сколько записей нашлось.
	/// </summary>
	internal static uint MonthArchiveLastIndex = 40;

	internal unsafe static int GetDataDesc(int DeviceID, int DataID, DATA_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Data.GetDataDesc(DataID, pDesc);
		return 0;
	}

	internal unsafe static int GetMCDesc(int DeviceID, int DataID, int Index, MC_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Data.GetMCDesc(DataID, Index, pDesc);
		return 0;
	}

	internal unsafe static int GetTariffDesc(int DeviceID, int DataID, int Index, TARIFF_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.Data.GetTariffDesc(DataID, Index, pDesc);
		return 0;
	}

	/// <summary>
	/// isOpenSes starts false and is handed to the section by address. The value it holds after the
	/// call is what CloseSession receives for this session.
	/// </summary>
	internal unsafe static int GetDataInfo(SESSION Session, int DeviceID, DATA_INFO* pDataInfo, uint Count)
	{
		try
		{
			bool isOpenSes = false;
			DlmsSessionOpen = false;
			SupportMeters.GetMeter(DeviceID).Meter.Data.GetDataInfo(Session, pDataInfo, Count, &isOpenSes);
			TPO.Data.DataSection.CloseSession(Session, isOpenSes);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}

	/// <summary>
	/// Works the same way as GetDataInfo, for the MC descriptors, with pProcessCallBack passed on
	/// as well.
	/// </summary>
	internal unsafe static int GetMCInfo(SESSION Session, int DeviceID, MC_INFO* pMCInfo, uint Count, void* pProcessCallBack)
	{
		try
		{
			bool isOpenSes = false;
			DlmsSessionOpen = false;
			SupportMeters.GetMeter(DeviceID).Meter.Data.GetMCInfo(Session, pMCInfo, Count, pProcessCallBack, &isOpenSes);
			TPO.Data.DataSection.CloseSession(Session, isOpenSes);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}

	/// <summary>
	/// Unlike GetDataInfo, this does not touch DlmsSessionOpen and calls no CloseSession here. It
	/// only maps a ProtocolException to its Code.
	/// </summary>
	internal unsafe static int GetData(SESSION Session, int DeviceID, DATA* pData, uint Count, void* pProcessCallBack)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Data.GetData(Session, pData, Count, pProcessCallBack);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}

	internal unsafe static int GetData40(SESSION Session, int DeviceID, DATA40* pData, uint Count, void* pProcessCallBack)
	{
		try
		{
			SupportMeters.GetMeter(DeviceID).Meter.Data.GetData40(Session, pData, Count, pProcessCallBack);
			return 0;
		}
		catch (ce308.ProtocolException e)
		{
			return e.Code;
		}
	}

	/// <summary>
	/// The index comes back through *pIndex rather than as the result, which is always 0. No
	/// session is used.
	/// </summary>
	internal unsafe static int GetDataLastIndex(int DeviceID, int DataID, uint* pIndex)
	{
		*pIndex = SupportMeters.GetMeter(DeviceID).Meter.Data.GetDataLastIndex(DataID);
		return 0;
	}
}
