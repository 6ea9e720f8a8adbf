
/*
 * Routes each command query or execution from a numeric command ID to the CommandItem stored under
 * that ID in the section dictionary. The caller's output pointers are passed on unchanged, so the
 * item writes its results straight into caller memory.
 */
namespace TPO.Command
{
    class CommandSection : SectionDict
    {
        /// <summary>
        /// If the stored item is not a CommandItem, the cast throws InvalidCastException. The same
        /// holds for every method below.
        /// </summary>
        public unsafe void GetCommandEditorCount(int CommandID, int * pCount)
        {
            ((CommandItem)base.GetItem(CommandID)).GetEditorCount(pCount);
        }

        public unsafe void GetCommandEditorDesc(int CommandID, int EditorID, EDITOR_DESC * pDesc)
        {
            ((CommandItem)base.GetItem(CommandID)).GetEditorDesc(EditorID, pDesc);
        }

        public unsafe void GetCommandEditorItemDesc(int CommandID, int EditorID, int ItemID, EDITOR_ITEM_DESC * pDesc)
        {
            ((CommandItem)base.GetItem(CommandID)).GetEditorItemDesc(EditorID, ItemID, pDesc);
        }

        public unsafe void GetCommandValueCount(int CommandID, int * pCount)
        {
            ((CommandItem)base.GetItem(CommandID)).GetCommandValueCount(pCount);
        }

        public unsafe void GetCommandValueDesc(int CommandID, int ValueID, COMMAND_VALUE_DESC * pDesc)
        {
            ((CommandItem)base.GetItem(CommandID)).GetCommandValueDesc(ValueID, pDesc);
        }

        /// <summary>
        /// pValue must point to at least Count COMMAND_VALUE records. They are handed to the item
        /// as they are, along with the session.
        /// </summary>
        public unsafe void ExecuteCommand(SESSION Session, int CommandID, COMMAND_VALUE * pValue, uint Count)
        {
            ((CommandItem)base.GetItem(CommandID)).ExecuteCommand(Session, pValue, Count);
        }

        CommandItem GetCommandItem(int CommandID)
        {
            return (CommandItem)base.GetItem(CommandID);
        }
    }
}
