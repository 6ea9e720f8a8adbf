/*
 * Holds one meter's model in two forms: typed sections that look items up by ID, and tree sections
 * that arrange the same items into navigation trees. There is also a function tree built from
 * items already registered in the typed sections. The AddItem overloads put an item into both its
 * typed section and its tree. The query methods pick a tree from a numeric section code. An item
 * must go through AddItem before AddConfigItem or its siblings can refer to it by ID.
 */
using System.Runtime.InteropServices;
using TPO.Command;
using TPO.Config;
using TPO.Data;
using TPO.Information;
using TPO.Journal;
using TPO.State;

namespace TPO
{
    internal class TPO_Meter
    {
        /// <summary>
        /// These tree sections run parallel to the typed sections and hold the same item objects,
        /// placed under parent indexes.
        /// </summary>
        private Section commandTree;
        private Section configTree;
        private Section dataTree;
        private Section journalTree;
        private Section stateTree;

        public JournalSection Journal;

        public ConfigSection Config;
        public DataSection Data;

        public Info Info;

        public CommandSection Command;
        public StateSection State;

        public ITPO_Time Time;

        /// <summary>
        /// The function tree gets items by looking up their IDs in the typed sections, so one
        /// object can sit in two trees.
        /// </summary>
        public Section FuncSection;

        /// <summary>
        /// Every section is created here, so no field is null before items are added; Time defaults
        /// to TimeSimple.
        /// </summary>
        public TPO_Meter()
        {
            FuncSection = new Section();
            Info = new Info();
            State = new StateSection();
            Config = new ConfigSection();
            Data = new DataSection();
            Journal = new JournalSection();
            Command = new CommandSection();

            Time = new TimeSimple();

            commandTree = new Section();
            stateTree = new Section();
            configTree = new Section();
            dataTree = new Section();
            journalTree = new Section();
        }

        unsafe public void GetItemsCount(byte sectionType, int* itemsCount)
        {
            // Section codes are 0 for command, 1 config, 2 state, 3 data, 4 journal and 5
            // function. Any other code matches no case, and *itemsCount is left unwritten.
            switch (sectionType)
            {
                case 0:
                    commandTree.GetItemCount(itemsCount);
                    break;
                case 1:
                    configTree.GetItemCount(itemsCount);
                    break;
                case 2:
                    stateTree.GetItemCount(itemsCount);
                    break;
                case 3:
                    dataTree.GetItemCount(itemsCount);
                    break;
                case 4:
                    journalTree.GetItemCount(itemsCount);
                    break;
                case 5:
                    FuncSection.GetItemCount(itemsCount);
                    break;
            }
        }

        unsafe public void GetItemDescription(byte sectionType, int itemID, ITEM_DESC* itemDesc)
        {
            // Uses the same code mapping as GetItemsCount, and an unknown code leaves the
            // descriptor unwritten.
            switch (sectionType)
            {
                case 0:
                    commandTree.GetItemDescription(itemID, itemDesc);
                    break;
                case 1:
                    configTree.GetItemDescription(itemID, itemDesc);
                    break;
                case 2:
                    stateTree.GetItemDescription(itemID, itemDesc);
                    break;
                case 3:
                    dataTree.GetItemDescription(itemID, itemDesc);
                    break;
                case 4:
                    journalTree.GetItemDescription(itemID, itemDesc);
                    break;
                case 5:
                    FuncSection.GetItemDescription(itemID, itemDesc);
                    break;
            }
        }

        unsafe public void GetItemDescription40(byte SsectionType, int itemID, ITEM_DESC40* itemDesc)
        {
            // Uses the same code mapping as GetItemsCount, with the 40-suffixed descriptor; an
            // unknown code writes nothing.
            switch (SsectionType)
            {
                case 0:
                    commandTree.GetItemDescription40(itemID, itemDesc);
                    break;
                case 1:
                    configTree.GetItemDescription40(itemID, itemDesc);
                    break;
                case 2:
                    stateTree.GetItemDescription40(itemID, itemDesc);
                    break;
                case 3:
                    dataTree.GetItemDescription40(itemID, itemDesc);
                    break;
                case 4:
                    journalTree.GetItemDescription40(itemID, itemDesc);
                    break;
                case 5:
                    FuncSection.GetItemDescription40(itemID, itemDesc);
                    break;
            }
        }

        /// <summary>
        /// Both steps are needed: the typed section makes the item findable by ID for the function
        /// tree, and the tree places it under parentIndex.
        /// </summary>
        public void AddItem(StateItem item, int parentIndex)
        {
            State.AddItem(item);
            stateTree.AddItem(item, parentIndex);
        }

        public void AddItem(DataItem item, int parentIndex)
        {
            Data.AddItem(item);
            dataTree.AddItem(item, parentIndex);
        }

        public void AddItem(ConfigItem item, int parentIndex)
        {
            Config.AddItem(item);
            configTree.AddItem(item, parentIndex);
        }

        public void AddItem(JJournal item, int parentIndex)
        {
            Journal.AddItem(item);
            journalTree.AddItem(item, parentIndex);
        }

        public void AddItem(CommandItem item, int parentIndex)
        {
            Command.AddItem(item);
            commandTree.AddItem(item, parentIndex);
        }

        /// <summary>
        /// Looks the item up by ID, so the config must already be in Config. The same object then
        /// appears in both configTree and the function tree.
        /// </summary>
        public void AddConfigItem(int id, int parentIndex)
        {
            FuncSection.AddItem(Config.GetItem(id), parentIndex);
        }

        public void AddCommandItem(int id, int parentIndex)
        {
            FuncSection.AddItem(Command.GetItem(id), parentIndex);
        }

        public void AddStateItem(int id, int parentIndex)
        {
            FuncSection.AddItem(State.GetItem(id), parentIndex);
        }

        public void AddJournalItem(int id, int parentIndex)
        {
            FuncSection.AddItem(Journal.GetItem(id), parentIndex);
        }

        /// <summary>
        /// Unlike AddTreeItem with FUNCTION, this passes the caller's sectionType through, so a
        /// node in the function tree can carry a type other than FUNCTION.
        /// </summary>
        public int AddTreeItemToFunc(int CaptionID, [MarshalAs(UnmanagedType.U1)] bool Visible, int parentTreeIndex, SectionType sectionType)
        {
            return FuncSection.AddTreeItem(CaptionID, Visible, parentTreeIndex, sectionType);
        }

        public int AddTreeItem(int CaptionID, [MarshalAs(UnmanagedType.U1)] bool Visible, int parentTreeIndex,
                               SectionType sectionType)
        {
            // Each case passes its own SectionType constant, so a node's type always matches its
            // tree. An unmatched value returns -1 instead of an index.
            switch (sectionType)
            {
                case SectionType.COMMAND:
                    return commandTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.COMMAND);
                case SectionType.CONFIG:
                    return configTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.CONFIG);
                case SectionType.STATE:
                    return stateTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.STATE);
                case SectionType.DATA:
                    return dataTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.DATA);
                case SectionType.JOURNAL:
                    return journalTree.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.JOURNAL);
                case SectionType.FUNCTION:
                    return FuncSection.AddTreeItem(CaptionID, Visible, parentTreeIndex, SectionType.FUNCTION);
                default:
                    return -1;
            }
            
        }

    }
}
