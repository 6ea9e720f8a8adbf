/*
 * Describes one meter model by filling a TPO_Meter with info, state, config, command, data and
 * time sections, one Create method each. Items go under tree nodes whose indices come from
 * AddTreeItem, and -1 places a node or item at the root. The data section also creates the reader
 * objects whose CreateItem methods build its items.
 */
using TPO;
using TPO.Config;
using TPO.Command;
using TPO.Data;
using dlms_vers_v0;
namespace dlms_vers_v1
{
    class Ce308DlmsV1 : IMeter
    {
        /// <summary>
        /// These readers are null until CreateDataSection runs.
        /// </summary>
        ReadDataQual readDataQual;
        ReadDataCurrent308 readCurrData;
        ReadDataArhiv readDataArhiv;
        ReadDataPrf readDataPrf;
        TPO_Meter _meter;
        /// <summary>
        /// The constructor only makes an empty meter, and each section appears only once its Create
        /// method is called.
        /// </summary>
        public Ce308DlmsV1()
        {
            _meter = new TPO_Meter();

        }
        public TPO_Meter Meter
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
        public void CreateInfoSection()
        {
            // The logical names follow the DLMS OBIS form. The two serial-number entries share the
            // same code, written with different separators, and differ in their last argument.
            Meter.Info.AddInfoItem(new InfoSnumb(2501, "SNUMB()", "0,0,96,1,0,255","", false));
            Meter.Info.AddInfoItem(new InfoItemSimple(2500, "FWDAT()", "1.0.0.2.0.255", ""));
            Meter.Info.AddInfoItem(new InfoItemSimple(4000, "ID_FW()", "0.0.96.1.2.255", ""));
            InfoSnumb Snumb = new InfoSnumb(2502, "SNUMB()", "0, 0, 96, 1, 0, 255",true);

            Meter.Info.AddInfoItem(Snumb);
            Meter.Info.AddInfoItem(new InfoMODEL(7949,"MODEL()","0.0.96.1.3.255"));
        }

        public void CreateStateSection()
        {
            Meter.AddItem(StateItemDlmsV1Tarif.GetItem(60), -1);
            Meter.AddItem(StateItemDlmsV1ImpPered.GetItem(58), -1);
        }

        public void CreateConfigSection()
        {
            // The season node holds the tariff-activation item and two subnodes, 887 and 888. In
            // each subnode the schedule and seasons items get 0 as their second argument under 887
            // and 1 under 888.
            int confSesonGroup = Meter.AddTreeItem(885, true, -1, SectionType.CONFIG);
            Meter.AddItem(new CActivateTarifItem(94,false), confSesonGroup);

            int ActiveGrfGroup, PasiveGrfGroup;
            ActiveGrfGroup = Meter.AddTreeItem(887, true, confSesonGroup, SectionType.CONFIG);
            PasiveGrfGroup = Meter.AddTreeItem(888, true, confSesonGroup, SectionType.CONFIG);

            Meter.AddItem(new CGrfItemDlmsV1(95, 0), ActiveGrfGroup);
            Meter.AddItem(new CSesonsItem(96, 0, false), ActiveGrfGroup); 

            Meter.AddItem(new CGrfItemDlmsV1(98, 1), PasiveGrfGroup);
            Meter.AddItem(new CSesonsItem(99, 1, false), PasiveGrfGroup); 

            // The profile node reuses captions 887 and 888 for its active and passive items.
            int confPrfGroup = Meter.AddTreeItem(4516, true, -1, SectionType.CONFIG);
            Meter.AddItem(CPrfItem.CreateActiveItem(887, 14), confPrfGroup);
            Meter.AddItem(CPrfItem.CreatePassiveItem(888, 24), confPrfGroup);

            Meter.AddItem(new CProtItem(50), -1);
        }

        public void CreateCommandSection()
        {
            int wRele = Meter.AddTreeItem(3100, true, -1, SectionType.COMMAND);

            int wReleCurrentGroup = Meter.AddTreeItem(3134, true, wRele, SectionType.COMMAND);
            CommandItem item;
            ListEditor wcmdRele;
            // For i = 1..4, the item IDs are 7..10 and the captions 3101..3104. Each item gets its
            // own two-entry list editor, and the index returned by AddEditor is passed with relay
            // number i to RelayCommandValue.
            for (int i = 1; i <= 4; i++)
            {
                item = new CommandItem(i + 6, i + 6 + 3094, true);
                wcmdRele = new ListEditor();
                wcmdRele.AddItem(3107, 0);
                wcmdRele.AddItem(3108, 1);
                RelayCommandValue valrel = new RelayCommandValue(3134,item.AddEditor(wcmdRele),i);
                item.AddValue(valrel);
                Meter.AddItem(item,wReleCurrentGroup);

            }
            int wReleBtnGroup = Meter.AddTreeItem(3115, true, wRele, SectionType.COMMAND);
            // Unlike the relay loop, one list editor instance is registered on all four items. t =
            // 1..4 gives IDs 21..24 and the same captions 3101..3104.
            ListEditor wcmdReleBtn = new ListEditor();
            wcmdReleBtn.AddItem(3117, 0);
            wcmdReleBtn.AddItem(3118, 1);
            for (int t = 1; t <= 4; t++)
            {
                item = new CommandItem(t + 20, t + 20 + 3080, true);
                ReleBtnCommandValue valrelbtn = new ReleBtnCommandValue(3116,item.AddEditor(wcmdReleBtn),t);
                item.AddValue(valrelbtn);
                Meter.AddItem(item, wReleBtnGroup);

            }

        }


        public void CreateDataSection()
        {
            readDataQual = new ReadDataQual();
            readCurrData = new ReadDataCurrent308();
            readDataArhiv = new ReadDataArhiv();
            readDataPrf = new ReadDataPrf();
            Meter.AddTreeItem(1310, true, -1, SectionType.DATA);//Teкyщиe покaзaния
            Meter.AddTreeItem(1311, true, -1, SectionType.DATA);//Срезы
            Meter.AddTreeItem(1312, true, -1, SectionType.DATA);//Пpoфили

            // These parent indices are literals, not values returned by AddTreeItem, so they
            // depend on the order in which tree nodes were added before this point.
            Meter.AddItem(readDataQual.CreateItem(20), 2);

            Meter.AddItem(readCurrData.CreateItem(5, 1307), 0);
            Meter.AddItem(readDataArhiv.CreateItem(12, 1300, 4, 4), 0);//Cpeзы нa нaчaлo cyтoк
            Meter.AddItem(readDataArhiv.CreateItem(13, 1302, 5, 4), 0);//Cpeзы нa нaчaлo мecяцa

            Meter.AddItem(readDataPrf.CreateItem(25, 7910), 1);

        }

        public void CreateFuncSection()
        {

        }

        public void CreateTimeSection()
        {
            // Time reading and setting for this meter go through TimeDLMSv1.
            Meter.Time = new TimeDLMSv1();
        }

        public void CreateJournalSection()
        {

        }
    }
}
