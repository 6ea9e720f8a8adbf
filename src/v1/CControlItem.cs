/*
 * Builds the control item from one shared set of editors and six groups: BILNG, TAVER, the seven
 * MDENR fields, the CTE and CEN values and the LEN limits. Each parameter is wired to the handler
 * class that formats its device command. The group number given to the constructor decides the
 * layout in every builder. Group 0 gives writable parameters with unindexed commands, and any
 * other group gives indexed ones with the Read flag or no flags. InitBuff creates the editors
 * first, so their returned IDs can be attached to parameters in the group builders.
 */
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    partial class CControlItem : ConfigItem
    {
        /// <summary>
        /// Group number from the constructor. 0 selects writable parameters and unindexed commands,
        /// and any other value selects the indexed, non-writable variant.
        /// </summary>
        private int group;

        public CControlItem(int idItem, int group)
            : base()
        {
            // If Init or InitBuff throws, ok stays false, so the finally block disposes the partly
            // built item before the exception propagates.
            bool ok = false;
            try
            {
                Init(idItem, (int)TPOCaptionEnum.TPOCaption_Control, true);
                // Must be set before InitBuff, because every group builder reads it.
                this.group = group;
                InitBuff();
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

        // Редакторы и группы пункта: подсветка, время усреднения, контроль по энергии, тарифы ЦТЭ/ЦЕН, лимиты LEN
        unsafe private void InitBuff()
        {
            // AddEditor returns an ID, and parameters later refer to the editor by that ID through
            // their own AddEditor(id).
            int eBILNG_ID = AddEditor(new NumbLimitEditor(0, 255));

            ListEditor taver = new ListEditor();
            // The stored value is the minute count. Each minute value is paired with the caption
            // at the same position in taverCaptions, so both arrays must keep the same length.
            int[] taverMinutes = { 3, 5, 10, 15, 30, 60 };
            int[] taverCaptions = { 9130, 9131, 9132, 9133, 9134, 9136 };
            for (int i = 0; i < taverMinutes.Length; i++)
                taver.AddItem(taverCaptions[i], taverMinutes[i]);
            int eTAVER_ID = AddEditor(taver);

            ListEditor check = new ListEditor();
            // Two-choice list: caption LCTLB_MAIN_PROG stores 0, and the caption one below it
            // stores 1.
            check.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG, 0);
            check.AddItem((int)TARIF_CAPTION.LCTLB_MAIN_PROG - 1, 1);
            int eCheck_ID = AddEditor(check);

            ListEditor energy = new ListEditor();
            energy.AddItem((int)TARIF_CAPTION.LCTLB_ENERG, 0);
            energy.AddItem((int)TARIF_CAPTION.LCTLB_ENERG + 1, 1);
            int eModeEnergy_ID = AddEditor(energy);

            ListEditor heap = new ListEditor();
            // Eleven entries: caption HCL0+i stores i, so the values run from 0 to 10.
            for (int i = 0; i < 11; ++i)
                heap.AddItem((int)TARIF_CAPTION.HCL0 + i, i);
            int eHeapEnergy_ID = AddEditor(heap);

            // Editor precision matches the divisor given to the CTE and CEN parameters below. CTE
            // values are divided by 1000 and shown with three decimals; CEN values are divided by
            // 100 and shown with two.
            int eCTE_ID = AddEditor(new NumberEditor(0, 1000000, "F3"));
            int eCEN_ID = AddEditor(new NumberEditor(0, 10000000, "F2"));
            int eLEN_ID = AddEditor(new NumberEditor(0, 9999.999, "F3"));

            // Groups are registered in this order.
            AddGroup(CreateGroupBILNG(eBILNG_ID));
            AddGroup(CreateGroupTAVER(eTAVER_ID));
            AddGroup(CreategroupMDENR(eCheck_ID, eModeEnergy_ID, eHeapEnergy_ID));
            AddGroup(CreateGroupCTE(eCTE_ID));
            AddGroup(CreateGroupCEN(eCEN_ID));
            AddGroup(CreateGroupLEN(eLEN_ID));
        }
        unsafe private ConfigGroup CreateGroupBILNG(int eBILNG_ID)
        {
            ConfigParametr parLightTimer;

            ConfigGroup gr = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_LightTimer);
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionControl);

            // -1 makes CBILNGParametr send BILNG(), and 1 makes it send BILNG(1).
            int flag1 = group == 0 ? -1 : 1;
            int flag2 = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : (int)(TPOParametrFlags.Read);

            parLightTimer = new ConfigParametr((int)TPOEnumParam.TPOParam_BILNG, (byte)flag2, -1, "BILNG", flag1);
            parLightTimer.OnRead += new ConfigParametr.ExecuteValueHandler(CBILNGParametr.ReadValue);
            parLightTimer.OnWrite += new ConfigParametr.ExecuteValueHandler(CBILNGParametr.WriteValue);
            parLightTimer.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CBILNGParametr.GetToReadParam);
            parLightTimer.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CBILNGParametr.SetReadValue);
            parLightTimer.AddEditor(eBILNG_ID);
            gr.AddParametr(parLightTimer);

            return gr;
        }
        unsafe private ConfigGroup CreateGroupTAVER(int eTAVER_ID)
        {

            ConfigParametr parTimeForGetParam;

            ConfigGroup gr = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_TimeForGetParam);
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionControl);

            // Same group-dependent index and flag choice as for BILNG, but these handlers come
            // from CHexParametr.
            int id1 = group == 0 ? -1 : 1;
            int flag2 = group == 0 ? (byte)(TPOParametrFlags.WriteAndOnReady) : (byte)(TPOParametrFlags.Read);

            parTimeForGetParam = new ConfigParametr((int)TPOEnumParam.TPOParam_TAVER, (byte)flag2, -1, "TAVER", id1);
            parTimeForGetParam.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            parTimeForGetParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            parTimeForGetParam.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            parTimeForGetParam.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            parTimeForGetParam.AddEditor(eTAVER_ID);
            gr.AddParametr(parTimeForGetParam);

            return gr;
        }
        unsafe private ConfigGroup CreategroupMDENR(int eCheck_ID, int eModeEnergy_ID, int eHeapEnergy_ID)
        {
            ConfigParametr parTimeForGetParam;
            ConfigGroup gr = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_GroupEnergy);
            gr.isOneBefore = true;
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionControl);
            // Creates seven consecutive parameters starting at TPOParam_MDENR_TARSUM.
            // CMDENR_Parametr reads the reply field whose index equals the ParameterID, and
            // parameters with an ID above 0 request no command of their own.
            for (int i = 0; i < 7; i++)
            {
                // Here the index is 0 rather than -1, because CMDENR_Parametr tests for 0 to
                // choose the bare MDENR() form. Nonzero groups get MDENR(1) and flags 0.
                int read1 = group == 0 ? 0 : 1;
                int read2 = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : 0;

                parTimeForGetParam = new ConfigParametr((int)TPOEnumParam.TPOParam_MDENR_TARSUM + i, (byte)read2, 0, "MDENR", read1, 0, 0, false);
                parTimeForGetParam.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.BeforWriteValue);
                parTimeForGetParam.OnRead += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.ReadValue);
                parTimeForGetParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.WriteValue);
                parTimeForGetParam.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CMDENR_Parametr.GetToReadParam);
                parTimeForGetParam.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.SetReadValue);
                // Fields 0 to 4 use the two-choice check list, field 5 uses the energy mode list,
                // and field 6 uses the 0..10 list.
                switch (i)
                {
                    case 5:
                        parTimeForGetParam.AddEditor(eModeEnergy_ID);
                        break;
                    case 6:
                        parTimeForGetParam.AddEditor(eHeapEnergy_ID);
                        break;
                    default:
                        parTimeForGetParam.AddEditor(eCheck_ID);
                        break;
                }
                gr.AddParametr(parTimeForGetParam);
            }

            return gr;
        }
        unsafe private ConfigGroup CreateGroupCTE(int eCTE_ID)
        {
            ConfigParametr par;
            ConfigGroup gr = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_GroupCont);
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionControl);

            int read = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : 0;
            int iNum = group == 0 ? -1 : 1;
            // Creates eight parameters, CTE_1 to CTE_8, each with the name CTE and an index from 1
            // to 8, which CDoubleDecConfigParametrWithIndex formats as CTE01 to CTE08. Group 0
            // passes -1, so the command carries no address. 1000 is the divisor, so a device value
            // of 12345 is shown as 12.345.
            for (int i = (int)TPOEnumParam.TPOParam_CTE_1; i <= (int)TPOEnumParam.TPOParam_CTE_8; i++)
            {
                par = new ConfigParametr(i, (byte)read, -1, "CTE", i - (int)TPOEnumParam.TPOParam_CTE_1 + 1, iNum, 1000, false);
                par.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.ReadValue);
                par.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.WriteValue);
                par.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleDecConfigParametrWithIndex.GetToReadParam);
                par.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.SetReadValue);
                par.AddEditor(eCTE_ID);
                gr.AddParametr(par);
            }
            
            return gr;
        }
        unsafe private ConfigGroup CreateGroupCEN(int eCTE_ID)
        {
            ConfigParametr par;
            ConfigGroup gr = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_GroupNone);
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionControl);

            int read = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : 0;
            int iNum = group == 0 ? -1 : 1;
            // Same pattern from CENT to CENP, with divisor 100. The first parameter becomes CEN01,
            // and a device value of 12345 is shown as 123.45.
            for (int i = (int)TPOEnumParam.TPOParam_CENT; i <= (int)TPOEnumParam.TPOParam_CENP; i++)
            {
                par = new ConfigParametr(i, (byte)read, -1, "CEN", i - (int)TPOEnumParam.TPOParam_CENT + 1, iNum, 100, false);
                par.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.ReadValue);
                par.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.WriteValue);
                par.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleDecConfigParametrWithIndex.GetToReadParam);
                par.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.SetReadValue);
                par.AddEditor(eCTE_ID);
                gr.AddParametr(par);
            }

            return gr;
        }
        unsafe private ConfigGroup CreateGroupLEN(int eLEN_ID)
        {
            ConfigParametr par;
            // Unlike the other groups, this one uses the status caption.
            ConfigGroup gr = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_GroupStatus);
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionStatus);

            int write = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : 0;
            int iNum = group == 0 ? -1 : 1;

            for (int i = (int)TPOEnumParam.TPOParam_LEN_1; i <= (int)TPOEnumParam.TPOParam_LEN_3; i++)
            {
                // The index is built into the name as two hex digits, so LEN_1 to LEN_3 become
                // LEN01 to LEN03, and iNum is the only index passed.
                par = new ConfigParametr(i, (byte)write, -1, string.Format("LEN{0:X2}", i - (int)TPOEnumParam.TPOParam_LEN_1 + 1), iNum);
                par.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.ReadValue);
                par.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.WriteValue);
                par.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleParametr.GetToReadParam);
                par.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.SetReadValue);
                par.AddEditor(eLEN_ID);
                gr.AddParametr(par);
            }
            
            return gr;
            
        }
    }
}
