using ce308;
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;

namespace v2
{
    partial class CLimEItem : ConfigItem
    {
        public unsafe CLimEItem(int idItem)
        {
            bool flag1 = false;
            try
            {
                this.Init(idItem, 0x42a, true);
                this.OldGroup = true;
                // Both editors accept -999999999..999999999; only the first carries the F5 format
                // and serves PAIDE/PAIDI, the second serves LIMAE/LIMAI.
                NumberEditor editor1 = new NumberEditor(-999999999.0, 999999999.0, "F5");
                int num1 = this.AddEditor(editor1);
                NumberEditor editor2 = new NumberEditor(-999999999.0, 999999999.0);
                int num2 = this.AddEditor(editor2);
                for (int num3 = 0; num3 < 2; num3++)
                {
                    ConfigGroup group1 = new ConfigGroup(((num3 == 0) ? 0x42b : 0x42c));
                    group1.AddValue(0x1772);
                    string text1;
                    if (num3 == 0)
                    {
                        text1 = "PAIDE";
                    }
                    else
                    {
                        text1 = "PAIDI";
                    }
                    // Second argument is 0 here but 2 for the other parameter below; the ids 0x42d
                    // and 0x42e are the same in both groups.
                    ConfigParametr parametr2 = new ConfigParametr(0x42d, 0, -1, text1, num3);
                    parametr2.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(this.ReadValue);
                    parametr2.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(this.WriteValue);
                    parametr2.AddEditor(num1);
                    group1.AddParametr(parametr2);
                    string text2;
                    if (num3 == 0)
                    {
                        text2 = "LIMAE";
                    }
                    else
                    {
                        text2 = "LIMAI";
                    }
                    parametr2 = new ConfigParametr(0x42e, 2, -1, text2, num3);
                    parametr2.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(this.ReadValue);
                    parametr2.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(this.WriteValue);
                    parametr2.AddEditor(num2);
                    group1.AddParametr(parametr2);
                    this.AddGroup(group1);
                }
                flag1 = true;
            }
            finally
            {
                if (!flag1)
                {
                    this.Dispose(true);
                }
            }
        }

        // Оплаченная энергия PAIDE/PAIDI и предел LIMAE/LIMAI: NAME() - вещественное
        public unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Builds the read request from the name plus "()", e.g. "PAIDI()", and reads it as a
            // Double, passing the dictionary with the config, group and parameter ids.
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName + "()", IecParamTools.Fmt.Double, 0, false);
        }

        public unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Unlike ReadValue, the bare name is passed, e.g. "LIMAE", together with an empty
            // string.
            IecParamTools.WriteScalar(cValueList, ConfigID, GroupID, ParameterID, sender.paramName, "", IecParamTools.Fmt.Double, 0);
        }
    }
}
