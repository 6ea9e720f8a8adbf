/*
 * Stores a week name as raw bytes. It converts the name from ASCII strings or wide-character
 * pointers, copies it to and from unmanaged buffers, and compares labels byte by byte.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TPO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
namespace dlms_vers_v1
{
    class WeekLabel
    {
        public List<byte> Label;
        public WeekLabel()
        {
            Label = new List<byte>();
        }
        public override string ToString()
        {
            if (Label.Count == 0)
                return "";
            
            string s = Encoding.ASCII.GetString(Label.ToArray());
            // Trailing NUL and space bytes are trimmed only for display. Equals compares the
            // untrimmed bytes, so "A" and "A " padded differ.
            return s.TrimEnd(new char[2] { (char)0, (char)32 });
        }
        void SetWeekLabel(byte[] b)
        {
            Label.Clear();
            Label.AddRange(b);
        }
        public unsafe void SetWeekLabel(byte* buffer, int len)
        {
            Label.Clear();
            for (int i = 0; i < len; i++)
                Label.Add(buffer[i]);
        }
        unsafe public void SetFromWchar(char* value)
        {
            string s = Tools.ToString(value);
            Encoding coder;
            coder = System.Text.Encoding.ASCII;

            // Encoding.ASCII replaces any non-ASCII character with '?', so such names lose
            // information here and in SetFromString.
            SetWeekLabel(coder.GetBytes(s));
            
        }
        public void SetFromString(string value)
        {
            Encoding coder;
            coder = System.Text.Encoding.ASCII;
            SetWeekLabel(coder.GetBytes(value));

        }

        /// <summary>
        /// The length is written first and then the bytes are copied. The caller's buffer must hold
        /// at least Label.Count bytes, since nothing checks its size.
        /// </summary>
        public unsafe void GetWeekLabel(byte* buffer, int* len)
        {

            *len = Label.Count;
            for (int i = 0; i < Label.Count; i++)
            {
                buffer[i] = Label[i];
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Equals(WeekLabel other)
        {
            if (Label.Count != other.Label.Count)
                return false;
            // Two empty labels compare as unequal, so an unnamed season can never be matched to an
            // unnamed week.
            if (Label.Count == 0)
                return false;
            for (int i = 0; i < Label.Count; i++)
            {
                if (Label[i] != other.Label[i])
                    return false;
            }
            return true;
        }

    }
}
