using System;
using Zaltetra.Config;
using Zaltetra.Command;

namespace dlms_vers_v1
{
    class InfoItemConst : Zaltetra.Information.InfoItem
    {
        int valueID;
        public override unsafe void GetReadParam(string* val)
        {
        }

        public override unsafe bool SetReadParam(char* pDesc)
        {
            Module1.GetCaptionDescription(valueID, pDesc, 255);
            return true;
        }

        public override unsafe void GetInfo(SESSION Session, char* pDesc)
        {
            Module1.GetCaptionDescription(valueID, pDesc, 255);
        }

    }

    class InfoItemSimple : Zaltetra.Information.InfoItem
    {
        String param;
        String obis;
        String testText;

        public override unsafe void GetReadParam(string* val)
        {
            *val = param;
        }
        
        public override unsafe bool SetReadParam(char* pDesc)
        {
            String[] data = null;
            if (!dlms_vers.Prot.dll.groupValues.TryGetValue(param.Replace("()", ""), out data))
                return false;

            Zaltetra.Tools.StrToWchar(data.Length == 0 ? "" : data[0], pDesc);
            return true;
        }

    }

    class InfoMODEL : Zaltetra.Information.InfoItem
    {
        String param;
        String obis;

        public override unsafe void GetReadParam(string* val)
        {
            *val = param;
        }

    }

    class InfoSCSD : Zaltetra.Information.InfoItem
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

            String[] parts = (data.Length == 0 ? "" : data[0]).Split(new Char[] { ',' });
            Zaltetra.Tools.StrToWchar(parts[0] + "," + parts[1], pDesc);
            return true;
        }
    }

}
