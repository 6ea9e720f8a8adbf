/*
 * Builds one meter description by filling the shared TPO_Meter with info, state, config, command,
 * data, time and journal entries. Each Create…Section method writes only through the Meter
 * property: AddItem registers an item, optionally under a parent, and AddTreeItem makes a grouping
 * node (parent -1 for top level) and returns an index that later items pass as their parent.
 * Because every section targets whatever object Meter holds at call time, assigning a new Meter
 * between calls splits the sections across two objects. The six reader fields are set only in
 * CreateDataSection and are used right after being set.
 */
using v0;
using TPO;
using TPO.Information;
using TPO.Config;
using TPO.Command;

namespace v1
{
    /// <summary>
    /// Every member is virtual, so a derived meter type can override one section builder and keep
    /// the others.
    /// </summary>
    class Ce208Dlmsv1 : IMeter
    {
        /// <summary>
        /// Created together with the instance, so the section builders have a target without any
        /// prior setup; the Meter setter can swap it for another object.
        /// </summary>
        TPO_Meter _meter = new TPO_Meter();
        /// <summary>
        /// These reader fields stay null until CreateDataSection assigns them.
        /// </summary>
        ReadDataQual readDataQual;
        ReadDataCurrent readCurrData;
        ReadDataPaver readPaverData;
        ReadDataArhiv readDataArhiv;
        ReadDataMax readDataMax;
        ReadDataPrf readDataPrf;

        public Ce208Dlmsv1()
        {

        }

        public virtual TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        /// <summary>
        /// Each InfoItem pairs an item number with a query text, and the handler attached to
        /// OnSetReadValue turns the read reply into the shown value.
        /// </summary>
        public virtual void CreateInfoSection()
        {

            // The same "SNUMB()" query is registered twice, as 2501 here and 2502 below; the two
            // handlers, GetSnumbPart and GetTechPart, turn that one reply into two different
            // values.
            InfoItem item = new InfoItem(2501, "SNUMB()");
            item.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoSnumb.GetSnumbPart);
            Meter.Info.AddInfoItem(item);

            InfoItem infoItem = new InfoItem(2500, "FWDAT()");
            // Items 2500, 4000 and 4001 all use the shared OnSetReadValueSimple handler, unlike
            // the others, which have handlers of their own.
            infoItem.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItem);

            InfoItem infoItemfwver = new InfoItem(4000, "ID_FW()");
            infoItemfwver.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemfwver);

            InfoItem infoItemosver = new InfoItem(4001, "SCSD_()");
            infoItemosver.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemosver);

            item = new InfoItem(2502, "SNUMB()");
            item.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoSnumb.GetTechPart);
            Meter.Info.AddInfoItem(item);

            item = new InfoItem(7949, "MODEL()");
            // MODEL() and SUBSC() use their own handler classes instead of the simple handler.
            item.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoMODEL.SetReadValue);
            Meter.Info.AddInfoItem(item);

            item = new InfoItem(5374, "SUBSC()");
            item.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(Info_SUBSC.SetReadValue);
            Meter.Info.AddInfoItem(item);
        }

        /// <summary>
        /// State items 900, 903, 901 and 908 are added with no parent, so they sit at the top
        /// level; a tree node 900 is then made and 905–907 are placed under it.
        /// </summary>
        public virtual void CreateStateSection()
        {
            Meter.AddItem(StateItemDlmsV1State.GetItem(900));
            Meter.AddItem(StateItemDlmsV1Rele.GetItem(903));
            Meter.AddItem(StateItemDlmsV1Tarif.GetItem(901));
            Meter.AddItem(StateItemDlmsV1Pur.GetItem(908));
            int parentStateItem = Meter.AddTreeItem(900, true, -1, SectionType.STATE);

            Meter.AddItem(StateItemDlmsV1Event.GetItem(905), parentStateItem);
            Meter.AddItem(StateItemDlmsV1Cnt.GetItem(906), parentStateItem);
            Meter.AddItem(StateItemDlmsV1Ene.GetItem(907), parentStateItem);
            // Item 904 is added after the group but without a parent, so it stays at the top
            // level.
            Meter.AddItem(StateItemDlmsV1Elpl.GetItem(904));

            Meter.AddItem(StateItemDlmsV1Pke208.GetItem(909));
            Meter.AddItem(StateItemDlmsV1Symon.GetItem(910));
            Meter.AddItem(StateItemDlmsV1Date.GetItem(911));
        }

        /// <summary>
        /// Config items are grouped by the indices that AddTreeItem returns; the second number
        /// given to most item constructors varies between the sibling groups.
        /// </summary>
        public virtual void CreateConfigSection()
        {
            Meter.AddItem(new CDTItem(100, 0x0E24));
            Meter.AddItem(new CUchetItem(157));

            // Node 885 gets two children, 887 and 888, which receive the same three item types;
            // the 887 branch passes 0 and the 888 branch passes 1.
            int parentIndex = Meter.AddTreeItem(885, true, -1, SectionType.CONFIG);
            Meter.AddItem(new CActivateTarifItem(171), parentIndex);



            int child5 = Meter.AddTreeItem(887, true, parentIndex, SectionType.CONFIG);
            int child6 = Meter.AddTreeItem(888, true, parentIndex, SectionType.CONFIG);


            Meter.AddItem(new CGrfItem(172, 0), child5);
            Meter.AddItem(new CSesonsItem(173, 0), child5);
            Meter.AddItem(new CExdayItem(174, 0), child5);

            Meter.AddItem(new CGrfItem(175, 1), child6);
            Meter.AddItem(new CSesonsItem(176, 1), child6);
            Meter.AddItem(new CExdayItem(177, 1), child6);

            int parentIndex1 = Meter.AddTreeItem(4300, true, -1, SectionType.CONFIG);
            // Labels 887 and 888 are reused under node 4300; each AddTreeItem call returns its own
            // index, so these nodes are separate from the ones under 885.
            int childTime = Meter.AddTreeItem(887, true, parentIndex1, SectionType.CONFIG);
            int childTime1 = Meter.AddTreeItem(888, true, parentIndex1, SectionType.CONFIG);

            // In this branch the mapping is the other way round from the 885 branch: items under
            // childTime (887) pass 1 and items under childTime1 (888) pass 0, for example
            // CActiveItem 111 with 1 and 121 with 0.
            Meter.AddItem(new CActiveItem(111, 1), childTime);
            Meter.AddItem(new CActiveItem(121, 0), childTime1);


            // CDopTarifItem and CEventItem take an extra leading number (4320, 5500) before the
            // item number and the 1/0 selector.
            Meter.AddItem(new CDopTarifItem(4320, 112, 1), childTime);
            Meter.AddItem(new CDopTarifItem(4320, 122, 0), childTime1);

            Meter.AddItem(new CControlItem(113, 1), childTime);
            Meter.AddItem(new CControlItem(123, 0), childTime1);
            Meter.AddItem(new CPKEItem(117, 1), childTime);
            Meter.AddItem(new CPKEItem(127, 0), childTime1);

            Meter.AddItem(new CCENItem(118, 1), childTime);
            Meter.AddItem(new CCENItem(128, 0), childTime1);


            Meter.AddItem(new CPrfItem(114, 1), childTime);
            Meter.AddItem(new CPrfItem(124, 0), childTime1);

            Meter.AddItem(new CEventItem(5500, 115, 1), childTime);
            Meter.AddItem(new CEventItem(5500, 125, 0), childTime1);


            int parentIndex2 = Meter.AddTreeItem(3100, true, -1, SectionType.CONFIG);
            // The four relay items pass indices 0 to 3 with labels 3101 to 3104; the item numbers
            // do not follow that order (131, 133, 132, 134).
            Meter.AddItem(new CReleItemByIndex(131, 0, 3101), parentIndex2);
            Meter.AddItem(new CReleItemByIndex(133, 1, 3102), parentIndex2);
            Meter.AddItem(new CReleItemByIndex(132, 2, 3103), parentIndex2);
            Meter.AddItem(new CReleItemByIndex(134, 3, 3104), parentIndex2);


            // Node 5182 holds items both directly and through the child nodes 5181 and 894; where
            // an item lands depends only on the parent index passed, so 141 and 153 go directly
            // under 5182 even though they are added after child nodes.
            int parentIndex3 = Meter.AddTreeItem(5182, true, -1, SectionType.CONFIG);
            Meter.AddItem(new CControlGenItem(155), parentIndex3);
            int child7 = Meter.AddTreeItem(5181, true, parentIndex3, SectionType.CONFIG);

            Meter.AddItem(new CLimZoneItem_(137, 1), child7);
            Meter.AddItem(new CLimZoneItem_(138, 0), child7);

            Meter.AddItem(new CMigLimItem(141), parentIndex3);

            int childTimeLim1 = Meter.AddTreeItem(894, true, parentIndex3, SectionType.CONFIG);

            Meter.AddItem(new CEnLimItem(144), childTimeLim1);
            Meter.AddItem(new CPayItem(152), childTimeLim1);
            Meter.AddItem(new CMinLimItem(143), childTimeLim1);
            Meter.AddItem(new CVoltaCtrlItem(153), parentIndex3);

            int parentIndex4 = Meter.AddTreeItem(4100, true, -1, SectionType.CONFIG);
            Meter.AddItem(new CProtocolGeneralItem(135), parentIndex4);
            // The three CCommItem entries pass 1, 2 and 3 together with the labels 4122, 4123 and
            // 4128.
            Meter.AddItem(new CCommItem(164, 1, 4122), parentIndex4);
            Meter.AddItem(new CCommItem(165, 2, 4123), parentIndex4);
            Meter.AddItem(new CCommItem(166, 3, 4128), parentIndex4);

            int parentIndex5 = Meter.AddTreeItem(5471, true, -1, SectionType.CONFIG);
            Meter.AddItem(new CWINItem(147), parentIndex5);
            Meter.AddItem(new CJKIItem(146), parentIndex5);

            // Items 148, 149 and 151 are added with no parent, so they sit at the top level of the
            // config section.
            Meter.AddItem(new CBeepItem(148));
            Meter.AddItem(new CHCLItem(149));

            Meter.AddItem(new TechnolItem(151));
        }

        /// <summary>
        /// All command groups are made first so that their returned indices exist before any
        /// command is placed under them.
        /// </summary>
        public virtual void CreateCommandSection()
        {
            // Label 3100 also heads a config group; here it is passed with SectionType.COMMAND, so
            // it is a separate node.
            int parentIndex = Meter.AddTreeItem(3100, true, -1, SectionType.COMMAND);
            int childCommRele = Meter.AddTreeItem(3134, true, parentIndex, SectionType.COMMAND);
            int childCommCmdr = Meter.AddTreeItem(3136, true, parentIndex, SectionType.COMMAND);
            int childCommButton = Meter.AddTreeItem(3115, true, parentIndex, SectionType.COMMAND);

            int parentIndex1 = Meter.AddTreeItem(5100, true, -1, SectionType.COMMAND);

            int parentIndex2 = Meter.AddTreeItem(5375, true, -1, SectionType.COMMAND);

            int parentIndex3 = Meter.AddTreeItem(5160, true, -1, SectionType.COMMAND);

            // Relay commands 1 to 4 are tied to the same labels 3101 to 3104 as the relay config
            // items.
            Meter.AddItem(ReleCommandItem.CreateItem(406, 3101, 1), childCommRele);
            Meter.AddItem(ReleCommandItem.CreateItem(407, 3102, 2), childCommRele);
            Meter.AddItem(ReleCommandItem.CreateItem(408, 3103, 3), childCommRele);
            Meter.AddItem(ReleCommandItem.CreateItem(409, 3104, 4), childCommRele);

            // Here command 432 goes with 3102 and 431 with 3103, so the item numbers are not in
            // channel order; the button commands below do the same with 419 and 418.
            Meter.AddItem(CMDRCommandItem.CreateItem(430, 3101, 1), childCommCmdr);
            Meter.AddItem(CMDRCommandItem.CreateItem(432, 3102, 2), childCommCmdr);
            Meter.AddItem(CMDRCommandItem.CreateItem(431, 3103, 3), childCommCmdr);
            Meter.AddItem(CMDRCommandItem.CreateItem(433, 3104, 4), childCommCmdr);

            Meter.AddItem(ReleBtnCommandItem.CreateItem(417, 3101, 1), childCommButton);
            Meter.AddItem(ReleBtnCommandItem.CreateItem(419, 3102, 2), childCommButton);
            Meter.AddItem(ReleBtnCommandItem.CreateItem(418, 3103, 3), childCommButton);
            Meter.AddItem(ReleBtnCommandItem.CreateItem(420, 3104, 4), childCommButton);

            // Each ELPL command gets two labels and a channel number, for example 415 with 5101,
            // 5103 and 1.
            Meter.AddItem(ELPLCommandItem.CreateItem(415, 5101, 5103, 1), parentIndex1);
            Meter.AddItem(ELPLCommandItem.CreateItem(416, 5102, 5104, 2), parentIndex1);

            // SUBSC command 437 has no parent and so lands at the top level.
            Meter.AddItem(SUBSCCommandItem.CreateItem(437, 5379));

            // Node 5160 collects the two prepaid items and CMDCT(8); node 5375 collects the PRPAY
            // item and CMDCT(20).
            Meter.AddItem(CDUSECommandItem.CreatePrepeadItem(421, 5155, false), parentIndex3);
            Meter.AddItem(CDUSECommandItem.CreatePrepeadCancelItem(422, 5156, false), parentIndex3);
            Meter.AddItem(SimpleCommandItem.CreateItem(423, 5151, "CMDCT(8)"), parentIndex3);
            Meter.AddItem(PRPAYCommandItem.CreateItem(424, 5368), parentIndex2);
            Meter.AddItem(SimpleCommandItem.CreateItem(425, 5153, "CMDCT(20)"), parentIndex2);

            // These simple commands differ only in their item number, label and CMDCT argument,
            // and have no parent.
            Meter.AddItem(SimpleCommandItem.CreateItem(427, 5150, "CMDCT(4)"));
            Meter.AddItem(SimpleCommandItem.CreateItem(428, 5152, "CMDCT(10)"));
            Meter.AddItem(SimpleCommandItem.CreateItem(429, 5154, "CMDCT(40)"));

            // The two counter commands come from separate factory methods and are added without a
            // parent.
            Meter.AddItem(CNTCommandItem.CreateCnt1Item(434, 7592));
            Meter.AddItem(CNTCommandItem.CreateCnt2Item(435, 7593));
        }

        /// <summary>
        /// Each reader is created here, before the first item it produces is added below.
        /// </summary>
        public virtual void CreateDataSection()
        {
            readDataQual = new ReadDataQual();
            readCurrData = new ReadDataCurrent();
            readPaverData = new ReadDataPaver();
            readDataArhiv = new ReadDataArhiv();
            readDataMax = new ReadDataMax();
            readDataPrf = new ReadDataPrf();

            // The three data nodes are made without keeping their return values; the items below
            // name their parents by the literal indices 0, 1 and 2, so any change to these calls
            // must be matched there.
            Meter.AddTreeItem(1310, true, -1, SectionType.DATA);


            Meter.AddTreeItem(1311, true, -1, SectionType.DATA);


            Meter.AddTreeItem(1312, true, -1, SectionType.DATA);

            // The quality item (from CreateItem208) and the averaged item go under parent 2.
            Meter.AddItem(readDataQual.CreateItem208(16), 2);

            Meter.AddItem(readPaverData.CreateItem(17), 2);
            Meter.AddItem(readCurrData.CreateItem(8, 1307), 0);
            // Six archive items cover every pair of the third argument (4 or 5) and the fourth
            // argument (3, 4 or 5), for example 9 with 4 and 3, and 14 with 5 and 5; all pass
            // false.
            Meter.AddItem(readDataArhiv.CreateItem(9, 1301, 4, 3, false), 0);
            Meter.AddItem(readDataArhiv.CreateItem(11, 1300, 4, 4, false), 0);
            Meter.AddItem(readDataArhiv.CreateItem(13, 1304, 4, 5, false), 0);
            Meter.AddItem(readDataArhiv.CreateItem(10, 1303, 5, 3, false), 0);
            Meter.AddItem(readDataArhiv.CreateItem(12, 1302, 5, 4, false), 0);
            Meter.AddItem(readDataArhiv.CreateItem(14, 1305, 5, 5, false), 0);
            // The two profile items go under parent 1, one from CreateItem and one from
            // CreateItemProfil25.
            Meter.AddItem(readDataPrf.CreateItem(18, 7910, false), 1);
            Meter.AddItem(readDataPrf.CreateItemProfil25(19, 7920, false), 1);
            // The maximum item uses the SPODES factory and sits with the current and archive items
            // under parent 0.
            Meter.AddItem(readDataMax.CreateItemSPODES(15, 1306), 0);


        }

        public virtual void CreateFuncSection()
        {
        }

        /// <summary>
        /// Unlike the other sections, time handling is set as a single object on Meter.Time instead
        /// of being added as items.
        /// </summary>
        public virtual void CreateTimeSection()
        {
            Meter.Time = new TimeDLMSv1();
        }

        /// <summary>
        /// Four journal groups are made first and their indices are kept for the AddItem calls
        /// below.
        /// </summary>
        public virtual void CreateJournalSection()
        {
            int parentWrite = Meter.AddTreeItem(4908, true, -1, SectionType.JOURNAL);
            int parentStBar = Meter.AddTreeItem(4902, true, -1, SectionType.JOURNAL);
            int parentRele = Meter.AddTreeItem(4905, true, -1, SectionType.JOURNAL);
            int parentQual = Meter.AddTreeItem(5700, true, -1, SectionType.JOURNAL);

            // Записи в журнал контроля. Верхний уровень и его молодежь.
            Meter.AddItem(JJournalsDlmsV1.CreateJournalKONTROL_W(501), parentWrite);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalKONTROL_WB(502), parentWrite);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalKONTROL_STAT(503), parentWrite);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalSwGrpCfg(521), parentWrite);

            // Записи в журнал сост. времени и его молодежь
            Meter.AddItem(JJournalsDlmsV1.CreateJournalWriteTime(504), parentStBar);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalTimeSync(505), parentStBar);

            // Записи в журнал сост. реле и его молодежь
            Meter.AddItem(JJournalsDlmsV1.CreateJournalWriteRele(507), parentRele); 
            Meter.AddItem(JJournalsDlmsV1.CreateJournalReleState(508), parentRele);

            // Записи в журнал сост. качества и его молодежь
            Meter.AddItem(JJournalsDlmsV1.CreateJournalTimeQualWRBuf(510), parentQual);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalTimeQualState(511), parentQual);

            //Записи в журнал массивов. Верхний уровень и его молодежь.
            Meter.AddItem(JJournalsDlmsV1.CreateJournalWrite(513));
            Meter.AddItem(JJournalsDlmsV1.CreateJournalBuffWrite(514));
            Meter.AddItem(JJournalsDlmsV1.CreateJournalSwGrpTar(520));
            Meter.AddItem(JJournalsDlmsV1.CreateJournalClearRetro(517));
            Meter.AddItem(JJournalsDlmsV1.CreateJournalSelfTest(516));
            Meter.AddItem(JJournalsDlmsV1.CreateJournalStatBattery(518));
            Meter.AddItem(JJournalsDlmsV1.CreateJournalExistMagnet(519));

            Meter.AddItem(JJournalsDlmsV1.CreateJournalElPl(512));
            //Записи в журнал Чтение паролей
            Meter.AddItem(JJournalsDlmsV1.CreateJournalPSW(522));


            // The two cash journals come from JournalCashDlms rather than JJournalsDlmsV1.
            Meter.AddItem(JournalCashDlms.GetWiteJournal(524));
            Meter.AddItem(JournalCashDlms.GetEventJournal(525));

            // A command-type item is added at the end of the journal builder, with no parent,
            // through the same AddItem call as the journals.
            Meter.AddItem(CloseDirectCommandItem.CreateItem(438, 7594, "!!!!"));

        }

    }

}
