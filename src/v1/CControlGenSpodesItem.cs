/*
 * Builds the configuration item for the writable MDENR set. The constructor registers three list
 * editors (check, energy mode and energy heap) and adds one group of seven MDENR parameters that
 * use them. If any step throws, the finally block disposes the base item before the exception
 * propagates.
 */
namespace v1
{
	// Контроль по энергии счётчика SPODES: один (записываемый) набор параметров MDENR
	internal unsafe class CControlGenSpodesItem : global::TPO.Config.ConfigItem
	{
		public CControlGenSpodesItem(int idItem)
		{
			// The flag becomes true only after the last step succeeds. Any exception before that
			// makes finally call Dispose(true) on the partly built base item.
			bool initialized = false;
			try
			{
				base.Init(idItem, (int)CONF_ID.CF_MDENR, true);
				global::TPO.Config.ListEditor checkList = new global::TPO.Config.ListEditor();
				checkList.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG, 0L);
				// The check list maps caption LCTLB_MAIN_PROG to 0 and the caption one below it to
				// 1.
				checkList.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG - 1, 1L);
				int checkEditorId = this.AddEditor(checkList);
				global::TPO.Config.ListEditor energyList = new global::TPO.Config.ListEditor();
				energyList.AddItem((int)TARIF_CAPTION.LCTLB_ENERG, 0L);
				energyList.AddItem((int)TARIF_CAPTION.LCTLB_ENERG + 1, 1L);
				int energyEditorId = this.AddEditor(energyList);
				global::TPO.Config.ListEditor heapList = new global::TPO.Config.ListEditor();
				// The heap list has 11 entries with values 0..10, captioned HCL0 + i.
				for (int i = 0; i < 11; i++)
				{
					heapList.AddItem((int)TARIF_CAPTION.HCL0 + i, i);
				}
				int heapEditorId = this.AddEditor(heapList);
				base.AddGroup(this.CreateGroupMDENR((int)CAPTION.CFER, checkEditorId, energyEditorId, heapEditorId));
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

		private global::TPO.Config.ConfigGroup CreateGroupMDENR(int groupCaptionID, int eCheck_ID, int eModeEnergy_ID, int eHeapEnergy_ID)
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(groupCaptionID);
			configGroup.AddValue((int)FormData.TMDENR);
			configGroup.isOneBefore = true;
			int itemID = 0;
			// Seven parameters are created, with ids tMDENR + 0..6. Items 5 and 6 get the
			// energy-mode and heap editors, and the rest get the check editor. For example, itemID
			// 5 gives id tMDENR + 5 with the energy editor.
			do
			{
				global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(itemID + (int)COMAND.tMDENR, 2, 0, "", 0, 0, 0, true);
				configParametr.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_Parametr.BeforWriteValue);
				configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_Parametr.ReadValue);
				configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_Parametr.WriteValue);
				configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CMDENR_Parametr.GetToReadParam);
				configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_Parametr.SetReadValueInOneItem);
				switch (itemID)
				{
					case 5: configParametr.AddEditor(eModeEnergy_ID); break;
					case 6: configParametr.AddEditor(eHeapEnergy_ID); break;
					default: configParametr.AddEditor(eCheck_ID); break;
				}
				configGroup.AddParametr(configParametr);
				itemID++;
			}
			while (itemID < 7);
			return configGroup;
		}
	}
}
