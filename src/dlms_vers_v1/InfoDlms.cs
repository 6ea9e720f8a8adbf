namespace dlms_vers_v1
{
    /// <summary>
    /// Общее для пунктов информации DLMS-счетчиков: пункт с именем параметра МЭК ("SNUMB()") читается
    /// текстовой командой (значения - в groupValues, общих с ce308.Prot.dll), пункт только с OBIS - по DLMS
    /// </summary>
    static class InfoDlms
    {
        /// <summary>
        /// Имя параметра МЭК пункта; текст без скобок (например "НЕИЗВЕСТНО") параметром не является - пусто
        /// </summary>
        public static string IecParam(string param)
        {
            // Only text ending in ")" is an IEC parameter. Example: "SNUMB()" is kept, and null
            // gives "".
            return param != null && param.EndsWith(")") ? param : "";
        }

        /// <summary>
        /// Значение атрибута 2 объекта obis (класс 1) текстом, в своем сеансе DLMS
        /// </summary>
        public static string ReadText(SESSION Session, string obis)
        {
            // Opens a session for this single read, so every item read through here costs one open
            // and close.
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            string text = dlms_vers.Prot.dll.dlms_ReaIC1_Str(Session, obis);
            dlms_vers.Prot.dll.dlms_CloseSession(Session);
            return text;
        }
    }
}
