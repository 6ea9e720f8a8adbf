/*
 * Builds a configuration item holding a table of 48 rows, each row a parameter with a check box
 * and list editors for day, month, year and schedule. The tarification number given at
 * construction decides the type byte and the index of every row. Row handlers are static
 * CExdayFixedParameter methods, including one hooked to run before execution. If any step throws,
 * the item disposes itself.
 */
namespace v1
{
	internal unsafe class CExdaySpodesItem : global::TPO.Config.ConfigItem
	{
		public CExdaySpodesItem(int ID, int tarificationNumb)
		{
			bool initialized = false;
			try
			{
				// Stored before anything else because the row loop below reads it.
				this.tarificationNumb = tarificationNumb;
				base.Init(ID, 2173, true);
				global::TPO.Config.ListEditor scheduleList = new global::TPO.Config.ListEditor();
				scheduleList.AddItem(4276, 0L);
				int scheduleCaption = 310;
				uint scheduleCount = 32u;
				// Value 0 maps to caption 4276; captions 310 to 341 then give values 1 to 32.
				do
				{
					scheduleList.AddItem(scheduleCaption, scheduleCaption - 309);
					scheduleCaption++;
					scheduleCount -= 1u;
				}
				while (scheduleCount > 0u);
				int scheduleEditorId = this.AddEditor(scheduleList);
				// One shared check editor is attached first to every row.
				int checkEditorId = this.AddEditor(new global::TPO.Config.CheckEditor());
				global::TPO.Config.ListEditor dayList = new global::TPO.Config.ListEditor();
				dayList.AddItem(4276, 0L);
				int dayCaption = 32502;
				uint dayCount = 31u;
				do
				{
					dayList.AddItem(dayCaption, dayCaption - 32501);
					dayCaption++;
					dayCount -= 1u;
				}
				while (dayCount > 0u);
				// Days run 1 to 31 from captions 32502 to 32532, with 255 as an extra entry after
				// them; the month list follows the same shape with values 1 to 12.
				dayList.AddItem(4270, 255L);
				int dayEditorId = this.AddEditor(dayList);
				global::TPO.Config.ListEditor monthList = new global::TPO.Config.ListEditor();
				monthList.AddItem(4276, 0L);
				int monthCaption = 1640;
				uint monthCount = 12u;
				do
				{
					monthList.AddItem(monthCaption, monthCaption - 1639);
					monthCaption++;
					monthCount -= 1u;
				}
				while (monthCount > 0u);
				monthList.AddItem(4271, 255L);
				int monthEditorId = this.AddEditor(monthList);
				global::TPO.Config.ListEditor yearList = new global::TPO.Config.ListEditor();
				yearList.AddItem(4276, 0L);
				yearList.AddItem(4272, 255L);
				int year = 1;
				// Year values 1 to 67 use captions 34502 to 34568 and come after the 0 and 255
				// entries.
				do
				{
					yearList.AddItem(year + 34501, year);
					year++;
				}
				while (year < 68);
				int yearEditorId = this.AddEditor(yearList);
				global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(886);
				// The group gets five captions, and each row below gets five editors.
				configGroup.AddValue(6003);
				configGroup.AddValue(4273);
				configGroup.AddValue(4274);
				configGroup.AddValue(4275);
				configGroup.AddValue(882);
				uint rowCount = 48u;
				do
				{
					// All 48 rows share id 346: tarification 0 gives type 0 and index 1, any other
					// value gives type 2 and index 0.
					global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(346, (byte)((this.tarificationNumb == 0) ? 0 : 2), 2, "", (this.tarificationNumb == 0) ? 1 : 0);
					configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CExdayFixedParameter.ReadValueSPODES);
					configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CExdayFixedParameter.WriteValueSPODES);
					configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CExdayFixedParameter.GetToReadParamSPODES);
					configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CExdayFixedParameter.SetReadValueSPODES);
					configParametr.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CExdayFixedParameter.BeforeWriteSpodes);
					configParametr.AddEditor(checkEditorId);
					configParametr.AddEditor(dayEditorId);
					configParametr.AddEditor(monthEditorId);
					configParametr.AddEditor(yearEditorId);
					configParametr.AddEditor(scheduleEditorId);
					configGroup.AddParametr(configParametr);
					rowCount -= 1u;
				}
				while (rowCount > 0u);
				base.AddGroup(configGroup);
				initialized = true;
			}
			finally
			{
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		private int tarificationNumb;
	}
}
