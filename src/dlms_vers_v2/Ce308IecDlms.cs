/*
 * Describes one meter type to the TPO framework. Each Create...Section method fills one section of
 * the Meter object: info, state, config, command, data, time or journal items. The data section
 * must create its three reader objects before their item factories run. It passes 0, 1 or 2 as the
 * second AddItem argument, where the other sections pass -1. The journal section registers ten
 * journals with ids 0 to 9, built by JJournalsDlmsV1IEC.
 */
using TPO;
using TPO.Config;
using TPO.Command;
using TPO.State;
using TPO.Data;
using dlms_vers_v1;

namespace dlms_vers_v2
{
    class Ce308IecDlms : IMeter
    {
        #region FIELDS
        private ReadDataSMPQual readDataQual;
        private ReadDataSMPCurrent readCurrData;
        private ReadDataSMPArchiv readArchivData;
        /// <summary>
        /// Created at field initialisation, so every Create...Section method can use Meter right
        /// after construction; the setter can replace it.
        /// </summary>
        private TPO_Meter _meter = new TPO_Meter();
        #endregion

        public Ce308IecDlms()
        {
        }

        public virtual TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        public virtual void CreateInfoSection()
        {

            // Идентификаторы (группа Обозначения):
            string strSerNo = "";
            // Each info item is created with empty initial strings. The first and last InfoSnumb
            // entries use the same object code and differ in the final flag and in whether
            // strMeterType or strSerNo comes first.
            Meter.Info.AddInfoItem(new InfoSnumb(2501, strSerNo, "0,0,96,1,0,255", strSerNo, false));
            string strMeterType = "";
            Meter.Info.AddInfoItem(new InfoItemProducer(8100, strMeterType, "0,0,96,1,1,255", strMeterType));

            // Прочая информация (группа Прочее):
            string strVersion = "";
            string strRelease = "";
            string strMX = "";

            Meter.Info.AddInfoItem(new InfoItemSimple(8101, strVersion, "0,0,96,1,2,255", strVersion));
            Meter.Info.AddInfoItem(new InfoItemDlmsModelIec(8102, "0,0,96,1,3,255"));
            Meter.Info.AddInfoItem(new InfoItemSimple(8107, strMX, "1.0.0.2.0.255", strRelease));
            Meter.Info.AddInfoItem(new InfoSnumb(2502, strMeterType, "0,0,96,1,0,255", strSerNo, true));
        }

        public virtual void CreateStateSection()
        {
            Meter.AddItem(StateItemSMPRele.GetItem(75), -1);
        }

        public virtual void CreateConfigSection()
        {
            Meter.AddItem(new CTimeOutItem(50, 8180), -1);
        }

        public virtual void CreateCommandSection()
        {
            // The editor must be registered with cit before the command value is built, because
            // RelayLoadSMPCommandValue receives the result of AddEditor.
            CommandItem cit = new CommandItem(9, 3104, true);

            TPO.Config.ListEditor ra_cfg = new ListEditor();

            // Two list choices: 8106 with value 0 and 8105 with value 1.
            ra_cfg.AddItem(8106, 0L);
            ra_cfg.AddItem(8105, 1L);

            RelayLoadSMPCommandValue cv = new RelayLoadSMPCommandValue(3134,
                cit.AddEditor(ra_cfg));

            cit.AddValue(cv);
            Meter.AddItem(cit, -1);
        }

        public virtual void CreateDataSection()
        {
            Meter.AddTreeItem(1310, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1311, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1312, true, -1, TPO.SectionType.DATA);
            // The readers must exist before the CreateItem calls below use them. Calling
            // CreateDataSection again replaces them.
            readDataQual = new ReadDataSMPQual();
            readCurrData = new ReadDataSMPCurrent();
            readArchivData = new ReadDataSMPArchiv();
            this.Meter.AddItem(readCurrData.CreateItemSummChanel(5, 8709), 0); //Итого ПОКАЗАНИЯ
            this.Meter.AddItem(readCurrData.CreateItemAplus(50, 8710), 0);                   //Текущие А+ ПОКАЗАНИЯ
            this.Meter.AddItem(readArchivData.CreateItemMonth308iec(12, 8719), 0);
            this.Meter.AddItem(readArchivData.CreateItemAplusMonth308iec(13, 8720), 0);
            this.Meter.AddItem(readArchivData.CreateItemDay308iec(10, 8721), 0);
            this.Meter.AddItem(readArchivData.CreateItemAplusDay308iec(11, 8722), 0);
            this.Meter.AddItem(readArchivData.CreateItemPrf308iec(25, 7910), 1);
            this.Meter.AddItem(readDataQual.CreateItem(20), 2);
        }

        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            // Replaces any Time object previously assigned to Meter.
            Meter.Time = new TimeIecDlms();
        }
        

        public virtual void CreateJournalSection()
        {
            // Each factory receives its journal id, from 0 to 9 in this order.
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalDenia(0), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalCorti(1), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalWrite(2), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalPhase(3), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalJover(4), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalStat(5), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalElock(6), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalElock2(7), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalRele(8), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalIover(9), -1);

        }
    }
}
