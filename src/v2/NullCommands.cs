using TPO.Command;

namespace v2
{
    /// <summary>
    /// Команды включения и отключения нагрузки CE308 (МЭК): те же, что у счетчиков DLMS v1
    /// (предоплата CDUSE, ее отмена, отключение CMDCT(8))
    /// </summary>
    class NullCommands
    {
        public static CommandItem GetNullItem()
        {
            // These reuse the v1 builders. The numbers are passed on unchanged, and only the block
            // item names its command, CMDCT(8).
            return v1.CDUSECommandItem.CreatePrepeadItem(421, 5155, true);
        }

        public static CommandItem GetNullCancelItem()
        {
            return v1.CDUSECommandItem.CreatePrepeadCancelItem(422, 5156, true);
        }

        public static CommandItem GetNullBlockItem()
        {
            return v1.SimpleCommandItem.CreateItem(423, 5151, "CMDCT(8)");
        }
    }
}
