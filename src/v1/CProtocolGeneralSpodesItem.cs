/*
 * Builds the general protocol configuration item for the meter. InitProt creates the editors and
 * adds two groups. The access group holds the identifier, DLMS address and two passwords. The
 * CMDDI group holds a numeric value and a list of write modes. The constructor disposes the base
 * item if Init or InitProt throws.
 */
using TPO.COMMON;
using TPO.MultiLanguage;
using TPO.Config;
namespace v1
{
	// Общие параметры протокола счётчика SPODES: доступ (идентификатор, адрес DLMS, пароли) и CMDDI
	internal unsafe class CProtocolGeneralSpodesItem : global::TPO.Config.ConfigItem
	{
		public CProtocolGeneralSpodesItem(int idItem)
		{
			// Set only after InitProt finishes. If any step throws, finally disposes the base
			// item.
			bool initialized = false;
			try
			{
				base.Init(idItem, CAPTION_ID.ID_SETTINGS_COMMON_PROTOCOL_DLG, true);
				this.InitProt();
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

		/// <summary>
		/// The parameter order (IDPAS, PSW, ADLMS, user password) differs from the order InitProt
		/// creates the editors in. Callers must pass each id by its role, not by creation order.
		/// </summary>
		private global::TPO.Config.ConfigGroup CreateACSESSGroup(int eIDPAS_ID, int ePSW_ID, int eADLMS_ID, int ePSW_User_ID)
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_ACSESS_GR);
			configGroup.AddValue(ValueS.ID_VALUE_MISC_UIM_OUT_USO_ITEM);

			global::TPO.Config.ConfigParametr idpas = new global::TPO.Config.ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_IDPAS_CAPTION, (byte)TYPEID_S.TS_ASCII, -1, "IDPAS", -1);
			idpas.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CStringParametr.ReadValue);
			idpas.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CStringParametr.WriteValue);
			idpas.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CStringParametr.GetToReadParam);
			idpas.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CStringParametr.SetReadValue);
			// IDPAS is read and written as a string. CPSWParametr.BeforeWriteIdpas runs before
			// each write.
			idpas.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CPSWParametr.BeforeWriteIdpas);
			idpas.AddEditor(eIDPAS_ID);
			configGroup.AddParametr(idpas);

			// ADLMS is a hex value. Its editor is limited to 0..0x3FFF (0..16383).
			global::TPO.Config.ConfigParametr adlms = new global::TPO.Config.ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_ADLMS_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "ADLMS", -1);
			adlms.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.ReadValue);
			adlms.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.WriteValue);
			adlms.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CHexParametr.GetToReadParam);
			adlms.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.SetReadValue);
			adlms.AddEditor(eADLMS_ID);
			configGroup.AddParametr(adlms);

			int[] pswCaptions = { CAPTION_ID.ID_PARAMETER_GENERAL_PSW0_CAPTION, CAPTION_ID.ID_PARAMETER_GENERAL_PSW1_CAPTION };
			int[] pswEditors = { ePSW_ID, ePSW_User_ID };
			// Both password parameters are named "PSW0" and differ only by index, 1 or 2. No read
			// or set-read handlers are attached here, only the before-write and write handlers.
			for (int i = 0; i < 2; i++)
			{
				global::TPO.Config.ConfigParametr psw = new global::TPO.Config.ConfigParametr(pswCaptions[i], (byte)TYPEID_S.TS_UNS_NUM, -1, "PSW0", i + 1);
				psw.AddEditor(pswEditors[i]);
				psw.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CPSWParametr.BeforeWritePassw);
				psw.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CPSWParametr.WriteValue);
				configGroup.AddParametr(psw);
			}
			return configGroup;
		}

		private void InitProt()
		{
			// The identifier text editor takes a length of 0..17. Both password editors take a
			// length of 0..8.
			int eIDPAS_ID = this.AddEditor(new global::TPO.Config.TextEditor(0L, 17L));
			int eADLMS_ID = this.AddEditor(new global::TPO.Config.NumbLimitEditor(0L, 0x3FFFL));
			int ePSW_ID = this.AddEditor(new global::TPO.Config.CPasswordEditor(0L, 8L));
			int ePSW_User_ID = this.AddEditor(new global::TPO.Config.CPasswordEditor(0L, 8L));
			base.AddGroup(this.CreateACSESSGroup(eIDPAS_ID, ePSW_ID, eADLMS_ID, ePSW_User_ID));

			// Byte editor, 0..255, for the numeric CMDDI entry.
			int eCMDDI_L_ID = this.AddEditor(new global::TPO.Config.NumbLimitEditor(0L, 255L));
			global::TPO.Config.ListEditor cmdList = new global::TPO.Config.ListEditor();
			cmdList.AddItem(CAPTION_ID.ID_PARAMETER_GENERAL_ACSESS_WRITE1, ConstS.CMDDI_LOCAL_WRITE1);
			cmdList.AddItem(CAPTION_ID.ID_PARAMETER_GENERAL_ACSESS_WRITE2, ConstS.CMDDI_LOCAL_WRITE2);
			cmdList.AddItem(CAPTION_ID.ID_PARAMETER_GENERAL_ACSESS_WRITE3, ConstS.CMDDI_LOCAL_WRITE3);
			int eCMDDI1_L_ID = this.AddEditor(cmdList);

			global::TPO.Config.ConfigGroup cmddiGroup = new global::TPO.Config.ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_CMDDI_GR);
			cmddiGroup.AddValue(ValueS.ID_VALUE_MISC_UIM_OUT_USO_ITEM);
			int[] cmddiCaptions = { CAPTION_ID.ID_PARAMETER_GENERAL_CMDDI_CAPTION, CAPTION_ID.ID_PARAMETER_GENERAL_CMDDI0_CAPTION };
			int[] cmddiEditors = { eCMDDI_L_ID, eCMDDI1_L_ID };
			// The numeric entry uses index 1 and the write-mode list uses index -1. Both share the
			// name "CMDDI" and the CCMDDI_Parametr handlers.
			int[] cmddiIndexes = { 1, -1 };
			for (int i = 0; i < 2; i++)
			{
				// Unlike the other parameters in this item, CMDDI is declared with VARIABLE_LEN
				// instead of -1 as its length.
				global::TPO.Config.ConfigParametr cmddi = new global::TPO.Config.ConfigParametr(cmddiCaptions[i], (byte)TYPEID_S.TS_UNS_NUM, TYPEID_S.VARIABLE_LEN, "CMDDI", cmddiIndexes[i]);
				cmddi.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CCMDDI_Parametr.ReadValue);
				cmddi.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CCMDDI_Parametr.WriteValue);
				cmddi.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CCMDDI_Parametr.GetToReadParam);
				cmddi.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CCMDDI_Parametr.SetReadValue);
				cmddi.AddEditor(cmddiEditors[i]);
				cmddiGroup.AddParametr(cmddi);
			}
			base.AddGroup(cmddiGroup);
		}
	}
}
