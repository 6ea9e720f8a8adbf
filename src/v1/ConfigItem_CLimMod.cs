/*
 * Builds the energy limit-zone configuration item for one flow direction. The constructor maps
 * Energy_import to CF_LZ_IMPORT and any other value to CF_LZ_EXPORT, stores the direction in
 * groupID, then calls InitBuff. InitBuff registers the shared editors and passes their ids to the
 * group builders. The builders read groupID to pick the active or passive parameter type and the
 * sign of the amount argument. Groups are added in a fixed order: the limit byte, averaging time,
 * control flags, activation dates, the zone switching table and the zone limits.
 */
using System;
using TPO.Config;

namespace v1
{
    unsafe partial class CLimZoneItem_ : ConfigItem
    {
        /// <summary>
        /// The flow direction chosen at construction; every group builder below reads it to choose
        /// the parameter type and sign.
        /// </summary>
        int groupID;
        public CLimZoneItem_(int idItem, int group)
        {
            try
            {
                // Only Energy_import gives the import configuration id; every other value, export
                // included, gets the export id.
                int enegryLimZoneConfigID = group == CEnergyTarif.Energy_import ? (int)CONF_ID.CF_LZ_IMPORT : (int)CONF_ID.CF_LZ_EXPORT;
                Init(idItem, enegryLimZoneConfigID, true);
                // Assigned before InitBuff because the builders read this field; calling InitBuff
                // first would build every group from the field's default value.
                this.groupID = group;
                InitBuff();
            }
            catch
            {
                Dispose(true);
                throw;
            }

        }
        /// <summary>
        /// Редакторы и группы пункта: предел, время усреднения, контроль по зонам, активация набора
        /// (для активного набора - дата активации, для пассивного - способ и дата), зоны неравномерности
        /// </summary>
        void InitBuff()
        {
            // A date editor in day.month.two-digit-year format, shared by both activation-date
            // parameters.
            int EditorTime = AddEditor(new DateTimeEditor("dd.MM.yy"));

            ListEditor activ = new ListEditor();
            // Three entries storing 0, 1 and 2; used only by the export-direction activation
            // group, where it comes before the date editor.
            activ.AddItem(4635, 0);
            activ.AddItem(4636, 1);
            activ.AddItem(4637, 2);
            int activEditor_ID = AddEditor(activ);

            ListEditor check = new ListEditor();
            // Two entries: caption LCTLB_MAIN_PROG stores 0 and the caption just below it stores
            // 1.
            check.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG, 0);
            check.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG - 1, 1);
            int eCheck_ID = AddEditor(check);

            ListEditor taver = new ListEditor();
            // The stored values are the minutes themselves, not list positions; for example, the
            // fourth entry shows caption 9133 and stores 15.
            int[] taverMinutes = { 3, 5, 10, 15, 30, 60 };
            int[] taverCaptions = { 9130, 9131, 9132, 9133, 9134, 9136 };
            for (int i = 0; i < taverMinutes.Length; i++)
                taver.AddItem(taverCaptions[i], taverMinutes[i]);
            int eTAVER_ID = AddEditor(taver);

            ListEditor onOff = new ListEditor();
            // Caption 5508 stores 0 and 5507 stores 1. This one editor serves both as the table's
            // enable field and as each zone's enable field in the zone switching group.
            onOff.AddItem(5508, 0);
            onOff.AddItem(5507, 1);
            int onOff_ID = AddEditor(onOff);

            ListEditor zone = new ListEditor();
            // Three entries captioned by consecutive dLZN form-data ids, storing zone numbers 0..2
            // for the switching-zone field.
            for (int i = 0; i < 3; ++i)
                zone.AddItem((int)FormData.dLZN + i, i);
            int zone_ID = AddEditor(zone);

            // An hours:minutes editor, added twice per zone in the switching table.
            int time_ID = AddEditor(new DateTimeEditor("HH:mm"));
            // Accepts 0 to 99999.999 with three decimals; used as the zone limit field in both the
            // switching table and the zone-limit group.
            int lnz_ID = AddEditor(new NumberEditor(0, 99999.999, "F3"));

            // Creates and registers the limit group itself, so that group comes first among the
            // item's groups.
            InitLimit();
            // Adds the averaging-time group, whose single TAVER parameter is edited through the
            // minutes list.
            AddGroup(CreateGroupTAVER(4305, eTAVER_ID, groupID));
            // Picks caption CFE for import and CFER otherwise. The same check editor id is passed
            // for all three editor arguments, and groupID is passed as the direction flag.
            AddGroup(CreategroupMDENR(groupID == CEnergyTarif.Energy_import ? (int)CAPTION.CFE : (int)CAPTION.CFER, groupID, eCheck_ID, eCheck_ID, eCheck_ID));
            // Import gets the two-date group that uses only the date editor; export gets the
            // variant whose parameters also carry the three-choice list before the date.
            if (groupID == CEnergyTarif.Energy_import)
                AddGroup(CreateGroupActivRead(EditorTime));
            else
                AddGroup(CreateGroupActiv(EditorTime, activEditor_ID));
            // The on/off editor is passed both as the table enable editor and as the per-zone
            // enable editor.
            AddGroup(CreateGroupDZN(onOff_ID, onOff_ID, zone_ID, time_ID, lnz_ID));
            // Zone-limit group: twelve parameters, each with three limit fields.
            AddGroup(CreateGroupLZN(onOff_ID, lnz_ID));
        }
        /// <summary>
        /// Инициализация параметра предел в зоне
        /// </summary>
        void InitLimit()
        {

            // Group ENLZ holds the single PERCP byte parameter, exchanged by the hex handlers and
            // edited through a 0..255 byte editor.
            ConfigGroup cgLimit = new ConfigGroup((int)CAPTION.ENLZ);
            cgLimit.AddValue((int)FormData.HLIMITE);
            AddGroup(cgLimit);
            int EditorBYTE = AddEditor(new ByteEditor(0, 255));
            ConfigParametr cpLimit = new ConfigParametr((int)COMAND.PERCP, TPO.ParamTypes.TBYTE, (int)DataTypeItems.NONE, "PERCP", (int)DataTypeItems.NONE);
            cpLimit.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            cpLimit.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            cpLimit.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            cpLimit.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            cpLimit.AddEditor(EditorBYTE);
            cgLimit.AddParametr(cpLimit);
        }
        /// <summary>
        /// Создает группу параметров контроля мощности
        /// </summary>
        /// <param name="groupCaptionID">Конфигурационный индефикатор группы</param>
        /// <param name="group_activPassiv">Признак активности группы</param>
        /// <param name="eCheck_ID">конфигурационный индефикатор редактора выбора указания сработанного  превышения мощности индивидуально по каждой зоне
        /// или символ "*"</param>
        /// <param name="eModeEnergy_ID">Символьный конфигурационный индефикатор редактора выбора указания активной
        /// или полной энергии;перебор A A+ A-</param>
        /// <param name="eHeapEnergy_ID">конфигурационный индефикатор редактора значения</param>
        /// <returns></returns>
        ConfigGroup CreategroupMDENR(int groupCaptionID, int group_activPassiv, int eCheck_ID, int eModeEnergy_ID, int eHeapEnergy_ID)
        {

            ConfigGroup confGroup = new ConfigGroup(groupCaptionID);
            confGroup.AddValue((int)FormData.TMDENR);
            confGroup.isOneBefore = true;


            // Import yields the active type and amount 1; any other value yields the passive type
            // and amount 0, whereas the other builders in this class pass -1 for export.
            byte Activ = (group_activPassiv == CEnergyTarif.Energy_import) ? TPO.ParamTypes.TACTIVE : TPO.ParamTypes.TPASSIVE;
            int amount = (group_activPassiv == CEnergyTarif.Energy_import) ? 1 : 0;


            // The test comes after the body, so exactly two parameters are built, with ids tMDENR
            // and tMDENR+1, both edited by eCheck_ID.
            int itemID = 0;
            do
            {
                ConfigParametr confParam = new ConfigParametr(itemID + (int)COMAND.tMDENR, Activ, 0, "", amount, 0, 0, true);
                // Uses the CMDENR_DZN_Parametr handler set, including a before-execute hook,
                // rather than the CMDENR_Parametr set used for the averaging-time write.
                confParam.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CMDENR_DZN_Parametr.BeforWriteValue);
                confParam.OnRead += new ConfigParametr.ExecuteValueHandler(CMDENR_DZN_Parametr.ReadValue);
                confParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CMDENR_DZN_Parametr.WriteValue);
                confParam.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CMDENR_DZN_Parametr.GetToReadParam);
                confParam.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CMDENR_DZN_Parametr.SetReadValue);
                confParam.AddEditor(eCheck_ID);
                confGroup.AddParametr(confParam);
                itemID++;
            }
            while (itemID < 2);
            return confGroup;
        }
        /// <summary>
        /// создает группу чтения данных в активном режиме
        /// </summary>
        /// <param name="EditorTime">Символьный идентификатор редактора</param>
        /// <returns></returns>
        ConfigGroup CreateGroupActivRead(int EditorTime)
        {

            ConfigGroup confGroup = new ConfigGroup((int)CAPTION.CR_ACT);
            confGroup.AddValue((int)FormData.TDVR);

            // The amount is 1 for import and -1 for export. InitBuff adds this group only for
            // import, so as called here it gets the active type and amount 1.
            byte Activ = (groupID == CEnergyTarif.Energy_import) ? TPO.ParamTypes.TACTIVE : TPO.ParamTypes.TPASSIVE;
            int amount = (groupID == CEnergyTarif.Energy_import) ? 1 : -1;
            // DATCF uses the ReadValueConf and WriteValueCnfg handlers of CDataActivParameter,
            // while DATZN below uses the CDataActiv handlers. Both are BCD-typed and share the
            // date editor.
            ConfigParametr confParam2 = new ConfigParametr(4640, Activ, (int)DataTypeItems.BCD, "DATCF", amount);
            confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValueConf);
            confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValueCnfg);
            confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
            confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);
            confParam2.AddEditor(EditorTime);
            confGroup.AddParametr(confParam2);

            ConfigParametr confParam = new ConfigParametr(4638, Activ, (int)DataTypeItems.BCD, "DATZN", amount);
            confParam.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActiv.ReadValue);
            confParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActiv.WriteValue);
            confParam.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActiv.GetToReadParam);
            confParam.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActiv.SetReadValue);
            confParam.AddEditor(EditorTime);
            confGroup.AddParametr(confParam);

            return confGroup;
        }
        /// <summary>
        /// создает группу данных по активной энергии
        /// </summary>
        /// <param name="EditorTime">Символьный идентификатор редактора</param>
        /// <returns></returns>
        ConfigGroup CreateGroupActiv(int EditorTime, int activEditor_ID)
        {

            ConfigGroup confGroup = new ConfigGroup((int)CAPTION.CR_AVR);
            // Besides the date form value, this group also shows CR_ASUM as a value column, added
            // first.
            confGroup.AddValue((int)CAPTION.CR_ASUM);
            confGroup.AddValue((int)FormData.TDVR);

            byte Activ = (groupID == CEnergyTarif.Energy_import) ? TPO.ParamTypes.TACTIVE : TPO.ParamTypes.TPASSIVE;
            int amount = (groupID == CEnergyTarif.Energy_import) ? 1 : -1;
            // Each parameter here gets two editors in order, the three-choice list and then the
            // date, so it is edited as a selection followed by a date.
            ConfigParametr confParam2 = new ConfigParametr(4641, Activ, (int)DataTypeItems.BCD, "DATCF", amount);
            confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValueConf);
            confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValueCnfg);
            confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
            confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);
            confParam2.AddEditor(activEditor_ID);
            confParam2.AddEditor(EditorTime);
            confGroup.AddParametr(confParam2);

            ConfigParametr confParam = new ConfigParametr(4639, Activ, (int)DataTypeItems.BCD, "DATZN", amount);
            confParam.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActiv.ReadValue);
            confParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActiv.WriteValue);
            confParam.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActiv.GetToReadParam);
            confParam.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActiv.SetReadValue);
            confParam.AddEditor(activEditor_ID);
            confParam.AddEditor(EditorTime);
            confGroup.AddParametr(confParam);

            return confGroup;
        }
        /// <summary>
        /// создает группу данных по ативной энергии DATCF
        /// </summary>
        /// <param name="EditorTime">Символьный идентификатор редактора</param>
        /// <returns></returns>
        ConfigGroup CreateGroupActiv_DATCF(int EditorTime, int activEditor_ID)
        {
            // A one-parameter variant of the export activation group: caption 4641, with DATCF
            // under id 4633 and the same two editors in the same order.
            ConfigGroup confGroup = new ConfigGroup(4641);
            confGroup.AddValue((int)CAPTION.CR_ASUM);
            confGroup.AddValue((int)FormData.TDVR);

            byte Activ = (groupID == CEnergyTarif.Energy_import) ? TPO.ParamTypes.TACTIVE : TPO.ParamTypes.TPASSIVE;
            int amount = (groupID == CEnergyTarif.Energy_import) ? 1 : -1;
            ConfigParametr confParam2 = new ConfigParametr(4633, Activ, (int)DataTypeItems.BCD, "DATCF", amount);
            confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValueConf);
            confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValueCnfg);
            confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
            confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);
            confParam2.AddEditor(activEditor_ID);
            confParam2.AddEditor(EditorTime);
            confGroup.AddParametr(confParam2);

            return confGroup;
        }
        /// <summary>
        /// создает группу данных зоны неравномерности
        /// </summary>
        ConfigGroup CreateGroupLZN(int dznEnabledEditor_ID, int LnzEditor_ID)
        {


            ConfigGroup confGroup = new ConfigGroup((int)CAPTION.CR_DZN);

            // Three value columns, one per zone, taken from consecutive dLZN ids.
            for (int i = 0; i < 3; ++i)
                confGroup.AddValue((int)FormData.dLZN + i);


            byte Activ = (groupID == CEnergyTarif.Energy_import) ? TPO.ParamTypes.TACTIVE : TPO.ParamTypes.TPASSIVE;
            int amount = (groupID == CEnergyTarif.Energy_import) ? 1 : -1;
            // count runs 0..11 and itemIndex 1..12, so twelve parameters named LZN01 to LZN12 are
            // created. They all share command id tDZN and differ only by name.
            int count = 0;

            do
            {
                int itemIndex = count + 1;
                ConfigParametr confParam2 = new ConfigParametr((int)COMAND.tDZN, Activ, (int)DataTypeItems.NONE, String.Format("LZN{0:D2}", itemIndex), amount);
                confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(LNZ_Parametr1.ReadValue);
                confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(LNZ_Parametr1.WriteValue);
                confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(LNZ_Parametr1.GetToReadParam);
                confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(LNZ_Parametr1.SetReadValue);
                // Adds the limit editor once per zone; the pre-decrement from 3 runs the body
                // three times.
                uint i = 3;
                do
                {
                    confParam2.AddEditor(LnzEditor_ID);
                }
                while (--i > 0);



                confGroup.AddParametr(confParam2);
                // Same effect as count++; the loop stops after itemIndex reaches 12.
                count = itemIndex;
            }
            while (count < 12);

            return confGroup;
        }
        /// <summary>
        /// создает группу ТАРИФОВ
        /// </summary>
        /// <returns></returns>
        ConfigGroup CreateGroupTAVER(int captionID, int eTAVER_ID, int group)
        {
            ConfigGroup confGroup = new ConfigGroup(captionID);
            confGroup.AddValue((int)FormData.TMDENR);
            confGroup.isOneBefore = true;
            byte Activ;
            // The sign tests for export while the type tests for import: export gives -1 and the
            // passive type, import gives 1 and the active type.
            int amount = group == CEnergyTarif.Energy_export ? -1 : 1;
            Activ = group == CEnergyTarif.Energy_import ? TPO.ParamTypes.TACTIVE : TPO.ParamTypes.TPASSIVE;


            ConfigParametr confParam2 = new ConfigParametr((int)COMAND.TTAVER, Activ, (int)DataTypeItems.NONE, "TAVER", amount);
            confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            // Reading uses the hex handlers, but writing goes through
            // CMDENR_Parametr.WriteValueWithApply, and a before-execute hook from the same class
            // is attached below.
            confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.WriteValueWithApply);
            confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            confParam2.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.BeforWriteValue);
            confParam2.isTag = true;
            confParam2.AddEditor(eTAVER_ID);
            confGroup.AddParametr(confParam2);
            return confGroup;

        }
        /// <summary>
        /// создает группу параметров вкл. выкл. зоны перек. зоны неравномерности
        /// </summary>
        ConfigGroup CreateGroupDZN(int dznEnabledEditor_ID, int zoneEnabledEditor_ID, int zonaPereclEditor_ID, int timePereclEditor_ID, int LnzEditor_ID)
        {


            ConfigGroup confGroup = new ConfigGroup((int)CAPTION.CR_CN);
            // Fourteen value columns in table order: five for the general row, then three per
            // zone, each followed by that zone's dLZN column. Each parameter below gets exactly
            // fourteen editors in the matching order, so the two lists must change together.
            confGroup.AddValue((int)TARIF_CAPTION.T0PO);
            confGroup.AddValue((int)TARIF_CAPTION.T0P);
            confGroup.AddValue((int)TARIF_CAPTION.T0DP);
            confGroup.AddValue((int)TARIF_CAPTION.T0NP);
            confGroup.AddValue((int)TARIF_CAPTION.T0DNP);
            confGroup.AddValue((int)FormData.dLZN);
            confGroup.AddValue((int)TARIF_CAPTION.TDPO);
            confGroup.AddValue((int)TARIF_CAPTION.TDP);
            confGroup.AddValue((int)TARIF_CAPTION.TDNP);
            confGroup.AddValue((int)FormData.dLZN + 1);
            confGroup.AddValue((int)TARIF_CAPTION.TNPO);
            confGroup.AddValue((int)TARIF_CAPTION.TNP);
            confGroup.AddValue((int)TARIF_CAPTION.TNNP);
            confGroup.AddValue((int)FormData.dLZN + 2);

            byte Activ = (groupID == CEnergyTarif.Energy_import) ? TPO.ParamTypes.TACTIVE : TPO.ParamTypes.TPASSIVE;
            int amount = (groupID == CEnergyTarif.Energy_import) ? 1 : -1;
            // Ids run consecutively from tDZN0 for twelve parameters.
            int count = (int)COMAND.tDZN0;

            uint i = 12;
            do
            {
                // Each name is the parameter's two-digit position; for example, id tDZN0+4 is
                // named 05.
                String nameItem = String.Format("{0:D2}", count - (int)COMAND.tDZN0 + 1);
                ConfigParametr confParam2 = new ConfigParametr(count, Activ, (int)DataTypeItems.NONE, nameItem, amount);

                confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(DZN_Parametr.ReadValue);
                confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(DZN_Parametr.WriteValue);
                confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(DZN_Parametr.GetToReadParam);
                confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(DZN_Parametr.SetReadValue);
                confParam2.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(DZN_Parametr.BeforWriteValue);

                // The first two editors are the table enable field and the switching zone chosen
                // from the zone list.
                confParam2.AddEditor(dznEnabledEditor_ID);
                confParam2.AddEditor(zonaPereclEditor_ID);

                // Zone block: an enable field, two time fields, then the zone limit. The same
                // four-editor block repeats for each of the three zones.
                confParam2.AddEditor(zoneEnabledEditor_ID);
                confParam2.AddEditor(timePereclEditor_ID);
                confParam2.AddEditor(timePereclEditor_ID);
                confParam2.AddEditor(LnzEditor_ID);

                confParam2.AddEditor(zoneEnabledEditor_ID);
                confParam2.AddEditor(timePereclEditor_ID);
                confParam2.AddEditor(timePereclEditor_ID);
                confParam2.AddEditor(LnzEditor_ID);

                confParam2.AddEditor(zoneEnabledEditor_ID);
                confParam2.AddEditor(timePereclEditor_ID);
                confParam2.AddEditor(timePereclEditor_ID);
                confParam2.AddEditor(LnzEditor_ID);

                confGroup.AddParametr(confParam2);
                count++;
            } while (--i > 0);





            return confGroup;
        }
    }
}
