/*
 * Builds the additional-tariff item: three editors and one group that holds the MDTAR mask, the
 * GETAR tariff number and the EXTAR tariff number. CMDTAR_Parametr handles MDTAR, and CHexParametr
 * handles the other two. Group 0 yields writable parameters; any other group yields read-only ones
 * addressed by an index.
 */
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    class CDopTarifItem : ConfigItem
    {
        /// <summary>
        /// Group number. It must be set before InitDop, which reads it through CreateGroupDopTarif.
        /// </summary>
        int group;
        public CDopTarifItem(int captionID, int idItem, int group)
            : base()
        {
            // If Init or InitDop throws, the finally block disposes the item before the exception
            // leaves the constructor.
            bool ok = false;
            try
            {
                Init(idItem, captionID, true);
                this.group = group;
                InitDop();
                ok = true;
            }
            finally
            {
                if (!ok)
                {
                    Dispose(true);
                }
            }

        }

        private void InitDop()
        {
            ListEditor re3 = new ListEditor();
            // Captions GETAR_1_1 to GETAR_1_8 map to stored values 1 to 8.
            for (int iIndex = (int)TPOParametrEnum.TPOParam_GETAR_1_1; iIndex <= (int)TPOParametrEnum.TPOParam_GETAR_1_8; iIndex++)
            {
                re3.AddItem(iIndex, iIndex - (int)TPOParametrEnum.TPOParam_GETAR_1_1 + 1);
            }

            int id_GETAR = AddEditor(re3);

            ListEditor re = new ListEditor();
            // EXTAR offers 0 as well as 1 to 8, so unlike GETAR it has a zero choice.
            re.AddItem((int)TPOParametrEnum.TPOParam_EXTAR, 0);
            for (int iIndex = (int)TPOParametrEnum.TPOParam_EXTAR_1; iIndex <= (int)TPOParametrEnum.TPOParam_EXTAR_8; iIndex++)
            {
                re.AddItem(iIndex, iIndex - (int)TPOParametrEnum.TPOParam_EXTAR_1 + 1);
            }

            int id_EXTAR = AddEditor(re);

            FlagListEditor p = new FlagListEditor();
            // Adds one flag for each caption from MDTAR_1 to MDTAR_3, each with 1 as its second
            // argument.
            for (int iIndex = (int)TPOParametrEnum.TPOParam_MDTAR_1; iIndex <= (int)TPOParametrEnum.TPOParam_MDTAR_3; iIndex++)
            {
                p.AddItem(iIndex, 1);
            }
            int id_MDTAR = AddEditor(p);

            AddGroup(CreateGroupDopTarif(id_GETAR, id_EXTAR, id_MDTAR));
        }

        unsafe private ConfigGroup CreateGroupDopTarif(int eGETAR_ID, int eEXTAR_ID, int eMDTAR_ID)
        {
            ConfigParametr parCheck1;
            ConfigParametr parCheck2;
            ConfigParametr parCheck3;

            ConfigGroup gr = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_dopTarif);
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionControl);

            // MDTAR receives the group number itself as its index, because CMDTAR_Parametr sends
            // MDTAR() for 0 and MDTAR(n) otherwise. Group 3, for example, gives MDTAR(3).
            int id1 = group;
            int flag1 = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : (int)(TPOParametrFlags.Read);

            parCheck3 = new ConfigParametr((int)TPOEnumParam.TPOParam_MDTAR, (byte)flag1, -1, "", id1);
            parCheck3.OnRead += new ConfigParametr.ExecuteValueHandler(CMDTAR_Parametr.ReadValue);
            parCheck3.OnWrite += new ConfigParametr.ExecuteValueHandler(CMDTAR_Parametr.WriteValue);
            parCheck3.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CMDTAR_Parametr.GetToReadParam);
            parCheck3.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CMDTAR_Parametr.SetReadValue);
            parCheck3.AddEditor(eMDTAR_ID);
            gr.AddParametr(parCheck3);

            // GETAR and EXTAR use the same -1 or 1 index choice as BILNG and TAVER in
            // CControlItem.
            int id2 = group == 0 ? -1 : 1;
            int flag2 = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : (int)(TPOParametrFlags.Read);

            parCheck2 = new ConfigParametr((int)TPOEnumParam.TPOParam_GETAR, (byte)flag2, -1, "GETAR", id2);
            parCheck2.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            parCheck2.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            parCheck2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            parCheck2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            parCheck2.AddEditor(eGETAR_ID);
            gr.AddParametr(parCheck2);


            int id3 = group == 0 ? -1 : 1;
            int flag3 = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : (int)(TPOParametrFlags.Read);

            parCheck1 = new ConfigParametr((int)TPOEnumParam.TPOParam_EXTAR, (byte)flag3, -1, "EXTAR", id3);
            parCheck1.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            parCheck1.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            parCheck1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            parCheck1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            parCheck1.AddEditor(eEXTAR_ID);
            gr.AddParametr(parCheck1);

            return gr;
        }

    }
}
