/*
 * Describes this meter type to the host. It adds serial, ID and model info items, one relay state
 * item, one load relay command, current, archive, profile and quality data items, the IEC/DLMS
 * time handler and one journal. The configuration and function sections are left empty.
 */
namespace dlms_vers_v2
{
    class ce208smpC2 : TPO.IMeter
    {
        ReadDataSMPQual readDataQual;
        ReadDataSMPCurrent readCurrData;
        ReadDataSMPArchiv readArchivData;
        TPO.TPO_Meter _meter = new TPO.TPO_Meter();

        public virtual TPO.TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        public virtual void CreateInfoSection()
        {
            // Both serial items use the comma-written OBIS. The first has an empty parameter and
            // the second reads by SNUMB().
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoSnumb(2501, "", "0,0,96,1,0,255", "", false));
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoItemSimple(8101, "", "0,0,96,1,2,255", ""));
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoItemDlmsModel(8102, "0,0,96,1,3,255"));
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoSnumb(2502, "SNUMB()", "0,0,96,1,0,255", true));
        }

        public virtual void CreateStateSection()
        {
            Meter.AddItem(StateItemSMPRele.GetItem(75), -1);
        }

        public virtual void CreateConfigSection()
        {
        }

        public virtual void CreateCommandSection()
        {
            // A single relay command, ID 9 with caption 3104. Its choice editor maps caption 8106
            // to value 0 and 8105 to value 1.
            TPO.Command.CommandItem releCommand = new TPO.Command.CommandItem(9, 3104, true);
            TPO.Config.ChoiceEditor releEditor = new TPO.Config.ChoiceEditor();
            releEditor.AddItem(8106, 0);
            releEditor.AddItem(8105, 1);
            dlms_vers_v1.RelayLoadSMPCommandValue releValue = new dlms_vers_v1.RelayLoadSMPCommandValue(3134, releCommand.AddEditor(releEditor));
            releCommand.AddValue(releValue);
            Meter.AddItem(releCommand, -1);
        }

        public virtual void CreateDataSection()
        {
            // The trees are added before the readers are created, and the items below name them by
            // the literal indices 0, 1 and 2.
            Meter.AddTreeItem(1310, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1311, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1312, true, -1, TPO.SectionType.DATA);

            readDataQual = new ReadDataSMPQual();
            readCurrData = new ReadDataSMPCurrent();
            readArchivData = new ReadDataSMPArchiv();

            // Current and archive items go under tree 0, the profile item under tree 1, and the
            // quality item under tree 2.
            Meter.AddItem(readCurrData.CreateItemSummChanel(5, 8709), 0);
            Meter.AddItem(readCurrData.CreateItemAplus(50, 8710), 0);
            Meter.AddItem(readArchivData.CreateItemMonth208smp(12, 8719), 0);
            Meter.AddItem(readArchivData.CreateItemAplusMonth208smp(13, 8720), 0);
            Meter.AddItem(readArchivData.CreateItemDay208smp(10, 8721), 0);
            Meter.AddItem(readArchivData.CreateItemAplusDay208smp(11, 8722), 0);
            Meter.AddItem(readArchivData.CreateItemPrf208smp(25, 7910), 1);
            Meter.AddItem(readDataQual.CreateItem(20), 2);
        }

        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            Meter.Time = new TimeIecDlms();
        }

        public virtual void CreateJournalSection()
        {
            // One journal, built with index 0 and placed at the top level.
            Meter.AddItem(JJournals308SMP.CreateJournalSmp(0), -1);
        }
    }
}
