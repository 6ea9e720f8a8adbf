using System.Collections.Generic;
using TPO.Data;
using dlms_vers_v1;

namespace dlms_vers_v3
{
	// Текущие показания СПОДЭС: канал MC k - регистр показаний k+1 (A+, A-, R+, R-), тариф 0 - сумма, 1.. - тарифы
	// (ReadDataDLMS.EnergyObis), кВт*ч.
	partial class ReadDataCurrent
	{
		/// <summary>
		/// MC 0..3 map to registers 1..4; the order must match the MCs added in CreateItem.
		/// </summary>
		private static readonly int[] chanels = { 1, 2, 3, 4 };

		private unsafe void GetCurrSummChanel(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
		{
			ReadDataDLMS.SetEnergyValues(Session, IsOpenSes, datas, chanels);
		}
	}
}
