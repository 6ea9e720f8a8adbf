/*
 * Builds a configuration item with a DAPON group followed by two groups of four values, 0x3ef
 * named LIMPE and 0x3f0 named LIMPI. DAPON is limited to 0..255 and handled by CGeneralParametr;
 * the eight other parameters share one F3 editor for 0..999999999 and this class's ReadValue and
 * WriteValue. Within a group all four parameters carry the same name and differ only in id,
 * 0x2bd..0x2c0. If construction fails at any step the item disposes itself.
 */
using ce308;
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;

namespace v2
{
    partial class CLimPItem : ConfigItem
    {
        public unsafe CLimPItem(int idItem)
        {
            bool flag1 = false;
            try
            {
                this.Init(idItem, 0x3ee, true);
                this.OldGroup = true;
                NumbLimitEditor editor1 = new NumbLimitEditor(0L, 0xffL);
                int num1 = this.AddEditor(editor1);
                ConfigGroup group1 = new ConfigGroup(0x456);
                group1.AddValue(0x458);
                ConfigParametr parametr2 = new ConfigParametr(0x457, 2, -1, "DAPON");
                parametr2.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
                parametr2.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
                parametr2.AddEditor(num1);
                group1.AddParametr(parametr2);
                this.AddGroup(group1);
                NumberEditor editor2 = new NumberEditor(0.0, 999999999.0, "F3");
                int num2 = this.AddEditor(editor2);
                for (int num3 = 0; num3 < 2; num3++)
                {
                    ConfigGroup group2 = new ConfigGroup(((num3 == 0) ? 0x3ef : 0x3f0));
                    group2.AddValue(0x429);
                    for (int num4 = 0; num4 < 4; num4++)
                    {
                        string text1 = ((num3 == 0) ? "LIMPE" : "LIMPI");
                        // num3 is passed both as the third and the last argument, so LIMPE
                        // parameters get 0 and LIMPI ones get 1 in both places.
                        parametr2 = new ConfigParametr(num4 + 0x2bd, 2, num3, text1, num3);
                        parametr2.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(this.ReadValue);
                        parametr2.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(this.WriteValue);
                        parametr2.AddEditor(num2);
                        group2.AddParametr(parametr2);
                    }
                    this.AddGroup(group2);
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

        // Пределы мощности по тарифам LIMPE()/LIMPI(): "т1,т2,т3,т4" (вещественные), поле = ParameterID
        public unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Fetches the dictionary entry for this config, group and parameter first, then hands
            // it to ReadField with the request LIMPE() or LIMPI().
            IecParamTools.ReadField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", ParameterID, IecParamTools.Fmt.Double, 0, false);
        }

        public unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // The write receives both the request with "()" and the bare name, along with the same
            // field number used by ReadValue.
            IecParamTools.WriteField(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0), sender.paramName + "()", sender.paramName, "", ParameterID, IecParamTools.Fmt.Double, 0);
        }
    }
}
