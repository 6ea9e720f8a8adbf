using TPO.Command;
using TPO.Config;

namespace v1
{
    /// <summary>
    /// Общее построение пунктов команд
    /// </summary>
    static class CommandItemTools
    {
        /// <summary>
        /// Пункт с одной командой записи и редактором-списком (значения пунктов 0, 1, 2, ...)
        /// </summary>
        public static CommandItem CreateListItem(int id, int captionID, int valueCaptionID, string format, params int[] itemCaptions)
        {
            CommandItem item = new CommandItem(id, captionID, true);
            ListEditor editor = new ListEditor();
            // The value sent is the entry's position: the first caption sends 0 and the second
            // sends 1. Reordering captions changes what is sent.
            for (int i = 0; i < itemCaptions.Length; i++)
                editor.AddItem(itemCaptions[i], i);
            // Example: with "RELE_(2)({0})", choosing the second entry gives "RELE_(2)(1)".
            item.AddValue(new WriteCommandValue(valueCaptionID, item.AddEditor(editor), format));
            return item;
        }

        /// <summary>
        /// Пункт с одной командой записи и числовым редактором (без значения - (0, 0))
        /// </summary>
        public static CommandItem CreateNumberItem(int id, int captionID, int valueCaptionID, string format)
        {
            CommandItem item = new CommandItem(id, captionID, true);
            // The (0, 0) editor is used where no number is entered, or the format ignores it.
            item.AddValue(new WriteCommandValue(valueCaptionID, item.AddEditor(new SerialNumberEditor(0L, 0L)), format));
            return item;
        }
    }

    /// <summary>
    /// Команда без параметра: записывается как есть ("CMDCT(8)")
    /// </summary>
    class SimpleCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, string command)
        {
            // captionID is used as the value caption too. The command string carries no
            // placeholder.
            return CommandItemTools.CreateNumberItem(id, captionID, captionID, command);
        }
    }

    /// <summary>
    /// Отключение/включение реле rele: RELE_(rele)(0|1)
    /// </summary>
    class ReleCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, int rele)
        {
            // The relay number is put into the format at creation, leaving only {0} for the chosen
            // entry.
            return CommandItemTools.CreateListItem(id, captionID, 3134, "RELE_(" + rele + ")({0})", 3107, 3108);
        }
    }

    /// <summary>
    /// Реле по магнитному воздействию (смена режима реле rele): CMDRL(rele)(0|1)
    /// </summary>
    class CMDRCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, int rele)
        {
            return CommandItemTools.CreateListItem(id, captionID, 3136, "CMDRL(" + rele + ")({0})", 3107, 3108);
        }
    }

    /// <summary>
    /// Ручное (кнопкой) отключение/включение реле rele: RELBT(rele)(0|1)
    /// </summary>
    class ReleBtnCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, int rele)
        {
            return CommandItemTools.CreateListItem(id, captionID, 3116, "RELBT(" + rele + ")({0})", 3117, 3118);
        }
    }

    /// <summary>
    /// Реле СПОДЭС: отключено (0), включено (1), готово к включению (2): RELE_(rele)(n)
    /// </summary>
    class ReleSpodesCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, int rele)
        {
            // Three entries, which send 0, 1 and 2.
            return CommandItemTools.CreateListItem(id, captionID, 3134, "RELE_(" + rele + ")({0})", 3855, 3856, 3857);
        }
    }

    /// <summary>
    /// Реле по магнитному воздействию, СПОДЭС: те же команды CMDRL
    /// </summary>
    class CMDRSpodesCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, int rele)
        {
            // Same command, captions and value caption as the plain CMDRL item.
            return CMDRCommandItem.CreateItem(id, captionID, rele);
        }
    }

    /// <summary>
    /// Реле кнопкой, СПОДЭС: те же команды RELBT
    /// </summary>
    class ReleBtnSpodesCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, int rele)
        {
            return ReleBtnCommandItem.CreateItem(id, captionID, rele);
        }
    }

    /// <summary>
    /// Электроплита number: запрет/разрешение ELPL_(number)(0|1)
    /// </summary>
    class ELPLCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, int valueCaptionID, int number)
        {
            return CommandItemTools.CreateListItem(id, captionID, valueCaptionID, "ELPL_(" + number + ")({0})", 3107, 3108);
        }
    }

    /// <summary>
    /// Номер абонента: SUBSC(hex)
    /// </summary>
    class SUBSCCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID)
        {
            // With .NET formatting, {0:X} writes upper-case hex without a prefix, so 255 becomes
            // "SUBSC(FF)".
            return CommandItemTools.CreateNumberItem(id, captionID, 5374, "SUBSC({0:X})");
        }
    }

    /// <summary>
    /// Предоплата: бит 0 параметра CDUSE
    /// </summary>
    class CDUSECommandItem
    {
        public static CommandItem CreatePrepeadItem(int id, int captionID, bool visible)
        {
            return CreateItem(id, captionID, visible, true);
        }

        public static CommandItem CreatePrepeadCancelItem(int id, int captionID, bool visible)
        {
            return CreateItem(id, captionID, visible, false);
        }

        /// <summary>
        /// visible is passed through here, whereas CreateListItem always makes the item visible.
        /// </summary>
        static CommandItem CreateItem(int id, int captionID, bool visible, bool prepaid)
        {
            CommandItem item = new CommandItem(id, captionID, visible);
            // prepaid is true for the set item and false for the cancel item. Both use the same
            // editor.
            item.AddValue(new CdusePrepaidCommandValue(captionID, item.AddEditor(new SerialNumberEditor(0L, 0L)), prepaid));
            return item;
        }
    }

    /// <summary>
    /// Внесение предоплаты: PRPAY(n)
    /// </summary>
    class PRPAYCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID)
        {
            return CommandItemTools.CreateNumberItem(id, captionID, captionID, "PRPAY({0})");
        }
    }

    /// <summary>
    /// Сброс счетчиков CNTCL(1), CNTCL(2) и очистка ПКЭ PKECL()
    /// </summary>
    class CNTCommandItem
    {
        public static CommandItem CreateCnt1Item(int id, int captionID)
        {
            return SimpleCommandItem.CreateItem(id, captionID, "CNTCL(1)");
        }

        public static CommandItem CreateCnt2Item(int id, int captionID)
        {
            return SimpleCommandItem.CreateItem(id, captionID, "CNTCL(2)");
        }

        public static CommandItem CreateClearPKEItem(int id)
        {
            // The caption is fixed at 7595 and is not taken as an argument.
            return SimpleCommandItem.CreateItem(id, 7595, "PKECL()");
        }
    }

    /// <summary>
    /// Закрытие прямого канала: строка command ("!!!!") без сеанса и без ответа
    /// </summary>
    class CloseDirectCommandItem
    {
        public static CommandItem CreateItem(int id, int captionID, string command)
        {
            CommandItem item = new CommandItem(id, captionID, true);
            // Goes through BroadCastCommandValue rather than WriteCommandValue, so the string is
            // not used as a format.
            item.AddValue(new BroadCastCommandValue(captionID, item.AddEditor(new SerialNumberEditor(0L, 0L)), command));
            return item;
        }
    }
}
