using TPO;
using TPO.Information;

namespace dlms_vers_v1
{
    //модель прибора
    class InfoItemDlmsModel : InfoItem
    {
        private string obis;

        public InfoItemDlmsModel(int captionID, string obis)
        {
            this.captionID = captionID;
            this.obis = obis;
        }

        // Слово модели (десятичное число) разбирается как у СПОДЭС-счетчиков (v1.InfoMODELSPODES)
        public override unsafe void GetInfo(SESSION Session, char* pDesc)
        {
            string text = InfoDlms.ReadText(Session, obis);
            // The text must be a decimal number, or uint.Parse throws. It is passed on as hex.
            // Example: "4660" gives "1234".
            Tools.StrToWchar(v1.InfoMODELSPODES.SetReadValue(uint.Parse(text).ToString("X")), pDesc);
        }
    }
    //модель прибора
    class InfoItemDlmsModelIec : InfoItem
    {
        private string obis;

        public InfoItemDlmsModelIec(int captionID, string obis)
        {
            this.captionID = captionID;
            this.obis = obis;
        }

        // Слово модели (десятичное число) разбирается как комплектация счетчиков МЭК (v1.InfoItemDlmsModelIec)
        public override unsafe void GetInfo(SESSION Session, char* pDesc)
        {
            // Unlike InfoItemDlmsModel, the raw text is passed on without conversion.
            Tools.StrToWchar(v1.InfoItemDlmsModelIec.GetModelCaption(InfoDlms.ReadText(Session, obis)), pDesc);
        }
    }
}
