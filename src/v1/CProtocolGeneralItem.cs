/*
 * Builds the protocol settings item from an access group and a CMDDI group. The access group holds
 * IDPAS, ADLMS and two password parameters. InitProt registers the access editors first and passes
 * their IDs to CreateACSESSGroup, then builds the CMDDI group inline. The two password parameters
 * get only a before-execute handler and a write handler, with no read or to-read handler attached
 * here. The constructor disposes the item if Init or InitProt throws.
 */
using TPO.Config;
using TPO.COMMON;
using System.Security.Cryptography;
using TPO.MultiLanguage;


namespace v1
{
	class CProtocolGeneralItem : ConfigItem
	{

		public CProtocolGeneralItem(int idItem)
		{
			bool _success = false;
			try
			{
				Init(idItem, CAPTION_ID.ID_SETTINGS_COMMON_PROTOCOL_DLG, true);
				InitProt();
				_success = true;
			}
			finally
			{
				if (!_success) Dispose();
			}
		}


		private unsafe ConfigGroup CreateACSESSGroup(int eIDPAS_ID, int ePSW_ID, int eADLMS_ID, int ePSW_User_ID)
		{
			// The arguments arrive in the order the parameters use them: IDPAS, the first PSW0,
			// ADLMS, then the second PSW0.
			ConfigGroup result = new ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_ACSESS_GR);
			ConfigParametr param;
			result.AddValue(ValueS.ID_VALUE_MISC_UIM_OUT_USO_ITEM);

			param = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_IDPAS_CAPTION, (byte)TYPEID_S.TS_ASCII, -1, "IDPAS",-1);
			param.OnRead += CStringParametr.ReadValue;
			param.OnWrite += CStringParametr.WriteValue;
			param.OnGetToRead += CStringParametr.GetToReadParam;
			param.OnSetReadData += CStringParametr.SetReadValue;
			// Besides the string handlers, IDPAS runs CPSWParametr.BeforeWriteIdpas before it
			// executes.
			param.OnBeforeExecute += CPSWParametr.BeforeWriteIdpas;
			param.AddEditor(eIDPAS_ID);
			result.AddParametr(param);

			ConfigParametr param0;
			param0 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_ADLMS_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "ADLMS",-1);
			param0.OnRead += CHexParametr.ReadValue;
			param0.OnWrite += CHexParametr.WriteValue;
			param0.OnGetToRead += CHexParametr.GetToReadParam;
			param0.OnSetReadData += CHexParametr.SetReadValue;
			param0.AddEditor(eADLMS_ID);
			result.AddParametr(param0);

			ConfigParametr param1;
			// Both password parameters are named PSW0 and both use CPSWParametr. They differ in
			// caption, in the last constructor argument (1 versus 2) and in editor.
			param1 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_PSW0_CAPTION, (byte)TYPEID_S.TS_UNS_NUM, -1, "PSW0", 1);
			param1.AddEditor(ePSW_ID);
			param1.OnBeforeExecute += CPSWParametr.BeforeWritePassw;
			param1.OnWrite += CPSWParametr.WriteValue;
			result.AddParametr(param1);

			ConfigParametr param2;
			param2 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_PSW1_CAPTION, (byte)TYPEID_S.TS_UNS_NUM, -1, "PSW0", 2);
			param2.AddEditor(ePSW_User_ID);
			param2.OnBeforeExecute += CPSWParametr.BeforeWritePassw;
			param2.OnWrite += CPSWParametr.WriteValue;
			result.AddParametr(param2);
			return result;
		}

		private unsafe void InitProt()
		{


			// A text editor built with (0, 17).
			int eIDPAS_ID =
				AddEditor(new TextEditor(0, 17));

			// A number editor with the flag SIGN_SIGN_NONE, limit MINA103LMS and the argument
			// "X4".
			int eADLMS_ID = AddEditor(new PARAMETER_EDITOR_DESCRIPTION_NUM((long)PARAM_FLAGS.SIGN_SIGN_NONE, ConstS.MINA103LMS, "X4"));
		// The two password editors are built with (0, 9) and (0, MAX_SECURE_L_USER - 1).
		int ePSW_ID = AddEditor(new CPasswordEditor(0, 9));
		int ePSW_User_ID = AddEditor(new CPasswordEditor(0, ConstS.MAX_SECURE_L_USER - 1));

			AddGroup(CreateACSESSGroup(eIDPAS_ID, ePSW_ID, eADLMS_ID, ePSW_User_ID));

			// An unsigned numeric editor with limit 255 for the first CMDDI parameter. The
			// three-item list below, with values CMDDI_LOCAL_WRITE1..3, is for the second.
			int eCMDDI_L_ID = AddEditor(new PARAMETER_EDITOR_DESCRIPTION_NUM((long)PARAM_FLAGS.SIGN_NONE, 255));
			PARAMETER_EDITOR_DESCRIPTION_OR cmd_or = new PARAMETER_EDITOR_DESCRIPTION_OR();
			cmd_or.AddItem(CAPTION_ID.ID_PARAMETER_GENERAL_ACSESS_WRITE1, ConstS.CMDDI_LOCAL_WRITE1);
			cmd_or.AddItem(CAPTION_ID.ID_PARAMETER_GENERAL_ACSESS_WRITE2, ConstS.CMDDI_LOCAL_WRITE2);
			cmd_or.AddItem(CAPTION_ID.ID_PARAMETER_GENERAL_ACSESS_WRITE3, ConstS.CMDDI_LOCAL_WRITE3);
			int eCMDDI1_L_ID = AddEditor(cmd_or);

			ConfigParametr param;

			ConfigGroup origining_device_group = new ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_CMDDI_GR);
			origining_device_group.AddValue(ValueS.ID_VALUE_MISC_UIM_OUT_USO_ITEM);

			// Both CMDDI parameters are TS_UNS_NUM with VARIABLE_LEN and share the CCMDDI_Parametr
			// handlers. They differ in the last argument (1 versus -1) and in editor.
			param = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_CMDDI_CAPTION, (byte)TYPEID_S.TS_UNS_NUM, TYPEID_S.VARIABLE_LEN, "CMDDI",1);
			param.OnRead += CCMDDI_Parametr.ReadValue;
			param.OnWrite += CCMDDI_Parametr.WriteValue;
			param.OnGetToRead += CCMDDI_Parametr.GetToReadParam;
			param.OnSetReadData += CCMDDI_Parametr.SetReadValue;
			param.AddEditor(eCMDDI_L_ID);
			origining_device_group.AddParametr(param);

			ConfigParametr param0;
			param0 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_CMDDI0_CAPTION, (byte)TYPEID_S.TS_UNS_NUM, TYPEID_S.VARIABLE_LEN, "CMDDI", -1);
			param0.OnRead += CCMDDI_Parametr.ReadValue;
			param0.OnWrite += CCMDDI_Parametr.WriteValue;
			param0.OnGetToRead += CCMDDI_Parametr.GetToReadParam;
			param0.OnSetReadData += CCMDDI_Parametr.SetReadValue;
			param0.AddEditor(eCMDDI1_L_ID);
			origining_device_group.AddParametr(param0);

			AddGroup(origining_device_group);


		}

	}
}
