/*
 * Parses a season from text fields separated by ':', '-', '.' or ','. It also tests whether the
 * season is empty or incomplete. Fields 0 and 1 give day and month, field 2 goes to gr[6], and
 * fields 3..8 go to gr[0..5].
 */
using System;
using System.Runtime.InteropServices;
namespace dlms_vers_v1
{
    class SesonValue
    {
        public int dd;
        public int mm;
        public int[] gr;


        public SesonValue(string str)
        {
            gr = new int[7];
            // An empty string yields 1 January with all seven groups at 0, which isnull reports as
            // null.
            if (str == "")
            {
                dd = 1;
                mm = 1;

                for (int i = 0; i < 7; ++i)
                    gr[i] = 0;
            }
            else
            {
                char[] mass = new char[4];
                mass[0] = ':';
                mass[1] = '-';
                mass[2] = '.';
                mass[3] = ',';

                // At least nine fields are needed, or massStr[i + 3] throws. For example,
                // "15.03.2,1,1,1,1,1,1" gives dd=15, mm=3, gr[6]=2 and gr[0..5]=1.
                string[] massStr = str.Split(mass);

                dd = Int32.Parse(massStr[0]);
                mm = Int32.Parse(massStr[1]);

                for (int i = 0; i < 6; i++)
                {
                    gr[i] = Int32.Parse(massStr[i + 3]);
                }
                gr[6] = Int32.Parse(massStr[2]);
            }

        }


        /// <summary>
        /// dd and mm stay 0 here, and 0/0 also counts as null in isnull.
        /// </summary>
        public SesonValue()
        {
            gr = new int[7];
            for (int i = 0; i < 7; i++)
                gr[i] = 0;
        }

        public void SetNull()
        {
            dd = 0;
            mm = 0;
            for (int i = 0; i < 7; i++)
                gr[i] = 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool isnull()
        {
            // The date must be 1/1 or 0/0 and none of gr[0..5] may be positive; gr[6] is never
            // checked.
            if ((dd == 1 && mm == 1) || (dd == 0 && mm == 0))
            {
                for (int i = 0; i < 6; i++)
                {
                    if (gr[i] > 0)
                        return false;
                }
                return true;
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool isError()
        {
            if (isnull())
                return false;

            // A non-null season is an error when any of gr[0..5] is 0, for example 15/3 with
            // gr[2]=0.
            for (int i = 0; i < 6; i++)
            {
                if (gr[i] == 0)
                    return true;
            }

            return false;
        }

    }
}
