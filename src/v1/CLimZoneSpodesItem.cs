/*
 * Builds the configuration item for the writable power limits by zone. InitBuff registers shared
 * editors first and then adds five groups in order: PERCP, the TAVER averaging time, two MDENR
 * controls, twelve DZN rows and twelve LZN rows. The DZN and LZN rows reuse one zone editor and
 * one limit editor, so their columns line up. The constructor disposes the base item if setup
 * throws.
 */
namespace v1
{
	// Пределы мощности по зонам счётчика SPODES: один (записываемый) набор - процент PERCP, время усреднения,
	// контроль MDENR(0), зоны DZN01..DZN12 и пределы LZN01..LZN12
	internal unsafe class CLimZoneSpodesItem : global::TPO.Config.ConfigItem
	{
		public CLimZoneSpodesItem(int idItem)
		{
			// Becomes true only when InitBuff returns. An exception before that makes finally
			// dispose the base item.
			bool initialized = false;
			try
			{
				base.Init(idItem, (int)CONF_ID.CF_LZ_IMPORT, true);
				this.InitBuff();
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

		private void InitBuff()
		{
			global::TPO.Config.ListEditor checkList = new global::TPO.Config.ListEditor();
			checkList.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG, 0L);
			checkList.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG - 1, 1L);
			int checkEditorId = this.AddEditor(checkList);
			global::TPO.Config.ListEditor taverList = new global::TPO.Config.ListEditor();
			// The two arrays are parallel. Entry i stores the minutes 3, 5, 10, 15, 30 or 60 as
			// the value, shown under the caption at the same index.
			int[] taverMinutes = { 3, 5, 10, 15, 30, 60 };
			int[] taverCaptions = { 9130, 9131, 9132, 9133, 9134, 9136 };
			for (int i = 0; i < taverMinutes.Length; i++)
			{
				taverList.AddItem(taverCaptions[i], taverMinutes[i]);
			}
			int taverEditorId = this.AddEditor(taverList);
			global::TPO.Config.ListEditor onOffList = new global::TPO.Config.ListEditor();
			onOffList.AddItem(5508, 0L);
			onOffList.AddItem(5507, 1L);
			int onOffEditorId = this.AddEditor(onOffList);
			// Zone values 0..2 use captions dLZN + i. The same captions also head the zone columns
			// in the DZN and LZN groups below.
			global::TPO.Config.ListEditor zoneList = new global::TPO.Config.ListEditor();
			for (int i = 0; i < 3; i++)
			{
				zoneList.AddItem((int)FormData.dLZN + i, i);
			}
			int zoneEditorId = this.AddEditor(zoneList);
			int timeEditorId = this.AddEditor(new global::TPO.Config.DateTimeEditor("HH:mm"));
			// Limit editor for 0 to 99999.999 with three decimals. It is shared by every DZN zone
			// limit and every LZN field.
			int lnzEditorId = this.AddEditor(new global::TPO.Config.NumberEditor(0.0, 99999.999, "F3"));
			int byteEditorId = this.AddEditor(new global::TPO.Config.NumbLimitEditor(0L, 255L));

			// PERCP is a single byte, 0..255, read and written as hex.
			global::TPO.Config.ConfigGroup limitGroup = new global::TPO.Config.ConfigGroup((int)CAPTION.ENLZ);
			limitGroup.AddValue((int)FormData.HLIMITE);
			global::TPO.Config.ConfigParametr percp = new global::TPO.Config.ConfigParametr((int)COMAND.PERCP, 2, -1, "PERCP", -1);
			percp.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.ReadValue);
			percp.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.WriteValue);
			percp.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CHexParametr.GetToReadParam);
			percp.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.SetReadValue);
			percp.AddEditor(byteEditorId);
			limitGroup.AddParametr(percp);
			base.AddGroup(limitGroup);

			global::TPO.Config.ConfigGroup taverGroup = new global::TPO.Config.ConfigGroup(4305);
			taverGroup.AddValue((int)FormData.TMDENR);
			taverGroup.isOneBefore = true;
			global::TPO.Config.ConfigParametr taver = new global::TPO.Config.ConfigParametr((int)COMAND.TTAVER, 2, -1, "TAVER", -1);
			taver.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.ReadValue);
			// TAVER is read through CHexParametr but written through
			// CMDENR_Parametr.WriteValueWithApply, after CMDENR_Parametr.BeforWriteValue runs.
			taver.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_Parametr.WriteValueWithApply);
			taver.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CHexParametr.GetToReadParam);
			taver.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.SetReadValue);
			taver.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_Parametr.BeforWriteValue);
			taver.isTag = true;
			taver.AddEditor(taverEditorId);
			taverGroup.AddParametr(taver);
			base.AddGroup(taverGroup);

			global::TPO.Config.ConfigGroup mdenrGroup = new global::TPO.Config.ConfigGroup((int)CAPTION.CFER);
			mdenrGroup.AddValue((int)FormData.TMDENR);
			mdenrGroup.isOneBefore = true;
			// Only two MDENR items are created here (tMDENR and tMDENR + 1), and they use the
			// CMDENR_DZN_Parametr handlers.
			for (int itemID = 0; itemID < 2; itemID++)
			{
				global::TPO.Config.ConfigParametr mdenr = new global::TPO.Config.ConfigParametr(itemID + (int)COMAND.tMDENR, 2, 0, "", 0, 0, 0, true);
				mdenr.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_DZN_Parametr.BeforWriteValue);
				mdenr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_DZN_Parametr.ReadValue);
				mdenr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_DZN_Parametr.WriteValue);
				mdenr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CMDENR_DZN_Parametr.GetToReadParam);
				mdenr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CMDENR_DZN_Parametr.SetReadValue);
				mdenr.AddEditor(checkEditorId);
				mdenrGroup.AddParametr(mdenr);
			}
			base.AddGroup(mdenrGroup);

			// Fourteen column values are added. The first five and the three per-zone blocks of
			// four match the 2 + 3 × 4 = 14 editors each DZN row receives.
			global::TPO.Config.ConfigGroup dznGroup = new global::TPO.Config.ConfigGroup((int)CAPTION.CR_CN);
			dznGroup.AddValue((int)TARIF_CAPTION.T0PO);
			dznGroup.AddValue((int)TARIF_CAPTION.T0P);
			dznGroup.AddValue((int)TARIF_CAPTION.T0DP);
			dznGroup.AddValue((int)TARIF_CAPTION.T0NP);
			dznGroup.AddValue((int)TARIF_CAPTION.T0DNP);
			dznGroup.AddValue((int)FormData.dLZN);
			dznGroup.AddValue((int)TARIF_CAPTION.TDPO);
			dznGroup.AddValue((int)TARIF_CAPTION.TDP);
			dznGroup.AddValue((int)TARIF_CAPTION.TDNP);
			dznGroup.AddValue((int)FormData.dLZN + 1);
			dznGroup.AddValue((int)TARIF_CAPTION.TNPO);
			dznGroup.AddValue((int)TARIF_CAPTION.TNP);
			dznGroup.AddValue((int)TARIF_CAPTION.TNNP);
			dznGroup.AddValue((int)FormData.dLZN + 2);
			// Twelve rows are created, with ids tDZN0 + i and names "01" to "12". For example, i =
			// 11 gives id tDZN0 + 11 and name "12".
			for (int i = 0; i < 12; i++)
			{
				global::TPO.Config.ConfigParametr dzn = new global::TPO.Config.ConfigParametr((int)COMAND.tDZN0 + i, 2, -1, string.Format("{0:D2}", i + 1), -1);
				dzn.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.DZN_Parametr.ReadValue);
				dzn.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.DZN_Parametr.WriteValue);
				dzn.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.DZN_Parametr.GetToReadParam);
				dzn.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.DZN_Parametr.SetReadValue);
				dzn.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.DZN_Parametr.BeforWriteValue);
				// Each row starts with an on/off editor and the zone editor. The inner loop then
				// adds on/off, two times and a limit for each of the three zones.
				dzn.AddEditor(onOffEditorId);
				dzn.AddEditor(zoneEditorId);
				for (int zone = 0; zone < 3; zone++)
				{
					dzn.AddEditor(onOffEditorId);
					dzn.AddEditor(timeEditorId);
					dzn.AddEditor(timeEditorId);
					dzn.AddEditor(lnzEditorId);
				}
				dznGroup.AddParametr(dzn);
			}
			base.AddGroup(dznGroup);

			// Three columns, one per zone, matching the three limit editors each LZN row gets.
			global::TPO.Config.ConfigGroup lznGroup = new global::TPO.Config.ConfigGroup((int)CAPTION.CR_DZN);
			for (int i = 0; i < 3; i++)
			{
				lznGroup.AddValue((int)FormData.dLZN + i);
			}
			for (int i = 0; i < 12; i++)
			{
				// All twelve rows share id tDZN and differ only by name, LZN01 to LZN12.
				global::TPO.Config.ConfigParametr lzn = new global::TPO.Config.ConfigParametr((int)COMAND.tDZN, 2, -1, string.Format("LZN{0:D2}", i + 1), -1);
				lzn.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.LNZ_Parametr1.ReadValue);
				lzn.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.LNZ_Parametr1.WriteValue);
				lzn.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.LNZ_Parametr1.GetToReadParam);
				lzn.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.LNZ_Parametr1.SetReadValue);
				lzn.AddEditor(lnzEditorId);
				lzn.AddEditor(lnzEditorId);
				lzn.AddEditor(lnzEditorId);
				lznGroup.AddParametr(lzn);
			}
			base.AddGroup(lznGroup);
		}
	}
}
