using TPO.Command;
using TPO.Config;

namespace v2
{
    /// <summary>
    /// Команды CE308 (МЭК): коррекция времени, прямой доступ, переход на DLMS
    /// </summary>
    class CommandDirectItem
    {
        /// <summary>
        /// Коррекция времени широковещательной командой CTIME(hh:mm:ss)!
        /// </summary>
        public static CommandItem GetCortiItem()
        {
            // Delegates to Commands208Iec so both meter types build the same time-correction item.
            return Commands208Iec.GetCortiItem();
        }

        /// <summary>
        /// Кнопка прямого доступа: отключить/включить DIRBT(0|1)
        /// </summary>
        public static CommandItem GetDirectButtonItem()
        {
            CommandItem item = new CommandItem(440, 1251, true);
            ListEditor editor = new ListEditor();
            // The list values 0 and 1 are substituted into the {0} of DIRBT.
            editor.AddItem(3107, 0L);
            editor.AddItem(3108, 1L);
            item.AddValue(new v1.WriteCommandValue(1251, item.AddEditor(editor), "DIRBT({0})"));
            return item;
        }

        /// <summary>
        /// Время прямого доступа, 0..255: DIRTM(n)
        /// </summary>
        public static CommandItem GetDirectTimeItem()
        {
            CommandItem item = new CommandItem(441, 1252, true);
            // The editor bounds 0..255 limit the value written into DIRTM({0}).
            item.AddValue(new v1.WriteCommandValue(1252, item.AddEditor(new SerialNumberEditor(0L, 255L)), "DIRTM({0})"));
            return item;
        }

        /// <summary>
        /// Переход счетчика на протокол DLMS: DLMS_(1)
        /// </summary>
        public static CommandItem GetToDLMSItem()
        {
            // No editor is attached. The command text is sent exactly as written.
            return v1.SimpleCommandItem.CreateItem(442, 1253, "DLMS_(1)");
        }
    }
}
