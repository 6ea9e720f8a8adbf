/*
 * Builds the configuration item for the limit kept under CF_LIMIT_MIG. InitBuff adds one group
 * whose caption id is that same configuration id, and the group holds two parameters, LIMMP and
 * TIMMP. LIMMP goes through the decimal handlers with a 0..65535 three-decimal editor. TIMMP goes
 * through the hex handlers with a 0..255 byte editor. A failure during construction disposes the
 * item and rethrows.
 */
using TPO.Config;

namespace v1
{
    unsafe class CMigLimItem : ConfigItem
    {
        public CMigLimItem(int idItem)
        {
            try
            {
                Init(idItem, ((int)CONF_ID.CF_LIMIT_MIG), true);
                InitBuff();
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }
        /// <summary>
        /// инициализация
        /// </summary>
        public void InitBuff()
        {
            ConfigParametr confParam, confParam2;
            ConfigGroup confGroup;
            int EcheckId;
            int EditorDouble;
            // Editors are registered on the item first; the parameters below refer to them only
            // through the returned ids.
            DoubleEditor doubleEditor = new DoubleEditor(0, 65535, "F3");
            EditorDouble = AddEditor(doubleEditor);

            confGroup = new ConfigGroup((int)CONF_ID.CF_LIMIT_MIG);
            confGroup.AddValue((int)FormData.HLIMITE);
            AddGroup(confGroup);
            ByteEditor EditorCHECK = new ByteEditor(0, 255);
            EcheckId = AddEditor(EditorCHECK);
            // LIMMP is read, written and edited through the decimal handler set and the decimal
            // editor, so it is handled as a number with three decimals whatever its declared type.
            confParam2 = new ConfigParametr((int)COMAND.LIMMP, TPO.ParamTypes.TBYTE, (int)DataTypeItems.NONE, "LIMMP", (int)DataTypeItems.NONE);
            confParam2.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.ReadValue);
            confParam2.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.WriteValue);
            confParam2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleParametr.GetToReadParam);
            confParam2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.SetReadValue);
            confParam2.AddEditor(EditorDouble);
            confGroup.AddParametr(confParam2);
            // TIMMP uses the hex handlers and the byte editor, which limits input to 0..255.
            confParam = new ConfigParametr((int)COMAND.TIMMP, TPO.ParamTypes.TBYTE, (int)DataTypeItems.NONE, "TIMMP", (int)DataTypeItems.NONE);
            confParam.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            confParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            confParam.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            confParam.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            confParam.AddEditor(EcheckId);
            confGroup.AddParametr(confParam);
        }
    }
}
