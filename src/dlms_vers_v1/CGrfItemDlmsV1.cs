/*
 * Models daily tariff schedules. GRAF_DLMS_V1 is a single entry of hh, mm and tt. CGrfItemDlmsV1
 * builds one config group of 32 parameters, each holding 16 time/tariff editor pairs.
 * tarificationNumb decides whether those parameters can be written and picks the active or passive
 * read handler. The static helpers check schedules: IsErrorInGrf looks for conflicting entries in
 * a list, while IsTarifAllNull and IsAllGrfNull scan stored values through
 * ConfigSection.GetValueFomDict.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TPO.Config;

namespace dlms_vers_v1
{
    partial class GRAF_DLMS_V1
    {
        public int tt;
        public int hh;
        public int mm;
        public GRAF_DLMS_V1(int hh, int mm, int tt)
        {
            this.hh = hh;
            this.mm = mm;
            this.tt = tt;
        }
        public GRAF_DLMS_V1()
        {
        }

        /// <summary>
        /// Renders the entry without zero padding: hh 7, mm 5 and tt 2 give "(7:5,2)".
        /// </summary>
        public string GetWriteValue()
        {
            return string.Format("({0}:{1},{2})", hh, mm, tt);
        }

        /// <summary>
        /// True for a non-zero time with tt 0. An all-zero entry is not an error; isnull treats it
        /// as empty.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool isError()
        {
            return (hh != 0 || mm != 0) && tt == 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool isnull()
        {
            return hh == 0 && mm == 0 && tt == 0;
        }

        /// <summary>
        /// Compares the three fields only, and dereferences both operands.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(GRAF_DLMS_V1 x, GRAF_DLMS_V1 y)
        {
            return x.hh == y.hh && x.mm == y.mm && x.tt == y.tt;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(GRAF_DLMS_V1 x, GRAF_DLMS_V1 y)
        {
            return !(x == y);
        }



    }

    partial class CGrfItemDlmsV1 : ConfigItem
    {
        /// <summary>
        /// Zero selects read-only parameters with ReadActivValue. Any other value makes them
        /// read/write with ReadPasivValue.
        /// </summary>
        int tarificationNumb;

        public unsafe CGrfItemDlmsV1(int ID, int tarificationNumb)
        {
            int i;
            bool flag = false;
            try
            {
                this.tarificationNumb = tarificationNumb;
                base.Init(ID, 883, true);
                DateTimeEditor timeEditor = new DateTimeEditor("HH:mm");
                int timeEditorId = AddEditor(timeEditor);
                ListEditor wEditor = new ListEditor();
                // Nine list entries: captions 700 to 708 map to values 0 to 8.
                for (int j = 0; j < 9; j += 1)
                {
                    wEditor.AddItem(j + 700, (long)j);
                }
                int tarifEditorId = AddEditor(wEditor);
                ConfigGroup configGroup = new ConfigGroup(883);
                // Adds 32 value captions in pairs: i = 821 adds 800 and then 821, up to 815 and
                // 836. This matches the 16 editor pairs that each parameter gets below.
                for (i = 821; i <= 836; i += 1)
                {
                    configGroup.AddValue((int)(i - 21));
                    configGroup.AddValue((int)i);
                }
                for (i = 1; i <= 32; i += 1)
                {
                    ParameterAccessType accessType = (tarificationNumb != 0) ? ParameterAccessType.ReadWrite : ParameterAccessType.Read;
                    ConfigParametr paramr = new ConfigParametr(346, accessType, 0);
                    if (tarificationNumb == 0)
                        paramr.OnRead += new ConfigParametr.ExecuteValueHandler(ReadActivValue);
                    else
                        paramr.OnRead += new ConfigParametr.ExecuteValueHandler(ReadPasivValue);

                    // WriteValue and BeforeWrite are attached whether or not the parameter is
                    // read-only.
                    paramr.OnWrite += new ConfigParametr.ExecuteValueHandler(WriteValue);
                    paramr.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(BeforeWrite);
                    // Each parameter gets 16 time/tariff editor pairs, 32 editors in all, in the
                    // same order as the value captions.
                    for (int j = 1; j <= 16; j += 1)
                    {
                        paramr.AddEditor(timeEditorId);
                        paramr.AddEditor(tarifEditorId);
                    }
                    configGroup.AddParametr(paramr);
                }
                base.AddGroup(configGroup);
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Reads the 16 time/tariff pairs of schedule GrfID at value indexes 0/1, 2/3, up to 30/31.
        /// Returns true only if every pair is all zero. A missing time value returns false, so
        /// absent data never counts as empty, and only the time pointer is checked for null before
        /// GetFromValue.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe static bool IsTarifAllNull(int ConfigID, int GroupID, int GrfID, Dictionary<string, System.IntPtr> cValueList)
        {
            int i;
            VALUE* time;
            VALUE* tarifItem;
            GRAF_DLMS_V1 grf = new GRAF_DLMS_V1();
            i = 0;
            do
            {
                time = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i);
                if (time == null)
                    return false;
                tarifItem = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i + 1);
                grf.GetFromValue(tarifItem, time);
                if (!grf.isnull())
                    return false;
                i = i + 2;
            }
            while (i < 32);
            return true;
        }

        /// <summary>
        /// Reports a conflict when two non-empty entries share hh and mm but differ in tt, for
        /// example (8:00,1) and (8:00,2). Identical duplicates and empty entries pass, and lists of
        /// zero or one entry give false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private static bool IsErrorInGrf(List<GRAF_DLMS_V1> grfList)
        {
            GRAF_DLMS_V1 grf1, grf2;
            int j;
            for (int i = 0; i < grfList.Count - 1; i += 1)
            {
                grf1 = grfList[i];
                if (!grf1.isnull())
                {
                    j = i + 1;
                    if (i + 1 < grfList.Count)
                    {
                        do
                        {
                            grf2 = grfList[j];
                            if (!grf2.isnull() && grf1.hh == grf2.hh && grf1.mm == grf2.mm && grf1.tt != grf2.tt)
                                return true;

                            j = j + 1;
                        }
                        while (j < grfList.Count);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An empty list counts as all null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private static bool IsAllNull(List<GRAF_DLMS_V1> grfsList)
        {
            for (int i = 0; i < grfsList.Count; i += 1)
            {
                if (!grfsList[i].isnull())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks schedules 0 to 31. Any schedule that has a non-zero entry or a missing time value
        /// makes the result false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private static bool IsAllGrfNull(int ConfigID, int GroupID, Dictionary<string, System.IntPtr> cValueList)
        {
            for (int i = 0; i < 32; i += 1)
            {
                if (!IsTarifAllNull(ConfigID, GroupID, i, cValueList))
                {
                    return false;
                }
            }
            return true;
        }


    }
}
