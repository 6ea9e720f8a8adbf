/*
 * Builds the full description of one meter model by filling a TPO_Meter with info, state,
 * configuration, command, data, time and journal sections. Each Create*Section method adds
 * ready-made items from factories and item classes to Meter. Grouped sections first create tree
 * nodes with AddTreeItem and then place items under the node numbers they get back. Items are
 * added in the order the calls are written.
 */
using System;
using TPO;
using TPO.Config;
using TPO.State;
using TPO.Command;
using dlms_vers_v1;


namespace dlms_vers_v3
{
    class Ce308Spodes : IMeter
    {

        /// <summary>
        /// Starts as an empty meter, so the Create*Section methods can add to Meter without any
        /// setup.
        /// </summary>
        TPO_Meter _meter = new TPO_Meter();

        public Ce308Spodes()
        {
        }

        /// <summary>
        /// The Create*Section methods all write through this property, so setting it to a different
        /// meter sends every later addition there.
        /// </summary>
        public virtual TPO_Meter Meter
        {
            get
            {
                return _meter;
            }
            set
            {
                _meter = value;
            }
        }

        /// <summary>
        /// Each entry takes a display id, an OBIS logical name, a DLMS interface class (1 for Data,
        /// 3 for Register) and the type used to decode the value read from that object.
        /// </summary>
        public virtual void CreateInfoSection()
        {
            Meter.Info.AddInfoItem(new InfoSpodes(9000, "0,0,96,1,0,255", 1, InfoDateType.Serial));
            Meter.Info.AddInfoItem(new InfoSpodes(9001, "0.0.96.1.1.255", 1, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9002, "0.0.96.1.2.255", 1, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9003, "0.0.96.1.3.255", 1, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9004, "0.0.96.1.4.255", 1, InfoDateType.Version));
            Meter.Info.AddInfoItem(new InfoSpodes(9016, "0.0.96.1.5.255", 1, InfoDateType.Version));
            Meter.Info.AddInfoItem(new InfoSpodes(4001, "0.0.96.1.6.255", 1, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9005, "0.0.96.1.7.255", 1, InfoDateType.DateTime));
            Meter.Info.AddInfoItem(new InfoSpodes(9006, "1.0.0.4.2.255", 1, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9007, "1.0.0.4.3.255", 1, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9008, "0.0.96.1.10.255", 1, InfoDateType.String));
            // The nominal and limit values from 1.0.0.6.x.255 are read as class 3 registers, not
            // as class 1 data objects.
            Meter.Info.AddInfoItem(new InfoSpodes(9009, "1.0.0.6.0.255", 3, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9010, "1.0.0.6.1.255", 3, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9011, "1.0.0.6.2.255", 3, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9012, "1.0.0.6.3.255", 3, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9013, "1.0.0.6.4.255", 3, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9014, "1.0.0.3.3.255", 1, InfoDateType.String));
            Meter.Info.AddInfoItem(new InfoSpodes(9015, "1.0.0.3.4.255", 1, InfoDateType.String));
            // This entry reads the same object as id 9000 but decodes it as a time.
            Meter.Info.AddInfoItem(new InfoSpodes(2502, "0,0,96,1,0,255", 1, InfoDateType.Time));
        }

        /// <summary>
        /// Each factory gets the id under which its state item is registered. The StateGeneral,
        /// StatePke and StateItemVect factories in this namespace turn off NeedOpenSession, and
        /// their handlers open the DLMS link themselves when they first read a register.
        /// </summary>
        public virtual void CreateStateSection()
        {

            StateItem it1;
            StateItem it2;
            StateItem it3;



            StateItem it = StateGeneral.GetItem(0);
            Meter.AddItem(it);
            Meter.AddItem(StateItemSpodesRele.GetItem(75));
            it3 = ConfigDatesStateItem.GetItem(1);
            Meter.AddItem(it3);
            it2 = StateOpenCover.GetItem(2);
            Meter.AddItem(it2);
            it1 = StatePke.GetItem(3);
            Meter.AddItem(it1);
            Meter.AddItem(StateItemVect.GetItem(10001));
        }

        /// <summary>
        /// The tariff items sit in a small tree. One top-level node holds the tariff activation
        /// item and the special-days item, and it has two child nodes with the same pair of item
        /// types. The pairs differ only in item id and in the second constructor argument, 0 or 1.
        /// </summary>
        public virtual void CreateConfigSection()
        {
            int groupCic;
            int groupSeason;
            int groupsports;
            Meter.AddItem(new CPrfItem(43));
            Meter.AddItem(new CTimeItem(0));

            // A parent of -1 makes this a top-level node. The number returned is the parent used
            // for the nodes and items that follow.
            groupCic = Meter.AddTreeItem(885, true, -1, SectionType.CONFIG);
            {
                Meter.AddItem(new dlms_vers_v1.CActivateTarifItem(94, true), groupCic);
            }

            // Both child nodes must be created after groupCic, because they take its number as
            // their parent.
            groupSeason = Meter.AddTreeItem(887, true, groupCic, SectionType.CONFIG);
            groupsports = Meter.AddTreeItem(888, true, groupCic, SectionType.CONFIG);
            {
                Meter.AddItem(new dlms_vers_v1.CGrfItem(95, 0), groupSeason);
                Meter.AddItem(new dlms_vers_v1.CSesonsItem(96, 0, true), groupSeason);
                Meter.AddItem(new dlms_vers_v1.CGrfItem(98, 1), groupsports);
                Meter.AddItem(new dlms_vers_v1.CSesonsItem(99, 1, true), groupsports);
            }

            // Added after the subgroups but still under groupCic, so it sits beside them in the
            // same node.
            Meter.AddItem(new CExdaysItemSPODES(97),  groupCic);
            Meter.AddItem(new CLimUItem(44));
            Meter.AddItem(new CReleItem(42));
            Meter.AddItem(new CPkeItem(30));
            Meter.AddItem(new CCommItem(50, 8180));
        }

        public virtual void CreateCommandSection()
        {
            // Включение/отключение реле
            TPO.Command.CommandItem cti_1 = new TPO.Command.CommandItem(9, 3104, true);

            // Caption 8106 sends the value 0 and caption 8105 sends 1.
            TPO.Config.DropDownEditor rele_value = new TPO.Config.DropDownEditor();
            rele_value.AddItem(8106, 0);
            rele_value.AddItem(8105, 1);


            // AddEditor returns the editor's index inside this command. The value object needs
            // that index, so the editor must be added before the value is built.
            int rele_edit = cti_1.AddEditor(rele_value);

            RelayLoadCommandValue rele = new RelayLoadCommandValue(3134, rele_edit);
            cti_1.AddValue(rele);
            Meter.AddItem(cti_1);


            // Cброс нарастающих итогов
            TPO.Command.CommandItem cti_7 = new TPO.Command.CommandItem(90, 20041, true);

            // Both check items carry the value 1. Each one is told apart by its caption, 20043 or
            // 20039.
            TPO.Config.CheckListEditor value_1 = new TPO.Config.CheckListEditor();
            value_1.AddItem(20043, 1);
            value_1.AddItem(20039, 1);
            CntResetCommandValue value = new CntResetCommandValue(20042, cti_7.AddEditor(value_1));
            cti_7.AddValue(value);
            Meter.AddItem(cti_7);

        }


        /// <summary>
        /// Four top-level DATA nodes are created first. Each item after them is placed with a
        /// number from 0 to 3, one for each of those nodes in the order they were created.
        /// </summary>
        public virtual void CreateDataSection()
        {
            SpodesDataQual sdq = new SpodesDataQual();
            ReadDataCurrent rdc;
            rdc = new ReadDataCurrent();
            SpodesDataArchiv sda;
            sda = new SpodesDataArchiv();

            Meter.AddTreeItem(1310, true, -1, SectionType.DATA);
            Meter.AddTreeItem(1311, true, -1, SectionType.DATA);
            Meter.AddTreeItem(1312, true, -1, SectionType.DATA);
            Meter.AddTreeItem(1313, true, -1, SectionType.DATA);

            // Current readings and quality data come from separate builders. Their items go under
            // the first and third nodes.
            Meter.AddItem(rdc.CreateItem(5, 8709), 0);
            Meter.AddItem(sdq.CreateItem(20), 2);



            // All archive items are built by the same SpodesDataArchiv instance and spread over
            // nodes 0, 1 and 3.
            Meter.AddItem(sda.CreateItemMonth(12, 8719), 0);
            Meter.AddItem(sda.CreateItemMonthByTarifs(13, 8720), 0);
            Meter.AddItem(sda.CreateItemDay(10, 8721), 0);
            Meter.AddItem(sda.CreateItemDayByTarifs(11, 8722), 0);
            Meter.AddItem(sda.CreateItemPrf(25, 7910), 1);
            Meter.AddItem(sda.CreateItemPrfLast(26, 10680), 3);
            Meter.AddItem(sda.CreateItemMidPowep(27, 10683), 3);
            Meter.AddItem(sda.CreateItemMaxPowep(28, 10684), 3);
            Meter.AddItem(sda.CreateItemMax(16, 1306), 0);

        }
        public virtual void CreateFuncSection()
        {
        }
        public virtual void CreateTimeSection()
        {
            // Replaces whatever time handler the meter had with the SPODES one.
            Meter.Time = new TimeSPODES();
        }

        /// <summary>
        /// Each journal factory gets the next index from 0 to 15, and the journal is added straight
        /// after it, so the indexes follow the order of addition. The first eleven come from
        /// Module1 and JournalQual, and the last five, 11 to 15, come from JournalsQualityNewGost.
        /// </summary>
        public virtual void CreateJournalSection()
        {
            TPO.Journal.JJournal j_u;
            TPO.Journal.JJournal j_q;
            TPO.Journal.JJournal j_q_2;
            TPO.Journal.JJournal j_g;
            TPO.Journal.JJournal j_g_2;
            TPO.Journal.JJournal j_cl;
            TPO.Journal.JJournal j_cl_2;
            TPO.Journal.JJournal j_apparat;
            TPO.Journal.JJournal j_akb;
            TPO.Journal.JJournal j_ec;
            TPO.Journal.JJournal j_qual;

            TPO.Journal.JJournal j308_diff_U;
            TPO.Journal.JJournal j_up_u;
            TPO.Journal.JJournal j_break_u;
            TPO.Journal.JJournal j_Counts;
            TPO.Journal.JJournal j_Times;


            j_u = Module1.CreateJournalU(0);
            Meter.AddItem(j_u);
            j_apparat = Module1.CreateJournalApparat(1);
            Meter.AddItem(j_apparat);
            j_akb = Module1.CreateJournalAkb(2);
            Meter.AddItem(j_akb);
            j_ec = Module1.CreateJournalEc(3);
            Meter.AddItem(j_ec);
            j_q = Module1.CreateJournalQ(4);
            Meter.AddItem(j_q);
            j_q_2 = Module1.CreateJournalQ2(5);
            Meter.AddItem(j_q_2);
            j_g = Module1.CreateJournalG(6);
            Meter.AddItem(j_g);
            j_g_2 = Module1.CreateJournalG2(7);
            Meter.AddItem(j_g_2);
            j_qual = JournalQual.CreateJournal(8);
            Meter.AddItem(j_qual);
            j_cl = Module1.CreateJournalCl(9);
            Meter.AddItem(j_cl);
            j_cl_2 = Module1.CreateJournalCl2(10);
            Meter.AddItem(j_cl_2);
            j308_diff_U = JournalsQualityNewGost.CreateJournalDiffU_308(11);
            Meter.AddItem(j308_diff_U);
            j_up_u = JournalsQualityNewGost.CreateJournalUpU(12);
            Meter.AddItem(j_up_u);
            j_break_u = JournalsQualityNewGost.CreateJournalBreakU(13);
            Meter.AddItem(j_break_u);
            j_Counts = JournalsQualityNewGost.CreateJournalBreakCounts(14);
            Meter.AddItem(j_Counts);
            j_Times = JournalsQualityNewGost.CreateJournalBreakTimes(15);
            Meter.AddItem(j_Times);
        }
    }
}
