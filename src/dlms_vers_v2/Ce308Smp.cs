/*
 * Builds the Ce308Smp description in the TPO framework: each IMeter Create*Section call adds items
 * to the TPO_Meter held by Meter. Info items read OBIS objects, the state section adds a relay
 * state item and the command section adds a two-value relay command. The data section first adds
 * three tree items, then adds readings with a second argument of 0 (current, month-start,
 * day-start), 1 (profile) or 2 (quality); the other sections pass -1. Clock and journal handling
 * come from TimeIecDlms and JJournals308SMP.
 */
using TPO;

namespace dlms_vers_v2
{
    class Ce308Smp : IMeter
    {
        /// <summary>
        /// Every Create*Section writes into whichever TPO_Meter Meter holds when it is called, so
        /// swapping it through the setter afterwards leaves the earlier items behind on the old
        /// object.
        /// </summary>
        private TPO_Meter _meter = new TPO_Meter();
        /// <summary>
        /// All three readers stay null until CreateDataSection creates them.
        /// </summary>
        private ReadDataSMPQual readDataQual;
        private ReadDataSMPCurrent readCurrData;
        private ReadDataSMPArchiv readArchivData;

        public TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        public void CreateInfoSection()
        {
            string   _caption = "";

            // Both serial entries read 0,0,96,1,0,255 and differ in their ids and final flag;
            // _caption is still empty here and is changed only for the 8101 item.
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoSnumb(2501, _caption, "0,0,96,1,0,255", _caption, false));
            _caption = "НЕИЗВЕСТНО";
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoItemSimple(8101, _caption, "0,0,96,1,2,255", _caption));
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoItemDlmsModel(8102, "0,0,96,1,3,255"));
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoSnumb(2502, "", "0,0,96,1,0,255", true));
        }

        public void CreateStateSection()
        {
            Meter.AddItem(StateItemSMPRele.GetItem(75), -1);
        }

        public void CreateConfigSection()
        {
        }

        public void CreateCommandSection()
        {
            TPO.Command.CommandItem _item = new TPO.Command.CommandItem(9, 3104, true);
            TPO.Config.ListEditor eRelayRLoadSilent = new TPO.Config.ListEditor();
            // The command editor offers the values 0 and 1; the index returned by _item.AddEditor
            // is what ties this editor to the 3134 command value.
            eRelayRLoadSilent.AddItem(8106, 0);   //выкл
            eRelayRLoadSilent.AddItem(8105, 1); //вкл

            dlms_vers_v1.RelayLoadSMPCommandValue cv_RelaySilent_on_off = new dlms_vers_v1.RelayLoadSMPCommandValue(3134, _item.AddEditor(eRelayRLoadSilent));
            _item.AddValue(cv_RelaySilent_on_off);

            Meter.AddItem(_item, -1);
        }

        public void CreateDataSection()
        {
            Meter.AddTreeItem(1310, true, -1, SectionType.DATA);
            Meter.AddTreeItem(1311, true, -1, SectionType.DATA);
            Meter.AddTreeItem(1312, true, -1, SectionType.DATA);


            readDataQual = new ReadDataSMPQual();
            readCurrData = new ReadDataSMPCurrent();
            readArchivData = new ReadDataSMPArchiv();
            //текущие
            Meter.AddItem(readCurrData.CreateItemSummChanel308Smp(5, 8709), 0);
            Meter.AddItem(readCurrData.CreateItemAplusSmp(50, 8710), 0);

            //на начало месяца
            Meter.AddItem(readArchivData.CreateItemMonth308Smp(12, 8719), 0);
            Meter.AddItem(readArchivData.CreateItemAplusMonth308Smp(13, 8720), 0);

            //на начало суток
            Meter.AddItem(readArchivData.CreateItemDay308Smp(10, 8721), 0);
            Meter.AddItem(readArchivData.CreateItemAplusDay308Smp(11, 8722), 0);

            //профиль 
          Meter.AddItem(readArchivData.CreateItemPrfce308Smp(25, 7910), 1);

            //качество

            Meter.AddItem(readDataQual.CreateItem308smp(20), 2);
        }

        public void CreateFuncSection()
        {
        }

        public void CreateTimeSection()
        {
            Meter.Time = new TimeIecDlms();
        }
        public void CreateJournalSection()
        {
            Meter.AddItem(JJournals308SMP.CreateJournalSmp(0), -1);
        }
    }
}
