using System.Collections.Generic;
using TPO.Data;
using dlms_vers_v1;

namespace dlms_vers_v3
{
	// Регистр IC3 obis (значение, scaler - атрибут 3) в пустые записи канала mc; divExp - делитель 10^divExp
	// (3: мощность в кВт).
	partial class SpodesDataQual
	{
		internal static unsafe void GetDLMSDatasByGroupMCID(string obis, int divExp, int mc, SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			ReadDataDLMS.SetRegisterValues(Session, IsOpenSes, obis, divExp, datas, mc);
		}

		/// <summary>
		/// The CData40 list goes through ReadDataDLMS.ToCData. The obis, divisor and channel index
		/// are passed just as for CData.
		/// </summary>
		internal static unsafe void GetDLMSDatas40ByGroupMCID(string obis, int divExp, int mc, SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			ReadDataDLMS.SetRegisterValues(Session, IsOpenSes, obis, divExp, ReadDataDLMS.ToCData(datas), mc);
		}
	}
}
