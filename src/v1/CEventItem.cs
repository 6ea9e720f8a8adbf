/*
 * Builds the event item from three shared editors and one event group. The group has a parameter
 * for each EVM number from EVM01 to EVM29, except EVM09 and EVM25 to EVM28, plus EVM32.
 * EVMzz_Parametr handles all of them, and each event parameter carries the same three editors.
 * CreateReactGroup builds a separate group for EVM14, EVM15 and EVM16, handled by CEV_Pred, with
 * one time editor shared by all three.
 */
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    class CEventItem : ConfigItem
    {
        /// <summary>
        /// Assigned before Init and InitPred, because InitPred uses it to choose flags and indexes.
        /// </summary>
        int group;
        public CEventItem(int captionID, int ID, int group)
            : base()
        {
            // If Init or InitPred throws, the finally block disposes the item and the exception
            // propagates.
            bool ok = false;
            try
            {
                this.group = group;
                Init(ID, captionID, true);
                InitPred();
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


        unsafe private ConfigGroup CreateReactGroup(int CaptionID, int EditorTime)
        {
            ConfigParametr parGLASS;
            ConfigParametr parCHASE;
            ConfigParametr parFALL;
            ConfigGroup gr = new ConfigGroup(CaptionID);
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionControl);

            // All three get fixed writable flags and index 0, so CEV_Pred sends the unindexed
            // EVMnn() command whatever the group.
            parCHASE = new ConfigParametr((int)TPOEnumParam.TPOParam_EVM14, (byte)TPOParametrFlags.WriteAndOnReady, -1, "", 0);
            parCHASE.OnRead += new ConfigParametr.ExecuteValueHandler(CEV_Pred.ReadValue);
            parCHASE.OnWrite += new ConfigParametr.ExecuteValueHandler(CEV_Pred.WriteValue);
            parCHASE.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CEV_Pred.GetToReadParam);
            parCHASE.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CEV_Pred.SetReadValue);
            parCHASE.AddEditor(EditorTime);
            gr.AddParametr(parCHASE);

            parGLASS = new ConfigParametr((int)TPOEnumParam.TPOParam_EVM15, (byte)TPOParametrFlags.WriteAndOnReady, -1, "", 0);
            parGLASS.OnRead += new ConfigParametr.ExecuteValueHandler(CEV_Pred.ReadValue);
            parGLASS.OnWrite += new ConfigParametr.ExecuteValueHandler(CEV_Pred.WriteValue);
            parGLASS.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CEV_Pred.GetToReadParam);
            parGLASS.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CEV_Pred.SetReadValue);
            parGLASS.AddEditor(EditorTime);
            gr.AddParametr(parGLASS);

            parFALL = new ConfigParametr((int)TPOEnumParam.TPOParam_EVM16, (byte)TPOParametrFlags.WriteAndOnReady, -1, "", 0);
            parFALL.OnRead += new ConfigParametr.ExecuteValueHandler(CEV_Pred.ReadValue);
            parFALL.OnWrite += new ConfigParametr.ExecuteValueHandler(CEV_Pred.WriteValue);
            parFALL.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CEV_Pred.GetToReadParam);
            parFALL.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CEV_Pred.SetReadValue);
            parFALL.AddEditor(EditorTime);
            gr.AddParametr(parFALL);

            return gr;
        }

        unsafe private void InitPred()
        {
            FlagListEditor p2 = new FlagListEditor();
            // Covers nine captions from HHISH1 to HHISH1+8, leaving HHISH5 out of the flag list.
            for (int iIndex = (int)TPOParametrEnum.TPOParam_HHISH1; iIndex <= (int)TPOParametrEnum.TPOParam_HHISH1 + 8; iIndex++)
            {
                if (iIndex != (int)TPOParametrEnum.TPOParam_HHISH5)
                {
                    p2.AddItem(iIndex, 1);
                }
            }

            int id3 = AddEditor(p2);

            ListEditor re = new ListEditor();
            // Stored values start at 0 here, unlike the 1-based tariff lists: TASEMP1 stores 0.
            for (int iIndex = (int)TPOParametrEnum.TPOParam_TASEMP1; iIndex <= (int)TPOParametrEnum.TPOParam_TASEBR3; iIndex++)
            {
                re.AddItem(iIndex, iIndex - (int)TPOParametrEnum.TPOParam_TASEMP1);
            }

            int id2 = AddEditor(re);


            ListEditor re4 = new ListEditor();
            for (int iIndex = (int)TPOParametrEnum.TPOParam_DATNAL0; iIndex <= (int)TPOParametrEnum.TPOParam_DATNAL7; iIndex++)
            {
                re4.AddItem(iIndex, iIndex - (int)TPOParametrEnum.TPOParam_DATNAL0);
            }

            int id4 = AddEditor(re4);

            // The group is registered first, and its caption values and parameters are added
            // afterwards through the same reference.
            ConfigGroup group5500 = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_EventsID);
            AddGroup(group5500);
            group5500.AddValue((int)TPOCaptionEnum.TPOCaption_EventsACE50Pred);
            group5500.AddValue((int)TPOCaptionEnum.TPOCaption_EventsACE50Pred2);
            group5500.AddValue((int)TPOCaptionEnum.TPOCaption_EventsACE50Pred3);

            // Group 0 gets writable parameters and unindexed commands (-1); other groups get
            // read-only parameters with index 1.
            byte bFlags = group == 0 ? (byte)(TPOParametrFlags.WriteAndOnReady) : (byte)(TPOParametrFlags.Read);


            int iNum1 = group == 0 ? -1 : 1;

            for (int iIndex = (int)TPOParametrEnum.TPOParam_EVM01; iIndex <= (int)TPOParametrEnum.TPOParam_EVM29; iIndex++)
            {
                // EVM25 to EVM28 are skipped here, and EVM09 is skipped by the continue below.
                if ((iIndex != (int)TPOParametrEnum.TPOParam_EVM25) &&
                    (iIndex != (int)TPOParametrEnum.TPOParam_EVM26) &&
                    (iIndex != (int)TPOParametrEnum.TPOParam_EVM27) &&
                    (iIndex != (int)TPOParametrEnum.TPOParam_EVM28)
                    )
                {
                    int eParam = iIndex;
                    if (iIndex == (int)TPOParametrEnum.TPOParam_EVM09)
                    {
                        continue;
                    }
                    // For EVM07 to EVM11, the parameter ID is moved 26 places up while the command
                    // name keeps its own number. EVM10, for example, still sends EVM10 but is
                    // registered as TPOParam_EVM10+26.
                    if (iIndex >= (int)TPOParametrEnum.TPOParam_EVM07 && iIndex <= (int)TPOParametrEnum.TPOParam_EVM11)
                    {
                        eParam = iIndex + 26;
                    }

                    // Position counted from EVM01, so EVM03 gives 3. It names the command and is
                    // also stored in paramIndex3.
                    int dd = iIndex - (int)TPOParametrEnum.TPOParam_EVM01 + 1;
                    // параметр события
                    ConfigParametr parReaction = new ConfigParametr(eParam, bFlags, -1, string.Format("EVM{0:D2}", dd), iNum1);

                    parReaction.OnRead += new ConfigParametr.ExecuteValueHandler(EVMzz_Parametr.ReadValue);
                    parReaction.OnWrite += new ConfigParametr.ExecuteValueHandler(EVMzz_Parametr.WriteValue);
                    parReaction.OnGetToRead += new ConfigParametr.GetToReadValueHandler(EVMzz_Parametr.GetToReadParam);
                    parReaction.OnSetReadData += new ConfigParametr.ExecuteValueHandler(EVMzz_Parametr.SetReadValue);
                    parReaction.paramIndex3 = dd;
                    parReaction.AddEditor(id3);
                    parReaction.AddEditor(id2);
                    parReaction.AddEditor(id4);

                    group5500.AddParametr(parReaction);
                }
            }
            // EVM32 is added after the loop with flags 0 in every group; only its index depends on
            // the group.
            int iNum = group == 0 ? -1 : 1;


            // параметр события
            ConfigParametr parReaction32 = new ConfigParametr((int)TPOParametrEnum.TPOParam_EVM32, 0, -1, string.Format("EVM{0:D2}", 32), iNum);
            parReaction32.OnRead += new ConfigParametr.ExecuteValueHandler(EVMzz_Parametr.ReadValue);
            parReaction32.OnWrite += new ConfigParametr.ExecuteValueHandler(EVMzz_Parametr.WriteValue);
            parReaction32.OnGetToRead += new ConfigParametr.GetToReadValueHandler(EVMzz_Parametr.GetToReadParam);
            parReaction32.OnSetReadData += new ConfigParametr.ExecuteValueHandler(EVMzz_Parametr.SetReadValue);
            parReaction32.paramIndex3 = 32;
            parReaction32.AddEditor(id3);
            parReaction32.AddEditor(id2);
            parReaction32.AddEditor(id4);

            group5500.AddParametr(parReaction32);
        }
    }
}
