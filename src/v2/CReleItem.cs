/*
 * Builds the relay configuration item: three groups, each gated by CheckRele, which records
 * through ConfigParamTools whether the meter reports a relay. Editors are registered first and
 * shared by handle; the first group binds three CRCOParametr parameters, the second a contact
 * parameter, two timing parameters and the RTC and RTD values, and the third 24 EVMnn parameters.
 * A failure at any step disposes the item.
 */
using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    class CReleItem : ConfigItem
    {
        /// <summary>
        /// Reads COMPL() and tests bit 0x10: a reply of 16 or 48 gives true, 256 gives false.
        /// int.Parse throws if the reply is not a decimal integer.
        /// </summary>
        private static bool IsRele()
        {
            ce308.Prot.dll.Read("COMPL()");
            return ((int.Parse(ce308.Prot.dll.valuesArr[0]) & 0x10) > 0);
        }

        // Реле счётчика CE308 (одно, RCO01/RCT01/RTP01/RTC01/RTD01 и матрица событий EVMnn); перед каждой
        // группой по COMPL() проверяется, установлено ли реле
        public unsafe CReleItem(int idItem)
        {
            bool flag1 = false;
            try
            {
                this.Init(idItem, 3101, true);
                this.OldGroup = true;

                ListEditor modeList = new ListEditor();
                modeList.AddItem(3150, 0L);
                modeList.AddItem(3151, 1L);
                modeList.AddItem(3152, 2L);
                modeList.AddItem(3153, 3L);
                int eMode = this.AddEditor(modeList);
                ListEditor eventList = new ListEditor();
                // Eight entries, captions 3170..3177 with values 0..7.
                for (int j = 0; j < 8; j++)
                    eventList.AddItem(3170 + j, j);
                int eEvent = this.AddEditor(eventList);
                FlagListEditor flagList = new FlagListEditor();
                flagList.AddItem(3141, 1L);
                flagList.AddItem(3142, 1L);
                int eFlags = this.AddEditor(flagList);
                ListEditor contactList = new ListEditor();
                contactList.AddItem(3206, 0L);
                contactList.AddItem(3207, 1L);
                int eContact = this.AddEditor(contactList);
                int eTime = this.AddEditor(new NumbLimitEditor(0L, 15L));
                int eByte = this.AddEditor(new NumbLimitEditor(0L, 255L));
                ListEditor onOffList = new ListEditor();
                // The order is reversed relative to the captions: 5508 maps to 0 and 5507 to 1.
                onOffList.AddItem(5508, 0L);
                onOffList.AddItem(5507, 1L);
                int eOnOff = this.AddEditor(onOffList);

                ConfigGroup group1 = new ConfigGroup(3105);
                group1.AddValue(6002);
                group1.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CheckRele);
                int[] rcoCaptions = { 3120, 3121, 3122 };
                int[] rcoEditors = { eMode, eEvent, eFlags };
                // Captions and editors are paired by index: 3120 takes the mode list, 3121 the
                // event list, 3122 the flag list.
                for (int i = 0; i < 3; i++)
                {
                    ConfigParametr parametr1 = new ConfigParametr(rcoCaptions[i], 2, 1, "", 0);
                    parametr1.OnRead += new ConfigParametr.ExecuteValueHandler(CRCOParametr.ReadValue);
                    parametr1.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCOParametr.WriteValue);
                    parametr1.AddEditor(rcoEditors[i]);
                    group1.AddParametr(parametr1);
                }
                this.AddGroup(group1);

                ConfigGroup group2 = new ConfigGroup(3106);
                group2.AddValue(6002);
                group2.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CheckRele);
                ConfigParametr parametr2 = new ConfigParametr(3202, 2, 1, "", 0);
                parametr2.OnRead += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.ReadValue);
                parametr2.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.WriteValue);
                parametr2.AddEditor(eContact);
                group2.AddParametr(parametr2);
                for (int i = 0; i < 2; i++)
                {
                    // The two CRTPParametr parameters, captions 3221 and 3224, share the 0..15
                    // editor; 3222 and 3223 go to RTC and RTD below.
                    ConfigParametr parametr3 = new ConfigParametr((i == 0) ? 3221 : 3224, 2, 3, "", 0);
                    parametr3.OnRead += new ConfigParametr.ExecuteValueHandler(CRTPParametr.ReadValue);
                    parametr3.OnWrite += new ConfigParametr.ExecuteValueHandler(CRTPParametr.WriteValue);
                    parametr3.AddEditor(eTime);
                    group2.AddParametr(parametr3);
                }
                for (int i = 0; i < 2; i++)
                {
                    // RTC and RTD use captions 3222 and 3223, last argument 1 and the 0..255
                    // editor, through the indexed hex handler.
                    ConfigParametr parametr4 = new ConfigParametr(3222 + i, 2, -1, (i == 0) ? "RTC" : "RTD", 1);
                    parametr4.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
                    parametr4.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
                    parametr4.AddEditor(eByte);
                    group2.AddParametr(parametr4);
                }
                this.AddGroup(group2);

                ConfigGroup group3 = new ConfigGroup(5506);
                group3.AddValue(5504);
                group3.AddValue(5505);
                group3.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CheckRele);
                // i runs 0..28 but 8 and 24..27 are skipped, leaving 24 parameters.
                for (int i = 0; i < 29; i++)
                {
                    if (i == 8 || (i >= 24 && i <= 27))
                        continue;
                    // For i in 6..10 the caption is shifted by 26: i = 6 gives 5633, i = 10 gives
                    // 5637; otherwise i = 0 gives 5601 and i = 28 gives 5629. The name always
                    // follows i + 1, so i = 28 is EVM29.
                    int captionID = ((i >= 6) && (i <= 10)) ? 5601 + i + 26 : 5601 + i;
                    ConfigParametr parametr5 = new ConfigParametr(captionID, 2, -1, string.Format("EVM{0:D2}", i + 1), -1);
                    parametr5.OnRead += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_Parametr.ReadValue);
                    parametr5.OnWrite += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_Parametr.WriteValue);
                    // paramIndex2 carries the loop index i, not i + 1, and paramIndex3 is 0 for
                    // every entry; each parameter takes the on/off editor twice, as many editors
                    // as the group's two values 5504 and 5505.
                    parametr5.paramIndex2 = i;
                    parametr5.paramIndex3 = 0;
                    parametr5.AddEditor(eOnOff);
                    parametr5.AddEditor(eOnOff);
                    group3.AddParametr(parametr5);
                }
                this.AddGroup(group3);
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

        /// <summary>
        /// Stores the IsRele result against the ConfigID of the running configuration via
        /// SetReleAvailable; a failed COMPL() read or parse throws from here before the group runs.
        /// </summary>
        private static void CheckRele(ConfigGroup sender, SESSION Session, int ConfigID, int GroupID)
        {
            ConfigParamTools.SetReleAvailable(ConfigID, IsRele());
        }
    }
}
