/*
 * Builds two items of window parameters, CWINItemSpds and CWINItem, which differ in dialog caption
 * and in window count: WINZZ_COUNT + 1 versus WINZZ_COUNT_MODIFIED. Each InitItem passes its count
 * and its own AddWIN to CWINTools.InitItem. That method registers four shared editors, fills four
 * stack arrays with each window's caption, number, default and first editor, and then calls
 * AddWIN. AddWIN creates one hex WINnn parameter per array slot except 12 and 23, wires it to
 * WINzz_Parametr, and adds the single group.
 */
using TPO.Config;
using System.Security.Cryptography;
using TPO.MultiLanguage;
using TPO.COMMON;


namespace v1
{
	partial class CWINItemSpds : ConfigItem
	{

		public CWINItemSpds(int idItem)
		{
			// Same construction guard as the other items: a failure in Init or InitItem disposes
			// the item before the exception leaves.
			bool _success = false;
			try
			{
				Init(idItem, CAPTION_ID.ID_SETTINGS_WIN_SPDS_DLG, true);
				InitItem();
				_success = true;
			}
			finally
			{
				if (!_success) Dispose();
			}
		}

		private unsafe void InitItem()
		{
			// This count sizes the stack arrays and must equal the loop bound in AddWIN below.
			// Otherwise AddWIN reads beyond the arrays.
			CWINTools.InitItem(this, (int)ConstS.WINZZ_COUNT + 1, AddWIN);
		}

		private unsafe void AddWIN(int* wins_ids, int* wins_id, int* wins_defaults, int eWinNumGr_ID, int epriznak_ID, int eShowDef_ID, int eShowNDef_ID, int* wins_bat_defs)
		{
			ConfigParametr param;
			ConfigGroup win99 = new ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_WIN_GR);
			win99.AddValue(ValueS.ID_VALUE_MISC_STD_REQUEST_UNI_ITEM);
			win99.AddValue(ValueS.ID_VALUE_MISC_STD_COMFIRM_ITEM);
			win99.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);
			win99.AddValue(ValueS.ID_VALUE_MISC_ASCII_ANSWER_KITION_DEFAULT);
			win99.AddValue(ValueS.ID_VALUE_MISC_DIR_KASKAD_DEFAULT_GR);

			int i = 0;
			// The do-while runs its body once before testing, so the count must be at least 1, and
			// index 0 is always built.
			do
			{
				// No parameter is built for indexes 12 and 23, so WIN13 and WIN24 are left out of
				// the group even though their array slots are filled.
				if (i == 12 || i == 23)
				{
					i++;
					continue;
				}
				// Example: i = 4 gives caption ID_PARAMETER_GENERAL_WIN_GR + 5 and name "WIN05"
				// from wins_id[4] = 5.
				param = new ConfigParametr(wins_ids[i], (byte)TYPEID_S.TS_HEX, -1, string.Format("WIN{0:D2}", wins_id[i]), -1);
				// FillWins sets this default to 1 for every window.
				param.paramIndex3 = wins_defaults[i];

				param.OnRead += WINzz_Parametr.ReadValue;
				param.OnBeforeExecute += WINzz_Parametr.BeforeWriteValue;
				param.OnWrite += WINzz_Parametr.WriteValue;
				param.OnGetToRead += WINzz_Parametr.GetToReadParam;
				param.OnSetReadData += WINzz_Parametr.SetReadValue;

				// Each parameter gets five editors in a fixed order. For window 0 the first three
				// are all eShowDef_ID. For other windows the first is eShowNDef_ID and the next
				// two are epriznak_ID. The last two are always epriznak_ID and eWinNumGr_ID.
				param.AddEditor(wins_bat_defs[i]);
				param.AddEditor(i != 0 ? epriznak_ID : eShowDef_ID);
				param.AddEditor(i != 0 ? epriznak_ID : eShowDef_ID);
				param.AddEditor(epriznak_ID);
				param.AddEditor(eWinNumGr_ID);

				win99.AddParametr(param);
				i++;
			}
			while (i < ConstS.WINZZ_COUNT+1);

			AddGroup(win99);
		}
    }

    partial class CWINItem : ConfigItem
    {

        public CWINItem(int idItem)
        {
            bool _success = false;
            try
            {
                Init(idItem, CAPTION_ID.ID_SETTINGS_WIN_GR, true);
                InitItem();
                _success = true;
            }
            finally
            {
                if (!_success) Dispose();
            }
        }

        private unsafe void InitItem()
        {
            // Same flow as CWINItemSpds, but with WINZZ_COUNT_MODIFIED, which also bounds the loop
            // in this AddWIN.
            CWINTools.InitItem(this, (int)ConstS.WINZZ_COUNT_MODIFIED, AddWIN);
        }

        private unsafe void AddWIN(int* wins_ids, int* wins_id, int* wins_defaults, int eWinNumGr_ID, int epriznak_ID, int eShowDef_ID, int eShowNDef_ID, int* wins_bat_defs)
        {
            ConfigParametr param;
            ConfigGroup win99 = new ConfigGroup(CAPTION_ID.ID_PARAMETER_GENERAL_WIN_GR);
            win99.AddValue(ValueS.ID_VALUE_MISC_STD_REQUEST_UNI_ITEM);
            win99.AddValue(ValueS.ID_VALUE_MISC_STD_COMFIRM_ITEM);
            win99.AddValue(ValueS.ID_VALUE_MISC_KITION_DEFAULT_GROSS_EXP_ITEM);
            win99.AddValue(ValueS.ID_VALUE_MISC_ASCII_ANSWER_KITION_DEFAULT);
            win99.AddValue(ValueS.ID_VALUE_MISC_DIR_KASKAD_DEFAULT_GR);

            int i = 0;
            do
            {
                // This item skips the same indexes as the Spds item.
                if (i == 12 || i == 23)
                {
                    i++;
                    continue;
                }
                param = new ConfigParametr(wins_ids[i], (byte)TYPEID_S.TS_HEX, -1, string.Format("WIN{0:D2}", wins_id[i]), -1);
                param.paramIndex3 = wins_defaults[i];

                param.OnRead += WINzz_Parametr.ReadValue;
                param.OnBeforeExecute += WINzz_Parametr.BeforeWriteValue;
                param.OnWrite += WINzz_Parametr.WriteValue;
                param.OnGetToRead += WINzz_Parametr.GetToReadParam;
                param.OnSetReadData += WINzz_Parametr.SetReadValue;

                param.AddEditor(wins_bat_defs[i]);
                param.AddEditor(i != 0 ? epriznak_ID : eShowDef_ID);
                param.AddEditor(i != 0 ? epriznak_ID : eShowDef_ID);
                param.AddEditor(epriznak_ID);
                param.AddEditor(eWinNumGr_ID);

                win99.AddParametr(param);
                i++;
            }
            while (i < ConstS.WINZZ_COUNT_MODIFIED);

            AddGroup(win99);
        }
    }
    // Окна ЖКИ (WINzz) обоих пунктов: окно i - параметр WIN{i+1:D2}, заголовок ID_PARAMETER_GENERAL_WIN_GR+1+i,
    // по умолчанию показывается; первое окно показывается всегда
    static class CWINTools
    {
        /// <summary>
        /// The pointers refer to InitItem's stackalloc arrays, so an AddWIN may use them only
        /// during the call and must not keep them.
        /// </summary>
        public unsafe delegate void AddWINHandler(int* wins_ids, int* wins_id, int* wins_defaults, int eWinNumGr_ID, int epriznak_ID, int eShowDef_ID, int eShowNDef_ID, int* wins_bat_defs);

        // редакторы и count окон пункта, группа окон - addWIN пункта
        public static unsafe void InitItem(ConfigItem item, int count, AddWINHandler addWIN)
        {
            // Each array holds count entries, and entry i belongs to window i.
            int* wins_ids = stackalloc int[count];
            int* wins_id = stackalloc int[count];
            int* wins_defaults = stackalloc int[count];
            int* wins_bat_defs = stackalloc int[count];
            int eWinNumGr_ID, epriznak_ID, eShowDef_ID, eShowNDef_ID;
            // The editors must be registered before FillWins, because FillWins copies eShowDef_ID
            // and eShowNDef_ID into wins_bat_defs.
            AddEditors(item, &eWinNumGr_ID, &epriznak_ID, &eShowDef_ID, &eShowNDef_ID);
            FillWins(count, wins_ids, wins_id, wins_defaults, wins_bat_defs, eShowDef_ID, eShowNDef_ID);
            addWIN(wins_ids, wins_id, wins_defaults, eWinNumGr_ID, epriznak_ID, eShowDef_ID, eShowNDef_ID, wins_bat_defs);
        }

        /// <summary>
        /// Registers four editors on item and returns their IDs through the pointers. The first is
        /// an unsigned number editor with limit 99.
        /// </summary>
        public static unsafe void AddEditors(ConfigItem item, int* eWinNumGr_ID, int* epriznak_ID, int* eShowDef_ID, int* eShowNDef_ID)
        {
            *eWinNumGr_ID = item.AddEditor(new PARAMETER_EDITOR_DESCRIPTION_NUM((long)PARAM_FLAGS.SIGN_NONE, 99));

            PARAMETER_EDITOR_DESCRIPTION_OR priznak = new PARAMETER_EDITOR_DESCRIPTION_OR();
            // priznak and showNDef both offer values 0 and 1 with captions 5508 and 5507, while
            // showDef offers only value 1.
            priznak.AddItem(5508, 0);
            priznak.AddItem(5507, 1);
            *epriznak_ID = item.AddEditor(priznak);

            PARAMETER_EDITOR_DESCRIPTION_OR showDef = new PARAMETER_EDITOR_DESCRIPTION_OR();
            showDef.AddItem(5507, 1);
            *eShowDef_ID = item.AddEditor(showDef);

            PARAMETER_EDITOR_DESCRIPTION_OR showNDef = new PARAMETER_EDITOR_DESCRIPTION_OR();
            showNDef.AddItem(5508, 0);
            showNDef.AddItem(5507, 1);
            *eShowNDef_ID = item.AddEditor(showNDef);
        }

        public static unsafe void FillWins(int count, int* wins_ids, int* wins_id, int* wins_defaults, int* wins_bat_defs, int eShowDef_ID, int eShowNDef_ID)
        {
            for (int i = 0; i < count; i++)
            {
                // Example: i = 0 gives caption ID_PARAMETER_GENERAL_WIN_GR + 1, number 1 and
                // eShowDef_ID. i = 1 gives + 2, number 2 and eShowNDef_ID.
                wins_ids[i] = CAPTION_ID.ID_PARAMETER_GENERAL_WIN_GR + 1 + i;
                wins_id[i] = i + 1;
                wins_defaults[i] = 1;
                wins_bat_defs[i] = (i == 0) ? eShowDef_ID : eShowNDef_ID;
            }
        }
    }
}
