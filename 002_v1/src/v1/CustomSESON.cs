using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    class SesonValue
    {
        public int dd;
        public int mm;
        public int[] gr;

        public SesonValue(String str)
        {
            this.gr = new int[7];

            if (str == "")
            {
                this.dd = 1;
                this.mm = 1;
                for (int i = 0; i < 7; i++)
                {
                    this.gr[i] = 0;
                }
            }
            else
            {
                String[] parts = str.Split(':', '-', '.', ',');
                this.dd = int.Parse(parts[0]);
                this.mm = int.Parse(parts[1]);
                for (int i = 0; i < 6; i++)
                {
                    this.gr[i] = int.Parse(parts[i + 3]);
                }
                this.gr[6] = int.Parse(parts[2]);
            }
        }

        public SesonValue()
        {

            this.gr = new int[7];
            for (int i = 0; i < 7; i++)
            {
                this.gr[i] = 0;
            }
        }

        public Boolean isError()
        {
            if (this.isnull())
            {
                return false;
            }
            for (int i = 0; i < 6; i++)
            {
                if (this.gr[i] == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetNull()
        {
            this.dd = 1;
            this.mm = 1;
            for (int i = 0; i < 7; i++)
            {
                this.gr[i] = 0;
            }
        }

        public Boolean isnull()
        {
            if (((this.dd == 1) && (this.mm == 1)) || ((this.dd == 0) && (this.mm == 0)))
            {
                for (int i = 0; i < 6; i++)
                {
                    if (this.gr[i] > 0)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public String GetWriteValue()
        {
            if (isnull())
            {
                return "(00.00,00-00-00-00-00-00-00)";
            }
            String gr_part = this.gr[6].ToString("D2") + "-";
            for (int i = 0; i < 6; i++)
            {
                String gr_delimetr;
                if (i != 5)
                {
                    gr_delimetr = "-";
                }
                else
                {
                    gr_delimetr = "";
                }
                gr_part = gr_part + this.gr[i].ToString("D2") + gr_delimetr;
            }

            return String.Format("({0:D2}.{1:D2},{2})", this.dd, this.mm, gr_part);
        }


    }
    class CSesParameter
    {

        public static int firstIndex = 1;
        public static int count = 12;


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 12;
            for (int i = 0; i < 12; i++)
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

            toRead.Add(String.Format("SESON({0},{1},{2})", sender.paramIndex0, firstIndex, count));
            return toRead;

        }

    }


    class CSes307Parameter
    {

        public static int firstIndex = 1;
        public static int count = 12;


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {

            List<string> toRead = new List<String>();

            firstIndex = 1;
            count = 12;
            for (int i = 0; i < 12; i++)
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

            toRead.Add(String.Format("SESON({0},{1})", firstIndex, count));
            return toRead;

        }


    }
}
