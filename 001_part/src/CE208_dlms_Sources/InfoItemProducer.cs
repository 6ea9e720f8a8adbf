namespace dlms_vers_v1
{
    class InfoItemProducer : TPO.Information.InfoItem
    {
        private string param;
        private string obis;
        private string testText;

        public override void GetReadParam(out string val)
        {
            val = param;
        }

        unsafe public override bool SetReadParam(char* pDesc)
        {
            string[] mas;

            if (dlms_vers.Prot.dll.groupValues.TryGetValue(param.Replace("()", ""), out mas) == false)
                return false;

            TPO.Tools.StrToWchar(mas.Length > 0 ? mas[0] : "", pDesc);
            return true;
        }
    }
}
