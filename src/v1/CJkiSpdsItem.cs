/*
 * Builds a settings item from five groups added in a fixed order: CDWIN, DEP, WTI, WEN and WTR.
 * Each group builder registers an editor with AddEditor and keeps the returned ID. It then creates
 * hex parameters named after device settings, wires their read, write, to-read and set-read events
 * to a static handler class, attaches the editor and adds the group. In the WTI, WEN and WTR
 * groups, both parameters share a single editor. The constructor disposes the item if Init or
 * InitItem throws.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using System.Security.Cryptography;
using TPO.MultiLanguage;
using TPO.COMMON;

namespace v1
{
	partial class CJkiSpdsItem : ConfigItem
	{

		public CJkiSpdsItem(int idItem)
		{
			// Stays false unless both init calls return, so only a failed construction reaches
			// Dispose.
			bool _success = false;
			try
			{
				Init(idItem, CAPTION_ID.ID_SETTINGS_JKISPDS_DLG, true);
				InitItem();
				_success = true;
			}
			finally
			{
				if (!_success) Dispose();
			}
		}

		/// <summary>
		/// This local to-read filter is used by the CDWIN parameter in place of a handler class's
		/// own. It queues paramName + "()" unless the value record's byte at offset 24 equals 1.
		/// </summary>
		private static unsafe List<string> GetToReadParamCDWIN(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			List<string> result = new List<string>();
			if (*((byte*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0) + 24) ==1 ) return result;
			result.Add(string.Format("{0}()", sender.paramName));

			return result;
		}
		private unsafe void AddCDWinGr()
		{
			// The group and parameter captions come from the literal IDs 20032 and 20033 rather
			// than from CAPTION_ID constants.
			ConfigGroup cdwin = new ConfigGroup(20032);
			cdwin.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);
			PARAMETER_EDITOR_DESCRIPTION_OR cdwin_or = new PARAMETER_EDITOR_DESCRIPTION_OR();
			// A two-item list with values 0 and 1, captioned by the literal IDs 20034 and 20035.
			cdwin_or.AddItem(20034, 0);
			cdwin_or.AddItem(20035, 1);
			int id = AddEditor(cdwin_or);
			ConfigParametr param;
			param = new ConfigParametr(20033, (byte)TYPEID_S.TS_HEX, -1, "CDWIN", -1);
			// Read, write and set-read go to CDWIN_Parametr, while the to-read event uses
			// GetToReadParamCDWIN above.
			param.OnRead += CDWIN_Parametr.ReadValue;
			param.OnWrite += CDWIN_Parametr.WriteValue;
			param.OnGetToRead += GetToReadParamCDWIN;
			param.OnSetReadData += CDWIN_Parametr.SetReadValue;
			param.AddEditor(id);
			cdwin.AddParametr(param);
			AddGroup(cdwin);
		}

		private unsafe void AddDEPGR()
		{


			ConfigGroup grdep1 = new ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_DEP1_GR);
			grdep1.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);
			ConfigParametr param;
			// An unsigned numeric editor with limit 99. id is reassigned before each DEP
			// parameter, so each parameter gets its own editor: DEP01 99, DEP02 39, DEP03 9, DEP06
			// 20 and DEP05 12.
			int id = AddEditor((long)PARAM_FLAGS.SIGN_NONE, 99);
			param = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_DEP1_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "DEP01",-1);
			param.OnRead += CHexParametr.ReadValue;
			param.OnWrite += CHexParametr.WriteValue;
			param.OnGetToRead += CHexParametr.GetToReadParam;
			param.OnSetReadData += CHexParametr.SetReadValue;
			param.AddEditor(id);
			grdep1.AddParametr(param);


			id = AddEditor((long)PARAM_FLAGS.SIGN_NONE, 39);
			ConfigParametr param0;
			param0 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_DEP2_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "DEP02", -1);
			param0.OnRead += CHexParametr.ReadValue;
			param0.OnWrite += CHexParametr.WriteValue;
			param0.OnGetToRead += CHexParametr.GetToReadParam;
			param0.OnSetReadData += CHexParametr.SetReadValue;
			param0.AddEditor(id);
			grdep1.AddParametr(param0);

			id = AddEditor((long)PARAM_FLAGS.SIGN_NONE, 9);
			ConfigParametr param1;
			param1 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_DEP3_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "DEP03",-1);
			param1.OnRead += CHexParametr.ReadValue;
			param1.OnWrite += CHexParametr.WriteValue;
			param1.OnGetToRead += CHexParametr.GetToReadParam;
			param1.OnSetReadData += CHexParametr.SetReadValue;
			param1.AddEditor(id);
			grdep1.AddParametr(param1);

			// This editor takes the extra argument "X3", and its parameter is the only one in the
			// group that sets paramIndex3, to 1.
			id = AddEditor((long)PARAM_FLAGS.SIGN_NONE, 20,"X3");
			ConfigParametr param2;
			param2 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_DEP6_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "DEP06",-1);
			param2.paramIndex3 = 1;
			param2.OnRead += CHexParametr.ReadValue;
			param2.OnWrite += CHexParametr.WriteValue;
			param2.OnGetToRead += CHexParametr.GetToReadParam;
			param2.OnSetReadData += CHexParametr.SetReadValue;
			param2.AddEditor(id);
			grdep1.AddParametr(param2);

			// DEP05 is added after DEP06, so the group lists them in that order.
			id = AddEditor((long)PARAM_FLAGS.SIGN_NONE, 12);
			ConfigParametr param3;
			param3 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_DEP5_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "DEP05",-1);
			param3.OnRead += CHexParametr.ReadValue;
			param3.OnWrite += CHexParametr.WriteValue;
			param3.OnGetToRead += CHexParametr.GetToReadParam;
			param3.OnSetReadData += CHexParametr.SetReadValue;
			param3.AddEditor(id);
			grdep1.AddParametr(param3);


			AddGroup(grdep1);

		}

		private unsafe void AddWTIGroup() 
		{
			ConfigGroup wti = new ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_WTI_GR);
			wti.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);
			ConfigParametr zz;
			// One unsigned editor with limit 30 and ConstS.LNG_INDEX as its third argument, used
			// by both WTI01 and WTI02.
			int eid = AddEditor((long)PARAM_FLAGS.SIGN_NONE, 30, ConstS.LNG_INDEX);
			zz = new ConfigParametr(CAPTION_ID.ID_WTI_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "WTI01", -1);
			zz.OnRead += CHexParametr.ReadValue;
			zz.OnWrite += CHexParametr.WriteValue;
			zz.OnGetToRead += CHexParametr.GetToReadParam;
			zz.OnSetReadData += CHexParametr.SetReadValue;
			zz.AddEditor(eid);
			wti.AddParametr(zz);

			ConfigParametr zz0;
			zz0 = new ConfigParametr(CAPTION_ID.ID_WTI1_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "WTI02",-1);
			zz0.OnRead += CHexParametr.ReadValue;
			zz0.OnWrite += CHexParametr.WriteValue;
			zz0.OnGetToRead += CHexParametr.GetToReadParam;
			zz0.OnSetReadData += CHexParametr.SetReadValue;
			zz0.AddEditor(eid);
			wti.AddParametr(zz0);

			AddGroup(wti);



		}

		private unsafe void AddWENGroup()
		{


            ConfigGroup wen = new ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_WEN_GR);
            // This group adds ID_VALUE_MISC_UIM_OUT_USO_ITEM, where the item's other groups add
            // ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM.
            wen.AddValue(ValueS.ID_VALUE_MISC_UIM_OUT_USO_ITEM);

            ConfigParametr param;

            // A string-description editor built from BIT_STRING_ID and WEN_BIT, shared by WEN01
            // and WEN02, both of which use the CWENParametr handlers.
            int eWEN_ID = AddEditor(new PARAMETER_EDITOR_DESCRIPTION_STR(ConstS.BIT_STRING_ID, ConstS.WEN_BIT));


            param = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_WEN_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "WEN01", -1);
            param.OnRead += CWENParametr.ReadValue;
            param.OnWrite += CWENParametr.WriteValue;
            param.OnGetToRead += CWENParametr.GetToReadParam;
            param.OnSetReadData += CWENParametr.SetReadValue;
            param.AddEditor(eWEN_ID);
            wen.AddParametr(param);

            ConfigParametr param0;
            param0 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_WEN1_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "WEN02",-1);
            param0.OnRead += CWENParametr.ReadValue;
            param0.OnWrite += CWENParametr.WriteValue;
            param0.OnGetToRead += CWENParametr.GetToReadParam;
            param0.OnSetReadData += CWENParametr.SetReadValue;
            param0.AddEditor(eWEN_ID);
            wen.AddParametr(param0);

            AddGroup(wen);


		}

		private unsafe void AddWTRGroup()
		{
			ConfigGroup wtr = new ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_WTR_GR);
			wtr.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);
			ConfigParametr param;
            PARAMETER_EDITOR_DESCRIPTION_OR par = new PARAMETER_EDITOR_DESCRIPTION_OR();
            // Adds ID_COMBO_ITEM_WTRT0 + 0 through + WTRS-1 and then ID_COMBO_ITEM_WTRT12, for
            // WTRS + 1 items. AddItem takes a single argument here.
            for (int i = 0; i < ConstS.WTRS ; i++)
            {
                par.AddItem((long)ConstS.ID_COMBO_ITEM_WTRT0 + i);
            }
            par.AddItem((long)ConstS.ID_COMBO_ITEM_WTRT12);
            int eWTRT_ID = AddEditor(par);

            // WTR01 and WTR02 share this list editor and the CWTRParametr handlers.
            param = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_WTR_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "WTR01", -1);
			param.OnRead += CWTRParametr.ReadValue;
			param.OnWrite += CWTRParametr.WriteValue;
			param.OnGetToRead += CWTRParametr.GetToReadParam;
			param.OnSetReadData += CWTRParametr.SetReadValue;
			param.AddEditor(eWTRT_ID);
			wtr.AddParametr(param);

			ConfigParametr param0;
			param0 = new ConfigParametr(CAPTION_ID.ID_PARAMETER_GENERAL_WTR1_CAPTION, (byte)TYPEID_S.TS_HEX, -1, "WTR02", -1);
			param0.OnRead += CWTRParametr.ReadValue;
			param0.OnWrite += CWTRParametr.WriteValue;
			param0.OnGetToRead += CWTRParametr.GetToReadParam;
			param0.OnSetReadData += CWTRParametr.SetReadValue;
			param0.AddEditor(eWTRT_ID);
			wtr.AddParametr(param0);

			AddGroup(wtr);


		}



		private void InitItem()
		{
			// AddGroup is called inside each builder, so the groups appear in the item in exactly
			// this call order.
			AddCDWinGr();
			AddDEPGR();
			AddWTIGroup();
			AddWENGroup();
			AddWTRGroup();
			 
		}
	}
}
