using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    class GRAF
    {
        public int tt;
        public int hh;
        public int mm;


        public GRAF(int hh, int mm, int tt)
        {
            this.hh = hh;
            this.mm = mm;
            this.tt = tt;
        }

        public GRAF(string data)
        {
            if (data == "")
            {
                this.hh = 0;
                this.mm = 0;
                this.tt = 0;
            }
            else
            {
                String[] sdata = data.Split(':', '-', '.', ',');
                this.hh = int.Parse(sdata[0]);
                this.mm = int.Parse(sdata[1]);
                this.tt = int.Parse(sdata[2]);
            }

        }

        public GRAF()
        {

        }
        public String GetWriteValue()
        {
            return String.Format("({0}:{1},{2})", this.hh, this.mm, this.tt);
        }

        public Boolean isnull()
        {
            if (this.hh == 0 && this.mm == 0 && this.tt == 0)
            {
                return true;
            }
            return false;
        }

        public static Boolean operator ==(GRAF x, GRAF y)
        {
            if (x.hh == y.hh && x.mm == y.mm && x.tt == y.tt)
            {
                return true;
            }
            return false;
        }

        public static Boolean operator !=(GRAF x, GRAF y)
        {
            return (!(x == y));
        }

    }

    class CGrfParameter
    {

        public static int[] indexes = new int[32];
        public static int[] counts = new int[32];

        public static bool IsAllGrfNull(int ConfigID, int GroupID, Dictionary<String, IntPtr> cValueList)
        {
            int grfID;
            for (grfID = 0; grfID < 32; grfID++)
            {
                if (!IsTarifAllNull(ConfigID, GroupID, grfID, cValueList))
                {
                    return false;
                }
            }

            return true;
        }

        public unsafe static Boolean IsAllNull(List<GRAF> grfsList)
        {
            int i;
            for (i = 0; i < grfsList.Count; i++)
            {
                if (!grfsList[i].isnull())
                {
                    return false;
                }

            }
            return true;
        }

        public static Boolean IsErrorInGrf(List<GRAF> grfList)
        {
            int i;
            for (i = 0; i < grfList.Count - 1; i++)
            {
                GRAF firstGRF = grfList[i];
                if (firstGRF.isnull())
                {
                    continue;
                }
                for (int j = i + 1; j < grfList.Count; j++)
                {
                    GRAF secondGRF = grfList[j];
                    if (secondGRF.isnull())
                    {
                        continue;
                    }
                    if (firstGRF.hh == secondGRF.hh && firstGRF.mm == secondGRF.mm && firstGRF.tt != secondGRF.tt)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        public unsafe static Boolean IsTarifAllNull(int ConfigID, int GroupID, int GrfID, Dictionary<String, IntPtr> cValueList)
        {
            int i;
            GRAF tgraf = new GRAF();
            for (i = 0; i < 31; i = i + 2)
            {
                VALUE* cValue1 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i);
                if (cValue1 == null)
                {
                    return false;
                }
                VALUE* cValue2 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i + 1);
                tgraf.GetFromValue(cValue2, cValue1);
                if (!tgraf.isnull())
                {
                    return false;
                }

            }
            return true;
        }

        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> toRead = new List<String>();
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 31)->isError() == 1)
            {
                return toRead;
            }


            indexes[ParameterID] = 1;
            counts[ParameterID] = 16;

            for (int i = 0; i < 16; i++)
            {
                if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2)->isError() == 1)
                {
                    indexes[ParameterID] = i + 2;
                    counts[ParameterID]--;
                }
            }
            if (counts[ParameterID] == 0)
            {
                return toRead;
            }

            toRead.Add(String.Format("GRF{0:D2}({1},{2},{3})",ParameterID+1, sender.paramIndex0, indexes[ParameterID],counts[ParameterID]));

            return toRead;

        }
    }

    class CGrf307Parameter
    {
        public static int[] indexes = new int[32];
        public static int[] counts = new int[32];


        public unsafe static List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> toRead = new List<String>();
            if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 31)->isError() == 1)
            {
                return toRead;
            }


            indexes[ParameterID] = 1;
            counts[ParameterID] = 12;

            for (int i = 0; i < 12; i++)
            {
                if (ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2)->isError() == 1)
                {
                    indexes[ParameterID] = i + 2;
                    counts[ParameterID]--;
                }
            }
            if (counts[ParameterID] == 0)
            {
                return toRead;
            }

            toRead.Add(String.Format("GRF{0:D2}({1},{2})", ParameterID + 1, indexes[ParameterID], counts[ParameterID]));

            return toRead;


        }
    }


}
