/*
 * Builds a request from text "DataID;Tariff;date". Any missing or unparsable field throws, and
 * fields after the third are ignored.
 */
using System;

namespace TPO
{
    public class ReadReq
    {
        public int DataID;
        public int Tariff;
        public ValueType DT;

        public ReadReq(String str)
        {            
            String[] sBuffer;
            sBuffer = str.Split(';');
            DataID = Int32.Parse(sBuffer[0]);
            Tariff = Int32.Parse(sBuffer[1]);
            DateTime dt = DateTime.Parse(sBuffer[2]);
            DT = dt;
        }
    }
}
