/*
 * Describes this DLMS v1 meter type to the host by filling each section of the TPO meter. That
 * covers info items read by IEC parameter or OBIS code, tariff and pulse state, tariff and profile
 * configuration trees, four relay and four button commands, quality, current, archive and profile
 * data, and the time handler. Tree items are added before the items placed under them. The
 * AddTreeItem result, or in the data section a literal index, names the parent. -1 is used for
 * items added outside any tree.
 */
namespace dlms_vers_v1
{
    class Ce208Dlmsv1 : TPO.IMeter
    {
        ReadDataQual readDataQual;
        ReadDataCurrent208 readCurrData;
        ReadDataArhiv readDataArhiv;
        ReadDataPrf readDataPrf;
        /// <summary>
        /// The Meter setter can replace this object, and every Create method writes into whichever
        /// object the property holds at call time.
        /// </summary>
        TPO.TPO_Meter _meter = new TPO.TPO_Meter();

        public virtual TPO.TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        public virtual void CreateInfoSection()
        {
            // Items 2501 and 2502 read the same comma-written serial OBIS through two different
            // InfoSnumb constructors.
            Meter.Info.AddInfoItem(new InfoSnumb(2501, "SNUMB()", "0,0,96,1,0,255", "", false));
            Meter.Info.AddInfoItem(new InfoItemSimple(2500, "FWDAT()", "1.0.0.2.0.255", ""));
            Meter.Info.AddInfoItem(new InfoItemSimple(4000, "ID_FW()", "0.0.96.1.2.255", ""));
            Meter.Info.AddInfoItem(new InfoSnumb(2502, "SNUMB()", "0,0,96,1,0,255", true));
            Meter.Info.AddInfoItem(new InfoMODEL(7949, "MODEL()", "0.0.96.1.3.255"));
        }

        public virtual void CreateStateSection()
        {
            Meter.AddItem(dlms_vers_v0.StateItemDlmsV1Tarif.GetItem(60), -1);
            Meter.AddItem(dlms_vers_v0.StateItemDlmsV1ImpPered.GetItem(58), -1);
        }

        public virtual void CreateConfigSection()
        {
            // The index returned for the tariff tree becomes the parent of the activation item and
            // of both subtrees, so this tree must be created first.
            int tarifTree = Meter.AddTreeItem(885, true, -1, TPO.SectionType.CONFIG);
            Meter.AddItem(new CActivateTarifItem(94, false), tarifTree);

            int activeTree = Meter.AddTreeItem(887, true, tarifTree, TPO.SectionType.CONFIG);
            int passiveTree = Meter.AddTreeItem(888, true, tarifTree, TPO.SectionType.CONFIG);
            // Items under the active subtree are built with 0, and those under the passive subtree
            // with 1.
            Meter.AddItem(new CGrfItemDlmsV1(95, 0), activeTree);
            Meter.AddItem(new CSesonsItem(96, 0, false), activeTree);
            Meter.AddItem(new CGrfItemDlmsV1(98, 1), passiveTree);
            Meter.AddItem(new CSesonsItem(99, 1, false), passiveTree);

            int prfTree = Meter.AddTreeItem(4516, true, -1, TPO.SectionType.CONFIG);
            // The profile items reuse captions 887 and 888 from the active and passive subtrees.
            Meter.AddItem(CPrfItem.CreateActiveItem(887, 14), prfTree);
            Meter.AddItem(CPrfItem.CreatePassiveItem(888, 24), prfTree);

            Meter.AddItem(new CProtItem(50), -1);
        }

        public virtual void CreateCommandSection()
        {
            int releTree = Meter.AddTreeItem(3134, true, -1, TPO.SectionType.COMMAND);
            int btnTree = Meter.AddTreeItem(3115, true, -1, TPO.SectionType.COMMAND);

            // For i = 1 to 4 this gives command IDs 7 to 10 and captions 3101 to 3104. Each relay
            // gets its own two-choice editor (3107 for 0, 3108 for 1) and its relay number i.
            for (int i = 1; i <= 4; i++)
            {
                TPO.Command.CommandItem releCommand = new TPO.Command.CommandItem(i + 6, i + 6 + 3094, true);
                TPO.Config.ChoiceEditor releEditor = new TPO.Config.ChoiceEditor();
                releEditor.AddItem(3107, 0);
                releEditor.AddItem(3108, 1);
                RelayCommandValue releValue = new RelayCommandValue(3134, releCommand.AddEditor(releEditor), i);
                releCommand.AddValue(releValue);
                Meter.AddItem(releCommand, releTree);
            }

            // Unlike in the relay loop, this editor is built once and passed to all four button
            // commands.
            TPO.Config.ChoiceEditor btnEditor = new TPO.Config.ChoiceEditor();
            btnEditor.AddItem(3117, 0);
            btnEditor.AddItem(3118, 1);

            // For i = 1 to 4 this gives IDs 21 to 24 and, as i + 3100, the same captions 3101 to
            // 3104 that the relays use.
            for (int i = 1; i <= 4; i++)
            {
                TPO.Command.CommandItem btnCommand = new TPO.Command.CommandItem(i + 20, i + 20 + 3080, true);
                ReleBtnCommandValue btnValue = new ReleBtnCommandValue(3116, btnCommand.AddEditor(btnEditor), i);
                btnCommand.AddValue(btnValue);
                Meter.AddItem(btnCommand, btnTree);
            }
        }

        public virtual void CreateDataSection()
        {
            readDataQual = new ReadDataQual();
            readCurrData = new ReadDataCurrent208();
            readDataArhiv = new ReadDataArhiv();
            readDataPrf = new ReadDataPrf();

            // The items below name these three data trees by the literal indices 0, 1 and 2. That
            // assumes these are the first trees added here and that they keep this order.
            Meter.AddTreeItem(1310, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1311, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1312, true, -1, TPO.SectionType.DATA);

            Meter.AddItem(readDataQual.CreateItem208(20), 2);
            Meter.AddItem(readCurrData.CreateItem(5, 1307), 0);
            // Both archive items come from one reader and differ only in ID, caption and third
            // argument (4, then 5).
            Meter.AddItem(readDataArhiv.CreateItem(12, 1300, 4, 4), 0);
            Meter.AddItem(readDataArhiv.CreateItem(13, 1302, 5, 4), 0);
            Meter.AddItem(readDataPrf.CreateItem(25, 7910), 1);
        }

        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            Meter.Time = new dlms_vers_v0.TimeDLMSv1();
        }

        public virtual void CreateJournalSection()
        {
        }
    }
}
