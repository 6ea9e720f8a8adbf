/*
 * Provides one info item whose value is read through the base InfoItem path when it has an IEC
 * parameter, and otherwise as the text of a DLMS object read by its OBIS code. Parameter queries
 * are answered from a table of group values.
 */
namespace dlms_vers_v1
{
    class InfoItemProducer : TPO.Information.InfoItem
    {
        private string param;
        private string obis;
        private string testText;

        public InfoItemProducer(int captionID, string param, string obis, string testText)
        {
            this.captionID = captionID;
            this.param = InfoDlms.IecParam(param);
            this.obis = obis;
            this.testText = testText;
        }

        // Параметр МЭК - общим чтением пункта, иначе объект obis по DLMS
        public override unsafe void GetInfo(SESSION Session, char* pDesc)
        {
            if (param.Length > 0)
                base.GetInfo(Session, pDesc);
            else
                TPO.Tools.StrToWchar(InfoDlms.ReadText(Session, obis), pDesc);
        }

        public override void GetReadParam(out string val)
        {
            val = param;
        }

        unsafe public override bool SetReadParam(char* pDesc)
        {
            string[] mas;

            // The lookup key is the parameter with every "()" removed. If the key is not in the
            // table the method returns false; if its array is empty, an empty string is written.
            if (dlms_vers.Prot.dll.groupValues.TryGetValue(param.Replace("()", ""), out mas) == false)
                return false;

            TPO.Tools.StrToWchar(mas.Length > 0 ? mas[0] : "", pDesc);
            return true;
        }
    }
}
