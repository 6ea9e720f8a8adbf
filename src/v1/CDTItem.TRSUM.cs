using TPO.MultiLanguage;
using TPO.Config;
using TPO.COMMON;

namespace v1
{
	partial class CDTItem
	{
		// Переход на летнее/зимнее время: поля параметра TSUWI (CDTParametr) - признак перехода, месяц, день и час
		// перехода на летнее время, месяц, день и час перехода на зимнее время
		private unsafe ConfigGroup CreateTRSUMGroup(int eModeID, int eHourWinID, int eHourSumID, int eDayID, int eMonthID)
		{
			ConfigGroup result = new ConfigGroup(0xa29);
			result.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);

			// This is parallel to editors. Entry position becomes the ParameterID, which Fields
			// maps to the TSUWI field order. The month and day editors serve both transitions.
			int[] captions = { 0xa32, 0xa33, 0xa38, 0xa36, 0xa34, 0xa39, 0xa37 };
			int[] editors = { eModeID, eMonthID, eDayID, eHourSumID, eMonthID, eDayID, eHourWinID };
			for (int i = 0; i < captions.Length; i++)
			{
				// All seven parameters share the name TSUWI with index -1, so one command carries
				// the whole set.
				ConfigParametr param = new ConfigParametr(captions[i], (byte)TYPEID_S.TS_UNS_NUM, -1, "TSUWI", -1);
				param.OnRead += CDTParametr.ReadValue;
				param.OnWrite += CDTParametr.WriteValue;
				param.OnGetToRead += CDTParametr.GetToReadParam;
				param.OnSetReadData += CDTParametr.SetReadValue;
				param.AddEditor(editors[i]);
				result.AddParametr(param);
			}
			return result;
		}
	}
}
