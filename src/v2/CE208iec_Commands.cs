/*
 * Builds command items for the device. Each factory creates a CommandItem, adds an editor and
 * passes the returned editor index to a command value. Two command values are defined here: one
 * writes B_SET() in an identified session and closes it, and the other broadcasts the computer
 * clock as CTIME(...)!.
 */
using ce308.AlgProt;
using static ce308.Prot;
using System;
using TPO;
using TPO.Command;
using TPO.Config;

namespace v2
{
    partial class Commands208Iec
    {
        public static CommandItem GetBatItem()
        {
            CommandItem item = new CommandItem(420, 9344, true);
            BatSetCommandValue val = new BatSetCommandValue(9344, item.AddEditor(new SerialNumberEditor(0L, 0L)));
            item.AddValue(val);
            return item;
        }

        public static CommandItem GetEnclearItem()
        {
            CommandItem item = new CommandItem(0x1a3, 9343, true);
            EnclrCommandValue val = new EnclrCommandValue(0x9c6, item.AddEditor(new SerialNumberEditor(0L, 0x10L)));
            item.AddValue(val);
            return item;
        }
        public static CommandItem GetSTAMPItem()
        {
            CommandItem item = new CommandItem(0x1a1, 9345, true);
            StampCommandValue val = new StampCommandValue(0x9c6, item.AddEditor(new SerialNumberEditor(0L, 0x10L)));
            item.AddValue(val);
            return item;
        }

        public static CommandItem GetCortiItem()
        {
            CommandItem item = new CommandItem(0x1a2, 9342, true);
            CortiCommandValue val = new CortiCommandValue(9342, item.AddEditor(new SerialNumberEditor(0L, 0L)));
            item.AddValue(val);
            return item;
        }

        /// <summary>
        /// The relay editor offers three options, with captions 9350..9352 and values 0, 1 and 2,
        /// in that order.
        /// </summary>
        public static CommandItem GetReleItem()
        {
            ReleEditor editor = new ReleEditor();
            editor.AddItem(9350, 0L);
            editor.AddItem(9351, 1L);
            editor.AddItem(9352, 2L);
            CommandItem item = new CommandItem(0x196, 9346, true);
            ReleCommandValue val = new ReleCommandValue(9346, item.AddEditor(editor));
            item.AddValue(val);
            return item;
        }

        private partial class BatSetCommandValue : CommandValue
        {

            public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
            {
                // The session is opened before the write and closed after it, so B_SET() goes out
                // inside its own session.
                dll.OpenSesWhithIdentif(Session, false);
                dll.Write("B_SET()");
                dll.CloseSes();
            }
        }


        private partial class CortiCommandValue : CommandValue
        {
            public override unsafe void ExecuteCommand(SESSION Session, COMMAND_VALUE* pValue)
            {
                DateTime now = DateTime.Now;
                // Local time is sent with two digits per field, so 9:05:07 goes out as
                // "CTIME(09:05:07)!"; the broadcast opens no session first.
                dll.BroadCast(string.Format("CTIME({0:D2}:{1:D2}:{2:D2})!", now.Hour, now.Minute, now.Second));
            }
        }

    }
}
