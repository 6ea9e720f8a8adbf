/*
 * Builds a settings item from a double-valued CORTI group and TRSUM groups of hex parameters.
 * InitGeneral first registers editors with AddEditor and keeps the IDs they return. It then hands
 * those IDs to the group builders, which attach them to parameters and wire each parameter's read,
 * write, to-read and set-read events to static handler classes. The constructor runs Init before
 * InitGeneral and disposes the item if either step throws.
 */
using TPO.Config;
using System.Security.Cryptography;
using TPO.MultiLanguage;
using TPO.COMMON;



namespace v1
{
	partial class CDTItem : ConfigItem
	{

		public CDTItem(int idItem, int captionID)
		{
                // _success becomes true only after both init steps finish. So the finally block
                // disposes a half-built item, leaves a complete one alone, and still lets the
                // exception propagate.
                bool _success = false;
			try
			{
				Init(idItem, CAPTION_ID.ID_SETTINGS_DT_GENERAL_DLG, true);
				InitGeneral();
				_success = true;
			}
			finally
			{
				if (!_success) Dispose();
			}
		}

		/// <summary>
		/// The single CORTI parameter is handled by CDoubleDeConfigParametr, so its value is read
		/// and written as a decimal through paramName "CORTI".
		/// </summary>
		private unsafe ConfigGroup CreateCORTIGroup(int eCORTI_ID)
		{
			ConfigGroup result = new ConfigGroup(CAPTION_ID.ID_PARAMETER_DSP_CORTI_GR);
			result.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);

			ConfigParametr param;
			param = new ConfigParametr(CAPTION_ID.ID_PARAMETER_DSP_CORTI_CAPTION, (byte)TYPEID_S.TS_DOUBLE, -1,"CORTI",10);
			param.OnRead += CDoubleDeConfigParametr.ReadValue;
			param.OnWrite += CDoubleDeConfigParametr.WriteValue;
			param.OnGetToRead += CDoubleDeConfigParametr.GetToReadParam;
			param.OnSetReadData += CDoubleDeConfigParametr.SetReadValue;
			// This ID comes from InitGeneral, where it is an unsigned numeric editor bounded
			// -0x7ff..0x7ff, which is -2047..2047.
			param.AddEditor(eCORTI_ID);
			result.AddParametr(param);

			return result;
		}

		/// <summary>
		/// Both hex parameters are named CDWIN and handled by CDWIN_Sync_Parametr, so each queues
		/// its own "CDWIN()". They differ only in caption and editor, and ParameterID picks the bit
		/// each one uses. LIMSY goes to CHexParametr.
		/// </summary>
		private unsafe ConfigGroup CreateTRSUMGroup(int eSyncID, int eBtnID, int eLIMSYID)
		{
			ConfigGroup result = new ConfigGroup(CAPTION_ID.ID_PARAMETER_DSP_TRSUM_GR);
			result.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);

			ConfigParametr param;

			param = new ConfigParametr(CAPTION_ID.ID_PARAMETER_DSP_TRSUM_NADEMODE_OPEN, (byte)TYPEID_S.TS_HEX, -1,"CDWIN", -1);
			param.OnRead += CDWIN_Sync_Parametr.ReadValue;
			param.OnWrite += CDWIN_Sync_Parametr.WriteValue;
			param.OnGetToRead += CDWIN_Sync_Parametr.GetToReadParam;
			param.OnSetReadData += CDWIN_Sync_Parametr.SetReadValue;
			param.AddEditor(eBtnID);
			result.AddParametr(param);


			ConfigParametr param7;
			param7 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_DSP_TRSUM_NADESECOND, (byte)TYPEID_S.TS_HEX, -1,"CDWIN", -1);
			param7.OnRead += CDWIN_Sync_Parametr.ReadValue;
			param7.OnWrite += CDWIN_Sync_Parametr.WriteValue;
			param7.OnGetToRead += CDWIN_Sync_Parametr.GetToReadParam;
			param7.OnSetReadData += CDWIN_Sync_Parametr.SetReadValue;
			param7.AddEditor(eSyncID);
			result.AddParametr(param7);

			ConfigParametr param6;
			param6 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_DSP_TRSUM_LIMSY_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "LIMSY",-1);
			param6.OnRead += CHexParametr.ReadValue;
			param6.OnWrite += CHexParametr.WriteValue;
			param6.OnGetToRead += CHexParametr.GetToReadParam;
			param6.OnSetReadData += CHexParametr.SetReadValue;
			param6.AddEditor(eLIMSYID);
			result.AddParametr(param6);

			return result;
		}

		private void InitGeneral()
		{



			int eCORTI_ID = AddEditor((double)PARAM_FLAGS.SIGN_NONE, -0x7ff, 0x7ff, CAPTION_ID.ID_UNIT_C);
			AddGroup(CreateCORTIGroup(eCORTI_ID));
			PARAMETER_EDITOR_DESCRIPTION_OR par = new PARAMETER_EDITOR_DESCRIPTION_OR();
			// Builds twelve items: var counts down from 12 to 1 while i climbs from EDIT_D_R1.
			// Each item pairs EDIT_UIC_F_TRSUM + i with i % 12 + 1, so the second value stays in
			// 1..12. For example, i % 12 of 11 gives 12.
			for (uint var = 12, i =(uint)ConstS.EDIT_D_R1; var > 0; var--, i++)
			 {
                    par.AddItem((long)ConstS.EDIT_UIC_F_TRSUM + (int)i,((int)i) % 12 + 1);
            }
			int eControlWord_0_15_ID = AddEditor(par);

            PARAMETER_EDITOR_DESCRIPTION_OR par1 = new PARAMETER_EDITOR_DESCRIPTION_OR();
			// Builds thirty-two items with values 0..31, each paired with ID_YEAR + var.
			for (uint var = 0, i = (uint)ConstS.EDIT_UDPR1; var < 32; var++, i++)
			 {
                    par1.AddItem(CAPTION_ID.ID_YEAR+(int)var ,var);
			}
            int eControlWord_16_47_ID = AddEditor(par1);

            PARAMETER_EDITOR_DESCRIPTION_OR par2 = new PARAMETER_EDITOR_DESCRIPTION_OR();
			// Builds EDIT_T1 items with values 0..EDIT_T1-1, each paired with ID_HOUR_00 + value.
			for (uint var = 0; var < (uint)ConstS.EDIT_T1; var++)
			{
				par2.AddItem((int)var+ CAPTION_ID.ID_HOUR_00, var);
			}
			int eLimit1TimeID = AddEditor(par2);

			PARAMETER_EDITOR_DESCRIPTION_OR par3 = new PARAMETER_EDITOR_DESCRIPTION_OR();
			// Uses the same count as par2 shifted up by one, giving values 1..EDIT_T1, so 0 is not
			// offered.
			for (uint var = 1; var < ConstS.EDIT_T1+1; var++)
			{
				par3.AddItem((int)var + CAPTION_ID.ID_HOUR_00,var);
			}
			int eLimit2TimeID = AddEditor(par3);

			PARAMETER_EDITOR_DESCRIPTION_OR par4 = new PARAMETER_EDITOR_DESCRIPTION_OR();
			// Builds EDIT_OM_P items with values from 0, each paired with MAIN_TZ_ID_1 + value.
			for (uint var = 0; var < (uint)ConstS.EDIT_OM_P; var++)
			{
				par4.AddItem(ConstS.MAIN_TZ_ID_1 + (int)var,var);
			}
			int eLimit3NumTariffID = AddEditor(par4);

			AddGroup(CreateTRSUMGroup(eLimit3NumTariffID, eLimit2TimeID,eLimit1TimeID, eControlWord_16_47_ID, eControlWord_0_15_ID));

			PARAMETER_EDITOR_DESCRIPTION_OR par5 = new PARAMETER_EDITOR_DESCRIPTION_OR();
			// Builds two items, values 0 and 1, paired with CATCH_D_FIRST_ID and the ID after it.
			for (uint var = 0; var < 2; var++)
			{
				par5.AddItem(ConstS.CATCH_D_FIRST_ID + (int)var,var);
			}
			int eLimit4NumTariffID = AddEditor(par5);

			PARAMETER_EDITOR_DESCRIPTION_OR par6 = new PARAMETER_EDITOR_DESCRIPTION_OR();
			// Builds the same two values as par5, paired with CATCH_D_FIRST_MIN_ID and the ID
			// after it.
			for (uint var = 0; var < 2; var++)
			{
				par6.AddItem(ConstS.CATCH_D_FIRST_MIN_ID + (int)var,var);
			}
			int eLimit5NumTariffID = AddEditor(par6);

			// An unsigned numeric editor with limit 0xfffe, which is 65534.
			PARAMETER_EDITOR_DESCRIPTION_NUM par8 = new PARAMETER_EDITOR_DESCRIPTION_NUM((long)PARAM_FLAGS.SIGN_NONE, 0xfffe);
			int eLimit6TimeID = AddEditor(par8);

			// In this second TRSUM group, the first CDWIN parameter gets the par5 list
			// (eLimit4NumTariffID) and the second gets the par6 list (eLimit5NumTariffID). LIMSY
			// gets the 0xfffe numeric editor.
			AddGroup(CreateTRSUMGroup(eLimit5NumTariffID, eLimit4NumTariffID,eLimit6TimeID));

		}
	}
}
