/*
 * Holds one entry of a group read: the command text to send and the reply length reserved for it.
 * OldGroupReading.CreateCommandList packs these entries into combined GROUP commands.
 */
using System;

namespace GroupIecOld
{
    class GroupReadParam
    {

        private String readParametr;
        private int maxlength;

        public GroupReadParam(String readParametr, int maxlength)
        {
            this.readParametr = readParametr;
            this.maxlength = maxlength;
        }

        public GroupReadParam()
        {
            this.readParametr = "";
            this.maxlength = 0;
        }

        public String ReadParametr
        {
            get { return readParametr; }
            set { readParametr = value; }
        }

        public int Maxlength
        {
            get { return maxlength; }
            set { maxlength = value; }
        }

    }
}
