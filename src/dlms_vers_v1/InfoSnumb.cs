/*
 * Fills an information item with one part of a serial number: the technological part when techPart
 * is true, otherwise the number part. With an IEC parameter name, GetReadParam hands the name to
 * the host and SetReadParam takes the answer from groupValues. Without one, GetInfo reads the OBIS
 * object's text over DLMS.
 */
namespace dlms_vers_v1
{
    /// <summary>
    /// Заводской номер: его часть (techPart = false) или технологическая часть (true), по формату номера
    /// (v1.InfoSnumb); читается параметром МЭК param или объектом obis
    /// </summary>
    class InfoSnumb : TPO.Information.InfoItem
    {
        string param;
        string obis;
        string testText;
        bool techPart;

        public InfoSnumb(int captionID, string param, string obis, string testText, bool techPart)
        {
            this.captionID = captionID;
            // IecParam turns text not ending in ")" into an empty string, so param.Length in
            // GetInfo chooses between the IEC path and the DLMS path.
            this.param = InfoDlms.IecParam(param);
            this.obis = obis;
            this.testText = testText;
            this.techPart = techPart;
        }

        public InfoSnumb(int captionID, string param, string obis, bool techPart)
            : this(captionID, param, obis, "", techPart)
        {
        }

        string GetPart(string snumb)
        {
            return techPart ? v1.InfoSnumb.GetTechPart(snumb) : v1.InfoSnumb.GetSnumbPart(snumb);
        }

        public override unsafe void GetReadParam(string* val)
        {
            *val = param;
        }

        public override unsafe bool SetReadParam(char* pDesc)
        {
            string[] data = null;
            // The lookup key is the name without "()", so "SNUMB()" looks up "SNUMB". A missing
            // key, an empty array or a first entry starting with "ERR" returns false and leaves
            // pDesc untouched.
            if (!dlms_vers.Prot.dll.groupValues.TryGetValue(param.Replace("()", ""), out data) || data.Length == 0 || data[0].StartsWith("ERR"))
                return false;

            TPO.Tools.StrToWchar(GetPart(data[0]), pDesc);
            return true;
        }

        public override unsafe void GetInfo(SESSION Session, char* pDesc)
        {
            if (param.Length > 0)
                base.GetInfo(Session, pDesc);
            else
                TPO.Tools.StrToWchar(GetPart(InfoDlms.ReadText(Session, obis)), pDesc);
        }
    }
}
