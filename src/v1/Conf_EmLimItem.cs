/*
 * Builds the energy-limit configuration item. The constructor registers the item under CF_LIMIT_E,
 * then InitBuff creates a decimal editor and two limit groups through CreateGroupLEN, one for
 * import and one for export. It then adds a separate group holding a single PERCE byte parameter.
 * Each parameter gets static read, write, read-list and set-read handlers, so the groups only
 * describe what is exchanged. If construction throws, the partly built item is disposed before the
 * exception is rethrown.
 */
using System;
using TPO.Config;

namespace v1
{
    unsafe class CEnLimItem : ConfigItem
    {
        public CEnLimItem(int idItem)
        {
            try
            {
                Init(idItem, ((int)CONF_ID.CF_LIMIT_E), true);
                InitBuff();
            }
            catch
            {
                // Releases whatever Init or InitBuff had already registered; the bare throw then
                // passes the original exception and its stack on to the caller.
                Dispose(true);
                throw;
            }

        }
        /// <summary>
        /// Создает группу энергетического лимита с учетом направления потока энергии
        /// </summary>
        /// <param name="CaptionId">индикатор заголовка группы конфигурации</param>
        /// <param name="eLEN_ID">индикатор редактора</param>
        /// <param name="groupId">направление потока энергии</param>
        /// <returns></returns>
        public ConfigGroup CreateGroupLEN(int CaptionId, int eLEN_ID, int groupId)
        {

            ConfigGroup confGroup = new ConfigGroup(CaptionId);
            confGroup.isOneBefore = true; confGroup.isStopByGroup = true;
            confGroup.AddValue((int)FormData.HLIMITE);

            int coeff;
            byte Activ;
            // Energy_export selects the passive parameter type and coefficient -1; any other
            // groupId, import included, takes the active branch with coefficient 1.
            if (groupId == (int)CEnergyTarif.Energy_export)
            {
                Activ = TPO.ParamTypes.TPASSIVE;
                coeff = -1;
            }
            else
            {
                Activ = TPO.ParamTypes.TACTIVE;
                coeff = 1;
            }


            // Command ids run consecutively from stLEN, and the same counter builds the tag name
            // in two hex digits, so the three parameters are named LEN01, LEN02 and LEN03.
            int cnt = (int)COMAND.stLEN;
            // The unsigned counter starts at 3 and is pre-decremented in the while test, so the
            // body runs exactly three times.
            uint item = 3;
            do
            {
                ConfigParametr conf_PECNT = new ConfigParametr(cnt, Activ, (int)DataTypeItems.NONE, String.Format("LEN{0:X2}", cnt - (int)COMAND.stLEN + 1), coeff);
                conf_PECNT.isTag = true;
                conf_PECNT.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.ReadValue);
                conf_PECNT.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.WriteValue);
                conf_PECNT.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleParametr.GetToReadParam);
                conf_PECNT.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.SetReadValue);

                conf_PECNT.AddEditor(eLEN_ID);
                confGroup.AddParametr(conf_PECNT);
                cnt++;
            } while (--item > 0);
            return confGroup;
        }
        /// <summary>
        /// Инициализация
        /// </summary>
        public void InitBuff()
        {
            ConfigParametr confParam2;
            ConfigGroup confGroup;
            int doubleEditor;
            int EditorBYTE;
            // Accepts 0 to 9999.999 with three decimals; the one editor id is shared by all six
            // limit parameters of both groups.
            DoubleEditor EditorDouble = new DoubleEditor(0, 9999.999, "F3");
            doubleEditor = AddEditor(EditorDouble);
            // The import and export groups use the same command ids from stLEN; they differ only
            // in caption, parameter type and coefficient sign.
            AddGroup(CreateGroupLEN((int)CAPTION.ELC, doubleEditor, (int)CEnergyTarif.Energy_import));
            AddGroup(CreateGroupLEN((int)CAPTION.ELCA, doubleEditor, (int)CEnergyTarif.Energy_export));




            confGroup = new ConfigGroup((int)CAPTION.PERCE);
            confGroup.AddValue((int)FormData.HLIMITE);
            AddGroup(confGroup);
            ByteEditor EditorBYTE2 = new ByteEditor(0, 255);
            EditorBYTE = AddEditor(EditorBYTE2);
            // A single byte parameter with no coefficient, exchanged through the hex handlers and
            // edited by the 0..255 byte editor registered just above.
            confParam2 = new ConfigParametr((int)COMAND.PERCE, TPO.ParamTypes.TBYTE, (int)DataTypeItems.NONE, "PERCE", (int)DataTypeItems.NONE);
            confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            confParam2.AddEditor(EditorBYTE);
            confGroup.AddParametr(confParam2);
        }
    }
}
