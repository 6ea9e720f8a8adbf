/*
 * Info items for the host's information section: a caption-only item, a simple item read by IEC
 * parameter or DLMS object, a model item, and a two-field item. After a group read, SetReadParam
 * looks up the item's parameter name without "()" in the shared group value table. It then writes
 * text taken from the first entry into the host's wide-char buffer.
 */
using System;
using TPO.Config;
using TPO.Command;

namespace dlms_vers_v1
{
    class InfoItemConst : TPO.Information.InfoItem
    {
        int valueID;
        public override unsafe void GetReadParam(string* val)
        {
        }

        public override unsafe bool SetReadParam(char* pDesc)
        {
            // Both reads write the caption text for valueID into the host buffer, capped at 255.
            Module1.GetCaptionDescription(valueID, pDesc, 255);
            return true;
        }

        public override unsafe void GetInfo(SESSION Session, char* pDesc)
        {
            Module1.GetCaptionDescription(valueID, pDesc, 255);
        }

    }

    class InfoItemSimple : TPO.Information.InfoItem
    {
        String param;
        String obis;
        String testText;

        public InfoItemSimple(int captionID, String param, String obis, String testText)
        {
            this.captionID = captionID;
            this.param = InfoDlms.IecParam(param);
            this.obis = obis;
            this.testText = testText;
        }

        public override unsafe void GetReadParam(string* val)
        {
            *val = param;
        }

        // Параметр МЭК - общим чтением пункта, иначе объект obis по DLMS
        public override unsafe void GetInfo(SESSION Session, char* pDesc)
        {
            // A non-empty parameter is read through the base item's IEC path. An empty one falls
            // back to reading the OBIS object's text over DLMS.
            if (param.Length > 0)
                base.GetInfo(Session, pDesc);
            else
                TPO.Tools.StrToWchar(InfoDlms.ReadText(Session, obis), pDesc);
        }
        
        public override unsafe bool SetReadParam(char* pDesc)
        {
            String[] data = null;
            // The key is the parameter without "()", so a parameter "X()" looks up "X". A missing
            // entry returns false, and an empty entry writes an empty string.
            if (!dlms_vers.Prot.dll.groupValues.TryGetValue(param.Replace("()", ""), out data))
                return false;

            TPO.Tools.StrToWchar(data.Length == 0 ? "" : data[0], pDesc);
            return true;
        }

    }

    class InfoMODEL : TPO.Information.InfoItem
    {
        String param;
        String obis;

        // Модель MODEL() читается по МЭК и показывается разбором v1.InfoMODEL
        public InfoMODEL(int captionID, String param, String obis)
        {
            this.captionID = captionID;
            this.param = param;
            this.obis = obis;
            OnSetReadValue += new SetReadInfoValueHandler(v1.InfoMODEL.SetReadValue);
        }

        public override unsafe void GetReadParam(string* val)
        {
            *val = param;
        }

    }

    class InfoSCSD : TPO.Information.InfoItem
    {
        String param;
        String obis;

        public override unsafe void GetReadParam(string* val)
        {
            *val = param;
        }

        public override unsafe bool SetReadParam(char* pDesc)
        {
            String[] data = null;
            if (!dlms_vers.Prot.dll.groupValues.TryGetValue(param.Replace("()", ""), out data))
                return false;

            // Keeps the first two comma fields, so "12,34,56" gives "12,34". An entry with no
            // comma throws IndexOutOfRangeException.
            String[] parts = (data.Length == 0 ? "" : data[0]).Split(new Char[] { ',' });
            TPO.Tools.StrToWchar(parts[0] + "," + parts[1], pDesc);
            return true;
        }
    }

}
