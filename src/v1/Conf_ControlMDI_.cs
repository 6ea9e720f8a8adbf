using TPO.Config;
namespace v1
{
    /// <summary>
    /// Config item CF_MDENR. It holds two groups, active and passive, and each group has seven
    /// parameters tMDENR..tMDENR+6.
    /// </summary>
    unsafe class CControlGenItem : ConfigItem
    {

        public CControlGenItem(int idItem)
        {
            try
            {

                Init(idItem, (int)CONF_ID.CF_MDENR, true);

                /// список элементов перечисления сработанного контроля
                ListEditor listEditCnt = new ListEditor();
                listEditCnt.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG, 0);//ручн
                // The captions are derived from LCTLB_MAIN_PROG. Value 0 (manual) uses the base
                // caption and value 1 (auto) uses the caption just below it.
                listEditCnt.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG - 1, 1);//авто
                int checkID = AddEditor(listEditCnt);

                /// список элементов перечисления для выборатипа энергии
                ListEditor listEnerg = new ListEditor();

                listEnerg.AddItem((int)TARIF_CAPTION.LCTLB_ENERG, 0);//A
                // The A+ caption must directly follow LCTLB_ENERG.
                listEnerg.AddItem((int)TARIF_CAPTION.LCTLB_ENERG + 1, 1);//A+
                int A_ApAm = AddEditor(listEnerg);
                /// список элементо перечисления выбора глибины мощности
                ListEditor ListHeap = new ListEditor();
                // This adds eleven entries whose value equals the offset: HCL0 has value 0 and
                // HCL0+10 has value 10. The captions must be consecutive.
                for (int i = 0; i < 11; ++i)
                    ListHeap.AddItem((int)TARIF_CAPTION.HCL0 + i, i);
                int HCL0_10 = AddEditor(ListHeap);

                /// доюавляем группу для актив ен
                AddGroup(CreategroupMDENR((int)CAPTION.CFE, 1, checkID, A_ApAm, HCL0_10));

                /// доюавляем группу для пассив ен
                AddGroup(CreategroupMDENR((int)CAPTION.CFER, 0, checkID, A_ApAm, HCL0_10));
            }
            catch
            {
                // Release what Init has allocated, then rethrow so the caller sees the original
                // exception.
                Dispose(true);
                throw;
            }
        }
        /// <summary>
        /// Создает группу параметров про контроль( вкл отвл в активном или пассивном режиме)  
        /// </summary>
        /// <param name="groupCaptionID">Конфигурационный индефикатор группы</param>
        /// <param name="group_activPassiv">Признак активности группы</param>
        /// <param name="eCheck_ID">конфигурационный индефикатор редактора выбора указания сработанного
        /// контроля ручной или выключить или автоматический</param>
        /// <param name="eModeEnergy_ID">Символьный конфигурационный индефикатор редактора выбора указания активной
        /// или полной энергии;перебор A A+ A-</param>
        /// <param name="eHeapEnergy_ID">конфигурационный индефикатор редактора значения</param>
        /// <returns></returns>
        ConfigGroup CreategroupMDENR(int groupCaptionID, int group_activPassiv, int eCheck_ID, int eModeEnergy_ID, int eHeapEnergy_ID)
        {

            // Parameter itemID 5 takes the energy type editor and itemID 6 takes the depth editor.
            // Items 0..4 take the control editor.
            ConfigGroup confGroup = new ConfigGroup(groupCaptionID);
            confGroup.AddValue((int)FormData.TMDENR);
            confGroup.isOneBefore = true;

            byte Activ;
            int amount;
            // Only 0 selects passive with amount 0. Any other value gives active with amount 1.
            if (group_activPassiv == 0)
            {
                Activ = TPO.ParamTypes.TPASSIVE;
                amount = 0;
            }
            else
            {
                Activ = TPO.ParamTypes.TACTIVE;
                amount = 1;
            }



            int itemID = 0;
            do
            {
                // The parameter IDs run from tMDENR+0 to tMDENR+6, so these seven command IDs must
                // be contiguous.
                ConfigParametr confParam2 = new ConfigParametr(itemID + (int)COMAND.tMDENR, Activ, 0, "", amount, 0, 0, true);
                confParam2.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.BeforWriteValue);
                confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.ReadValue);
                confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.WriteValue);
                confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CMDENR_Parametr.GetToReadParam);
                confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.SetReadValueInOneItem);
                switch (itemID)
                {
                    case 5: confParam2.AddEditor(eModeEnergy_ID); break;
                    case 6: confParam2.AddEditor(eHeapEnergy_ID); break;
                    default: confParam2.AddEditor(eCheck_ID); break;
                }
                confGroup.AddParametr(confParam2);
                itemID++;
            }
            while (itemID < 7);
            return confGroup;
        }

        void InitBuff()
        {
        }
    }
}
