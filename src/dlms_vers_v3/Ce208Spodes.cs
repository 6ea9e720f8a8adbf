/*
 * Describes the SPODES variant to the host by filling every section of the TPO meter. It adds
 * nineteen information objects read by OBIS code, five state items, twelve configuration items in
 * and around a tariff tree, a load relay command and a counter reset command, and eleven data
 * items across four data trees. It also sets the SPODES time handler and adds sixteen journals.
 * Several configuration classes come from dlms_vers_v1, and their boolean flag is set to true
 * here.
 */
using System;

namespace dlms_vers_v3
{
    class Ce208Spodes : TPO.IMeter
    {
        TPO.TPO_Meter _meter = new TPO.TPO_Meter();

        public virtual TPO.TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        public virtual void CreateInfoSection()
        {
            // Each object gets its OBIS code, a third argument, and a display type. The third
            // argument is 3 for the five 1.0.0.6.x objects and 1 for the rest.
            Meter.Info.AddInfoItem(new InfoSpodes(9000, "0,0,96,1,0,255", 1, InfoDateType.Serial));
            Meter.Info.AddInfoItem(new InfoSpodes(9001, "0.0.96.1.1.255", 1, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9002, "0.0.96.1.2.255", 1, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9003, "0.0.96.1.3.255", 1, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9004, "0.0.96.1.4.255", 1, InfoDateType.Date));
            Meter.Info.AddInfoItem(new InfoSpodes(9016, "0.0.96.1.5.255", 1, InfoDateType.Date));
            Meter.Info.AddInfoItem(new InfoSpodes(4001, "0.0.96.1.6.255", 1, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9005, "0.0.96.1.7.255", 1, InfoDateType.DateTime));
            Meter.Info.AddInfoItem(new InfoSpodes(9006, "1.0.0.4.2.255", 1, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9007, "1.0.0.4.3.255", 1, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9008, "0.0.96.1.10.255", 1, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9009, "1.0.0.6.0.255", 3, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9010, "1.0.0.6.1.255", 3, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9011, "1.0.0.6.2.255", 3, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9012, "1.0.0.6.3.255", 3, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9013, "1.0.0.6.4.255", 3, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9014, "1.0.0.3.3.255", 1, InfoDateType.Text));
            Meter.Info.AddInfoItem(new InfoSpodes(9015, "1.0.0.3.4.255", 1, InfoDateType.Text));
            // Reads the same serial OBIS as 9000, but displays it as SerialNumber rather than
            // Serial.
            Meter.Info.AddInfoItem(new InfoSpodes(2502, "0,0,96,1,0,255", 1, InfoDateType.SerialNumber));
        }

        public virtual void CreateStateSection()
        {
            // State items are added at the top level in this order: general, relay, dates, cover
            // and quality, with IDs 0, 75, 1, 2 and 3.
            TPO.State.StateItem generalItem = StateGeneral.GetItem(0);
            Meter.AddItem(generalItem, -1);
            Meter.AddItem(StateItemSpodesRele.GetItem(75), -1);
            TPO.State.StateItem datesItem = ConfigDatesStateItem.GetItem(1);
            Meter.AddItem(datesItem, -1);
            TPO.State.StateItem coverItem = StateOpenCover.GetItem(2);
            Meter.AddItem(coverItem, -1);
            TPO.State.StateItem pkeItem = StatePke.GetItem(3);
            Meter.AddItem(pkeItem, -1);
        }

        public virtual void CreateConfigSection()
        {
            // The profile and time items come first at the top level, before the tariff tree.
            Meter.AddItem(new CPrfItem(43), -1);
            Meter.AddItem(new CTimeItem(0), -1);

            // The tariff tree matches dlms_vers_v1.Ce208Dlmsv1, except that it uses CGrfItem
            // instead of CGrfItemDlmsV1 and passes true to the activation and season items.
            // CExdaysItemSPODES hangs directly under the tariff tree, beside the two subtrees.
            int tarifTree = Meter.AddTreeItem(885, true, -1, TPO.SectionType.CONFIG);
            Meter.AddItem(new dlms_vers_v1.CActivateTarifItem(94, true), tarifTree);

            int activeTree = Meter.AddTreeItem(887, true, tarifTree, TPO.SectionType.CONFIG);
            int passiveTree = Meter.AddTreeItem(888, true, tarifTree, TPO.SectionType.CONFIG);
            Meter.AddItem(new dlms_vers_v1.CGrfItem(95, 0), activeTree);
            Meter.AddItem(new dlms_vers_v1.CSesonsItem(96, 0, true), activeTree);
            Meter.AddItem(new dlms_vers_v1.CGrfItem(98, 1), passiveTree);
            Meter.AddItem(new dlms_vers_v1.CSesonsItem(99, 1, true), passiveTree);
            Meter.AddItem(new CExdaysItemSPODES(97), tarifTree);

            // These four items sit at the top level, outside the tariff tree.
            Meter.AddItem(new CLimUItem(44), -1);
            Meter.AddItem(new CReleItem(42), -1);
            Meter.AddItem(new CPkeItem(30), -1);
            Meter.AddItem(new CCommItem(50, 8180), -1);
        }

        public virtual void CreateCommandSection()
        {
            TPO.Command.CommandItem releCommand = new TPO.Command.CommandItem(9, 3104, true);
            TPO.Config.ChoiceEditor releEditor = new TPO.Config.ChoiceEditor();
            // Maps caption 8106 to value 0 and 8105 to value 1.
            releEditor.AddItem(8106, 0);
            releEditor.AddItem(8105, 1);
            RelayLoadCommandValue releValue = new RelayLoadCommandValue(3134, releCommand.AddEditor(releEditor));
            releCommand.AddValue(releValue);
            Meter.AddItem(releCommand, -1);

            TPO.Command.CommandItem resetCommand = new TPO.Command.CommandItem(90, 20041, true);
            // The reset command uses a flag list rather than a choice. It has two flags, 20043 and
            // 20039, each with value 1, so the editor reports a count of 2.
            TPO.Config.FlagListEditor resetEditor = new TPO.Config.FlagListEditor();
            resetEditor.AddItem(20043, 1);
            resetEditor.AddItem(20039, 1);
            CntResetCommandValue resetValue = new CntResetCommandValue(20042, resetCommand.AddEditor(resetEditor));
            resetCommand.AddValue(resetValue);
            Meter.AddItem(resetCommand, -1);
        }

        public virtual void CreateDataSection()
        {
            SpodesDataQual dataQual = new SpodesDataQual();
            ReadDataCurrent dataCurrent = new ReadDataCurrent();
            SpodesDataArchiv dataArchiv = new SpodesDataArchiv();

            // Four data trees. The items below name them by the literal indices 0 to 3, in the
            // order they are created here.
            Meter.AddTreeItem(1310, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1311, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1312, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1313, true, -1, TPO.SectionType.DATA);

            // Items 5, 12, 13, 10, 11 and 16 go under tree 0, item 25 under tree 1, quality item
            // 20 under tree 2, and items 26 to 28 under tree 3.
            Meter.AddItem(dataCurrent.CreateItem(5, 8709), 0);
            Meter.AddItem(dataQual.CreateItem208(20), 2);
            Meter.AddItem(dataArchiv.CreateItemMonth(12, 8719), 0);
            Meter.AddItem(dataArchiv.CreateItemMonthByTarifs(13, 8720), 0);
            Meter.AddItem(dataArchiv.CreateItemDay(10, 8721), 0);
            Meter.AddItem(dataArchiv.CreateItemDayByTarifs(11, 8722), 0);
            Meter.AddItem(dataArchiv.CreateItemPrf(25, 7910), 1);
            Meter.AddItem(dataArchiv.CreateItemPrfLast(26, 10680), 3);
            Meter.AddItem(dataArchiv.CreateItemMidPowep(27, 10683), 3);
            Meter.AddItem(dataArchiv.CreateItemMaxPowep(28, 10684), 3);
            Meter.AddItem(dataArchiv.CreateItemMax(16, 1306), 0);
        }

        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            Meter.Time = new TimeSPODES();
        }

        public virtual void CreateJournalSection()
        {
            // The sixteen journals get indices 0 to 15 in call order. That order does not follow
            // the numbers in the factory names: CreateSpodesJournal6 is index 0 and
            // CreateSpodesJournal5 is index 9.
            TPO.Journal.JJournal journal;

            journal = Module1.CreateSpodesJournal6(0);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal1(1);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal2(2);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal3(3);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal4(4);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal7(5);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal8(6);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal9(7);
            Meter.AddItem(journal, -1);
            // Index 8 comes from JournalQual, and indices 11 to 15 come from
            // JournalsQualityNewGost.
            journal = JournalQual.CreateJournal(8);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal5(9);
            Meter.AddItem(journal, -1);
            journal = Module1.CreateSpodesJournal10(10);
            Meter.AddItem(journal, -1);
            journal = JournalsQualityNewGost.CreateJournalDiffU_208(11);
            Meter.AddItem(journal, -1);
            journal = JournalsQualityNewGost.CreateJournalUpU(12);
            Meter.AddItem(journal, -1);
            journal = JournalsQualityNewGost.CreateJournalBreakU(13);
            Meter.AddItem(journal, -1);
            journal = JournalsQualityNewGost.CreateJournalBreakCounts(14);
            Meter.AddItem(journal, -1);
            journal = JournalsQualityNewGost.CreateJournalBreakTimes(15);
            Meter.AddItem(journal, -1);
        }
    }
}
