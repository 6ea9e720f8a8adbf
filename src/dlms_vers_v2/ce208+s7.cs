/*
 * Assembles the description of one SMP meter model by filling a TPO_Meter with info, state,
 * command, data, time and journal sections. The reader objects are created only inside
 * CreateDataSection, so the three reader fields stay null until it runs. Every section writes into
 * whatever meter the Meter property holds at that moment.
 */
using TPO;
using Command = TPO.Command;
using Config = TPO.Config;
namespace dlms_vers_v2
{
    class ce208SmpS7 : IMeter
    {
        ReadDataSMPQual readDataQual;
        ReadDataSMPCurrent readCurrData;
        ReadDataSMPArchiv readArchivData;
        TPO_Meter _meter = new TPO_Meter();
        /// <summary>
        /// Replacing the meter after sections are built leaves earlier items on the old instance;
        /// later Create calls add to the new one.
        /// </summary>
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
        #region IMeter Members

        public void CreateInfoSection()
        {

            string OBIS0000600100FF = "0,0,96,1,0,255";
            string EMPTY = "";
            // Items 2501 and 2502 both read the same OBIS string through InfoSnumb. 2502 uses the
            // constructor that takes one text argument and a flag, not two strings and a flag.
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoSnumb(2501, EMPTY, OBIS0000600100FF, EMPTY, false));
            string OBIS0000600102FF = "0,0,96,1,2,255";
            string OBIS0000600103FF = "0,0,96,1,3,255";
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoItemSimple(8101, EMPTY, OBIS0000600102FF, EMPTY));
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoItemDlmsModel(8102, OBIS0000600103FF));
            Meter.Info.AddInfoItem(new dlms_vers_v1.InfoSnumb(2502, "SNUMB()", OBIS0000600100FF, true));          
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
            // The list editor offers two entries, 8106 with value 0 and 8105 with value 1. Command
            // value 3134 is bound to the editor through the result of AddEditor.
            Command.CommandItem item = new Command.CommandItem(9, 3104, true);
            Config.ListEditor editor;
            editor = new Config.ListEditor(); 
            editor.AddItem(8106, 0L);
            editor.AddItem(8105, 1L);
            dlms_vers_v1.RelayLoadSMPCommandValue value = new dlms_vers_v1.RelayLoadSMPCommandValue(3134, item.AddEditor(editor));
            item.AddValue(value);
            Meter.AddItem(item, -1);
        }
        public void CreateDataSection()
        {
            // The three tree items are added before any data item. After them, the current and
            // archive items go in with second argument 0, the profile with 1 and the quality item
            // with 2.
            Meter.AddTreeItem(1310, true, -1, SectionType.DATA);
            Meter.AddTreeItem(1311, true, -1, SectionType.DATA);
            Meter.AddTreeItem(1312, true, -1, SectionType.DATA);
            readDataQual = new ReadDataSMPQual();
            readCurrData = new ReadDataSMPCurrent();
            readArchivData = new ReadDataSMPArchiv();
            Meter.AddItem(readCurrData.CreateItemSummChanel(5, 8709), 0);
            Meter.AddItem(readCurrData.CreateItemAplus(50, 8710), 0);
            Meter.AddItem(readArchivData.CreateItemMonth208smp(12, 8719), 0);
            Meter.AddItem(readArchivData.CreateItemAplusMonth208smp(13, 8720), 0);
            Meter.AddItem(readArchivData.CreateItemDay208smp(10, 8721), 0);
            Meter.AddItem(readArchivData.CreateItemAplusDay208smp(11, 8722), 0);
            Meter.AddItem(readArchivData.CreateItemPrf208smp(25, 7910), 1);
            Meter.AddItem(readDataQual.CreateItem(20), 2);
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
            Meter.AddItem(JJournalsDlmsV1SMP.CreateJournalSmp(0), -1);
        }

        #endregion
    }


}
