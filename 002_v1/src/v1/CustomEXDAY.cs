using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    class ExDate
    {
        public int dd;
        public int mm;
        public int gr;

        public ExDate(int dd, int mm, int gr)
        {
            this.dd = dd;
            this.mm = mm;
            this.gr = gr;
        }

        public ExDate(String data)
        {
            if (data == "")
            {
                this.dd = 1;
                this.mm = 1;
                this.gr = 0;
            }
            else
            {
                String[] sdata = data.Split(':', '-', '.', ',');
                this.dd = int.Parse(sdata[0]);
                this.mm = int.Parse(sdata[1]);
                this.gr = int.Parse(sdata[2]);
            }

        }

        public ExDate()
        {

        }

        public Boolean isError()
        {
            if (this.isnull())
            {
                return false;
            }
            return (this.gr == 0);

        }

        public String GetWriteValue()
        {
            if (isnull())
            {
                return "00.00,00";
            }
            return String.Format("{0:D2}.{1:D2},{2:D2}", this.dd, this.mm, this.gr);
        }

        public void SetNull()
        {
            this.dd = 0;
            this.mm = 0;
            this.gr = 0;
        }

        public Boolean isnull()
        {
            if (((this.dd == 1) && (this.mm == 1)) || ((this.dd == 0) && (this.mm == 0)))
            {
                if (this.gr == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static Boolean operator ==(ExDate x, ExDate y)
        {
            if (x.dd == y.dd && x.mm == y.mm && x.gr == y.gr)
            {
                return true;
            }
            return false;
        }

        public static Boolean operator !=(ExDate x, ExDate y)
        {
            return (!(x == y));
        }

    }

    class CExdayParameter
    {
 
        public static int firstIndex = 1;
        public static int count = 12;


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 16;
            for (int i = 0; i < 16; i++)
            {

                if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, i, 0)->isError() == 1)
                {
                    firstIndex = i+2;
                    count--;
                }
            }
            if (count == 0)
            {
                return toRead;
            }

            toRead.Add(String.Format("EXDAY({0},{1},{2})", sender.paramIndex0, firstIndex, count));
            return toRead;

        }

    }

    class CExday307Parameter
    {

        public static int firstIndex = 1;
        public static int count = 12;


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 16;
            for (int i = 0; i < 16; i++)
            {

                if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, i, 0)->isError() == 1)
                {
                    firstIndex = i + 2;
                    count--;
                }
            }
            if (count == 0)
            {
                return toRead;
            }

            toRead.Add(String.Format("EXDAY({0},{1})", firstIndex, count));
            return toRead;

        }

    }


    class ExDateFixed
    {
        public int dd;
        public int mm;
        public int yy;
        public int gr;

        public ExDateFixed(int dd, int mm, int yy, int gr)
        {
            this.dd = dd;
            this.yy = yy;
            this.mm = mm;
            this.gr = gr;
        }

        public ExDateFixed(String data)
        {
            if (data == "")
            {
                this.dd = 1;
                this.mm = 1;
                this.yy = 2000;
                this.gr = 0;
            }
            else
            {
                String[] sdata = data.Split(':', '-', '.', ',');

                this.dd = int.Parse(sdata[0]);
                this.mm = int.Parse(sdata[1]);
                this.yy = int.Parse(sdata[2]) + 2000;
                this.gr = int.Parse(sdata[3]);
            }
        }

        public ExDateFixed()
        {

        }
        public ulong GetSortValue()
        {
            return (ulong)((this.mm * 256 + this.dd) * 65536);
        }

        public void SetNull()
        {
            this.dd = 1;
            this.mm = 1;
            this.yy = 2000;
            this.gr = 0;
        }

        public String GetWriteValue()
        {
            if (isnull())
            {
                return "00.00.00,00"; 
            }
            return String.Format("{0:D2}.{1:D2}.{2:D2},{3}", this.dd, this.mm, (yy<=2000) ?  yy : yy-2000, this.gr);
        }

        public Boolean isnull()
        {
            if (((this.dd == 1) && (this.mm == 1) && (this.yy == 2000)) || ((this.dd == 0) && (this.mm == 0)))
            {
                if ((this.yy == 2000) && (this.gr == 0))
                {
                    return true;
                }
            }
            return false;
        }

        public static Boolean operator ==(ExDateFixed x, ExDateFixed y)
        {
            if (x.dd == y.dd && x.mm == y.mm && x.yy == y.yy && x.gr == y.gr)
            {
                return true;
            }
            return false;
        }

        public static Boolean operator !=(ExDateFixed x, ExDateFixed y)
        {
            return (!(x == y));
        }

        public Boolean IsError()
        {
            if (this.isnull())
            {
                return false;
            }
            return (this.gr == 0);
        }

    }
    public class ExDateFixedSpodes
    {
        public int dd;
        public int mm;
        public int yy;
        public int gr;

        public ExDateFixedSpodes(int dd, int mm, int yy, int gr)
        {
            this.dd = dd;
            this.yy = yy;
            this.mm = mm;
            this.gr = gr;
        }

        public ExDateFixedSpodes(String data)
        {
            if (data == "")
            {
                this.dd = 1;
                this.mm = 1;
                this.yy = 2000;
                this.gr = 0;
            }
            else
            {
                String[] sdata = data.Split(':', '-', '.', ',');

                this.dd = int.Parse(sdata[0]);
                this.mm = int.Parse(sdata[1]);
                this.yy = int.Parse(sdata[2]);
                this.gr = int.Parse(sdata[3]);
            }
        }

        public ExDateFixedSpodes()
        {

        }

        public void SetNull()
        {
            this.dd = 0;
            this.mm = 0;
            this.yy = 0;
            this.gr = 0;
        }

        public String GetWriteValue()
        {
            if (IsNull())
            {
                return "00.00.00,00";
            }
            return String.Format("{0:D2}.{1:D2}.{2:D2},{3}", this.dd, this.mm, (yy <= 2000) ? yy : yy - 2000, this.gr);
        }
        public Boolean IsError()
        {
            if (this.IsNull())
            {
                return false;
            }
            return (this.gr == 0);
        }
        public Boolean IsNull()
        {
            if ((this.dd == 0) && (this.mm == 0) && (this.gr == 0) && (this.yy ==0))
            {
                return true;
            }
            return false;
        }
    }


    class CExdayFixedParameter
    {

        public static int firstIndex = 1;
        public static int count = 64;


        public unsafe static List<String> GetToReadParamSPODES(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 48;
            for (int i = 0; i < 48; i++)
            {

                if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, i, 0)->isError() == 1)
                {
                    firstIndex = i + 2;
                    count--;
                }
            }
            if (count == 0)
            {
                return toRead;
            }


            toRead.Add(String.Format("EXFIX({0},{1},{2})", sender.paramIndex0, firstIndex, count));
            return toRead;

        }
        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 64;
            for (int i = 0; i < 64; i++)
            {

                if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, i, 0)->isError() == 1)
                {
                    firstIndex = i + 2;
                    count--;
                }
            }
            if (count == 0)
            {
                return toRead;
            }


            toRead.Add(String.Format("EXFIX({0},{1},{2})", sender.paramIndex0, firstIndex, count));
            return toRead;

        }

    }
}
