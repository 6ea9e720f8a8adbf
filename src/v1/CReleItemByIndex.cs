/*
 * Builds the configuration item for one relay, selected by the relay number given to the
 * constructor. The constructor stores that number, calls Init, then adds the relay read/write
 * groups, the DATCF activation group and the event-mask group, and finally subscribes
 * BeforeExecuteItem. Every builder reads relNumb: it decides which options some choice editors
 * offer, which RCO group variant is used, and the index given to each parameter. Editors are
 * registered on the item and attached to parameters by the returned number; some numbers are
 * shared across parameters. A failure during setup disposes the item through the same ok/finally
 * pattern that CJKIItem uses.
 */
using System;
using TPO.Config;
using System.Windows.Forms;

namespace v1
{
    unsafe partial class CReleItemByIndex : ConfigItem
    {
        /// <summary>
        /// Relay number for this item, set once in the constructor; it is passed as the last
        /// ConfigParametr argument, is copied into paramIndex3 of the event parameters, and becomes
        /// relNumb + 1 for RTC and RTD.
        /// </summary>
        int relNumb;
        /// <summary>
        /// Groups are added in the order InitRele, CreateGroupActiv, AddEventGroup; the
        /// OnBeforeExecute handler is subscribed only after all of them succeed.
        /// </summary>
        public CReleItemByIndex(int ID, int relNumber, int captionID)
        {
            bool ok = false;

            try
            {
                // Must be assigned before InitRele and the other builders run, because they all
                // read relNumb when creating editors and parameters.
                relNumb = relNumber;
                Init(ID, captionID, true);

                //группа записи/чтения реле
                InitRele();

                CreateGroupActiv();

                //события реле
                AddEventGroup();
                // If any builder above throws, this line is skipped, so a disposed item never gets
                // the handler.
                this.OnBeforeExecute += new BeforeExecuteItemHendler(BeforeExecuteItem);
                ok = true;
            }
            finally
            {
                if (!ok)
                {
                    // Runs only when setup threw before ok was set; the exception continues to the
                    // caller after disposal.
                    Dispose(true);
                }
            }

        }

        /// <summary>
        /// Variant of the RCO group used when relNumb is 2 or more: it holds parameters 3120 and
        /// 3122 with the CRCO34Parametr handlers.
        /// </summary>
        private ConfigGroup CreateRCOGroupForRele34(int EditoreModeRele, int EditoreEventTM0, int AckRetKey)
        {
            ConfigGroup retVal;
            ConfigParametr p1;
            //группа записи/чтения Реле
            retVal = new ConfigGroup(3105);
            retVal.AddValue(Global.MESSG_STATUS);

            // The empty name and relNumb as the last argument are the same as for the
            // three-parameter variant; only the handler class and parameter count differ.
            ConfigParametr p2 = new ConfigParametr(3120, 2, 1, "", this.relNumb);
            p2.OnRead += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.ReadValue);
            p2.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.WriteValue);
            p2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCO34Parametr.GetToReadParam);
            p2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.SetReadValue);
            p2.AddEditor(EditoreModeRele);

            p1 = new ConfigParametr(3122, 2, 1, "", this.relNumb);
            p1.OnRead += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.ReadValue);
            p1.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.WriteValue);
            p1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCO34Parametr.GetToReadParam);
            p1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.SetReadValue);
            // Parameter 3122 gets the editor passed as the third argument; InitRele passes eDATCL
            // there.
            p1.AddEditor(AckRetKey);

            // Added in the order 3120, then 3122.
            retVal.AddParametr(p2);
            retVal.AddParametr(p1);

            return retVal;
        }

        /// <summary>
        /// RCO group used when relNumb is 0 or 1, with three parameters (3120, 3121, 3122) that
        /// share the CRCOParametr handlers.
        /// </summary>
        private ConfigGroup CreateRCOGroup(int EditoreModeRele, int EditoreEventTM0, int AckRetKey)
        {
            ConfigGroup retVal;
            ConfigParametr p3, p4, p5;
            //группа записи/чтения Реле
            retVal = new ConfigGroup(3105);
            retVal.AddValue(Global.MESSG_STATUS);

            p5 = new ConfigParametr(3120, 2, 1, "", this.relNumb);
            p5.OnRead += new ConfigParametr.ExecuteValueHandler(CRCOParametr.ReadValue);
            p5.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCOParametr.WriteValue);
            p5.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCOParametr.GetToReadParam);
            p5.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCOParametr.SetReadValue);
            p5.AddEditor(EditoreModeRele);

            p4 = new ConfigParametr(3121, 2, 1, "", this.relNumb);
            p4.OnRead += new ConfigParametr.ExecuteValueHandler(CRCOParametr.ReadValue);
            p4.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCOParametr.WriteValue);
            p4.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCOParametr.GetToReadParam);
            p4.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCOParametr.SetReadValue);
            // 3121 is the parameter present here and absent from the two-parameter variant; it
            // takes the second editor argument.
            p4.AddEditor(EditoreEventTM0);

            p3 = new ConfigParametr(3122, 2, 1, "", this.relNumb);
            p3.OnRead += new ConfigParametr.ExecuteValueHandler(CRCOParametr.ReadValue);
            p3.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCOParametr.WriteValue);
            p3.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCOParametr.GetToReadParam);
            p3.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCOParametr.SetReadValue);
            p3.AddEditor(AckRetKey);

            // The parameters are built in the order p5, p4, p3 and added in the same order, giving
            // IDs 3120, 3121, 3122.
            retVal.AddParametr(p5);
            retVal.AddParametr(p4);
            retVal.AddParametr(p3);

            return retVal;
        }

        /// <summary>
        /// Builds a group with a single parameter, 3202, using the CRCT_1Parametr handlers and the
        /// editor from the first argument.
        /// </summary>
        ConfigGroup CreateRCTGroup(int eSelectStateID, int eNormCloseID)
        {
            ConfigGroup retVal;
            ConfigParametr p6;
            //Группа записи/Чтения RTC
            retVal = new ConfigGroup(3200);
            retVal.AddValue(Global.MESSG_STATUS);

            p6 = new ConfigParametr(3202, 2, 1, "", this.relNumb);
            p6.OnRead += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.ReadValue);
            p6.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.WriteValue);
            p6.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCT_1Parametr.GetToReadParam);
            p6.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.SetReadValue);

            p6.AddEditor(eSelectStateID);
            retVal.AddParametr(p6);

            return retVal;
        }

        /// <summary>
        /// Builds a group of four indexed parameters that share one editor and one command name.
        /// </summary>
        private ConfigGroup CreateTimeGroup(string paramName, int ID_Capt, int eID)
        {
            ConfigParametr p;
            ConfigGroup retVal;
            int i;
            int k;

            retVal = new ConfigGroup(ID_Capt);
            retVal.AddValue(Global.MESSG_STATUS);

            // i runs from 3101 to 3104 while k counts down from 4 to 1, so the loop body runs
            // exactly four times.
            for (i = 3101, k = (int)4; k > 0; i++, k--)
            {
                // The index is i - 3100, so the parameters get indices 1 to 4; for example, i =
                // 3103 gives index 3.
                p = new ConfigParametr(i, 2, -1, paramName, i - 3100);
                p.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
                p.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
                p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametrWithIndex.GetToReadParam);
                p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);
                p.AddEditor(eID);
                retVal.AddParametr(p);
            }
            return retVal;
        }

        /// <summary>
        /// Adds one group with the single DATCF parameter; the parameter carries two editors, a
        /// three-way choice and a date editor.
        /// </summary>
        void CreateGroupActiv()
        {
            ConfigParametr p1;
            ConfigGroup gr1;
            ChooseEditor dac = new ChooseEditor();
            // The choice values are 0x00, 0x01 and 0x02.
            dac.AddItem(4635, 0x00);
            dac.AddItem(4636, 0x01);
            dac.AddItem(4637, 0x02);

            int EditoreDac = AddEditor(dac);
            // The date editor uses the format "dd.MM.yy", so a value shows as two-digit day, month
            // and year.
            DateTimeEditor date = new DateTimeEditor("dd.MM.yy");
            int EditoreDateU2 = AddEditor(date);

            gr1 = new ConfigGroup(5509);
            gr1.AddValue(4634);
            gr1.AddValue(451);

            // This parameter uses the ReadValueConf and WriteValueCnfg handlers of
            // CDataActivParameter.
            p1 = new ConfigParametr(4633, 1, 2, "DATCF", 1);
            p1.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValueConf);
            p1.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValueCnfg);
            p1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
            p1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);
            // The editors attach in the order choice first, date second, matching their
            // registration order above.
            p1.AddEditor(EditoreDac);
            p1.AddEditor(EditoreDateU2);
            gr1.AddParametr(p1);

            AddGroup(gr1);
        }

        /// <summary>
        /// Adds the event group: 24 EVM parameters from the loop plus EVM32, all using
        /// EVMzz_RELE_Parametr and the same on/off choice editor.
        /// </summary>
        void AddEventGroup()
        {
            int i;
            ConfigParametr p17, p;
            ConfigGroup gr1;
            ChooseEditor ON_OF_ReleEditor = new ChooseEditor();
            ON_OF_ReleEditor.AddItem(5508, 0x00);
            ON_OF_ReleEditor.AddItem(5507, 0x01);
            int ON_OF_ReleEditore = AddEditor(ON_OF_ReleEditor);

            gr1 = new ConfigGroup(5506);
            gr1.AddValue(5504);
            gr1.AddValue(5505);
            // i covers 0 to 28; skipping 24-27 and 8 leaves 24 iterations that create parameters.
            for (i = 0; i < 29; i++)
            {
                if (((i == 24) || (i == 25) || (i == 26) || (i == 27)))
                    continue;
                // By default the parameter ID is 5601 + i, so i = 0 gives 5601.
                int RealIndex=((int)i + 5601);
                // i = 8 is skipped after RealIndex is computed, so that value is simply discarded.
                if (i == 8)
                    continue;
                // For i from 7 to 10, the ID moves up by 26: i = 7 gives 5634 and i = 10 gives
                // 5637, while i = 8 never gets here.
                if((i+5601>5607) && (i+5601<5612))
                    RealIndex=((int)i + 5601+26);

                // The name always uses i + 1, even when the ID was remapped: i = 7 gets ID 5634
                // but the name "EVM08", and i = 28 gives "EVM29".
                p = new ConfigParametr(RealIndex, 2, -1,
                string.Format("EVM{0:D2}", ((int)i + 5601) - 5600),
                 -1);
                p.OnRead += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_Parametr.ReadValue);
                p.OnWrite += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_Parametr.WriteValue);
                p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(EVMzz_RELE_Parametr.GetToReadParam);
                p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_Parametr.SetReadValue);
                // paramIndex2 holds the zero-based event number, one less than the number in the
                // name.
                p.paramIndex2 = (int)i;//меняем конфигурируемое событие на конкретное (впоследствии понадобится)
                p.paramIndex3 = this.relNumb;

                // The same editor number is attached twice, so both editor slots of the parameter
                // use the one on/off choice.
                p.AddEditor(ON_OF_ReleEditore);
                p.AddEditor(ON_OF_ReleEditore);
                gr1.AddParametr(p);
            }
            // EVM32 is added separately with ID 5632 and keeps the loop's convention, since
            // paramIndex2 31 is its name number minus one.
            p17 = new ConfigParametr(5632, 2, -1, string.Format("EVM{0:D2}", 32), -1);
            p17.OnRead += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_Parametr.ReadValue);
            p17.OnWrite += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_Parametr.WriteValue);
            p17.OnGetToRead += new ConfigParametr.GetToReadValueHandler(EVMzz_RELE_Parametr.GetToReadParam);
            p17.OnSetReadData += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_Parametr.SetReadValue);
            p17.AddEditor(ON_OF_ReleEditore);
            p17.AddEditor(ON_OF_ReleEditore);
            p17.paramIndex2 = 31;
            p17.paramIndex3 = this.relNumb;
            gr1.AddParametr(p17);
            AddGroup(gr1);
        }

        /// <summary>
        /// Registers the relay editors, adds the RCO group variant chosen by relNumb, then adds
        /// group 3106 with the RCT, RTP, RTC and RTD parameters.
        /// </summary>
        void InitRele()
        {
            int j, j1;
            ConfigGroup gr, gr1;
            ConfigParametr p, p1, p3, p4, p5;

            ChooseEditor relTypeControl = new ChooseEditor();
            relTypeControl.AddItem(3150, 0x00);
            // The value 0x01 is offered only for relays 0 and 1; for example, relNumb 2 gives
            // choices 0, 2 and 3.
            if (this.relNumb < 2)
                relTypeControl.AddItem(3151, 0x01);
            relTypeControl.AddItem(3152, 0x02);
            relTypeControl.AddItem(3153, 0x03);
            Int32 eModeType = this.AddEditor(relTypeControl);

            ChooseEditor eventControleEditor = new ChooseEditor();
            // Eight entries pair IDs 3170 to 3177 with values 0 to 7.
            for (j = 0; j < 8; j++)
                eventControleEditor.AddItem(3170 + j, j);

            int eEventControlType = AddEditor(eventControleEditor);// Редактор выбора критерий события

            ChooseEditor selectState = new ChooseEditor();
            // Three entries pair IDs 3203 to 3205 with values 0 to 2.
            for (j = 0; j < 3; j++)
                selectState.AddItem(3203 + j, j);
            int eSelectState = AddEditor(selectState);// Редактор выбора состояния реле

            ChooseEditor normCloseEditore = new ChooseEditor();
            // For relay 3 the value 0x00 is left out, so that editor's only choice is 0x01.
            if (this.relNumb != 3)
                normCloseEditore.AddItem(3206, 0x00);
            normCloseEditore.AddItem(3207, 0x01);
            int eNormClose = AddEditor(normCloseEditore);
            // p5 is created here, before the RCO group, but is added only to group 3106 further
            // down.
            p5 = new ConfigParametr(3202, 2, 1, "", this.relNumb);
            p5.OnRead += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.ReadValue);
            p5.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.WriteValue);
            p5.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCT_1Parametr.GetToReadParam);
            p5.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.SetReadValue);
            p5.AddEditor(eNormClose);

            FlagListEditor dataClockEditor = new FlagListEditor();
            dataClockEditor.AddItem(3141, 1);
            dataClockEditor.AddItem(3142, 1);
            int eDATCL = AddEditor(dataClockEditor);

            // eCheckR is shared by parameters 3221 and 3224; RTC and RTD each get their own
            // OncheckEditor(255, 0) instance.
            OncheckEditor chR = new OncheckEditor(15, 0);
            int eCheckR = AddEditor(chR);

            OncheckEditor ch = new OncheckEditor(255, 0);
            int eCheck = AddEditor(ch);


            OncheckEditor ch1 = new OncheckEditor(255, 0);
            int eCheck1 = AddEditor(ch1);
            //группа записи/чтения Реле
            if (this.relNumb < 2)
            {
                AddGroup(this.CreateRCOGroup(eModeType, eEventControlType, eDATCL));
            }
            else
            {
                AddGroup(this.CreateRCOGroupForRele34(eModeType, eEventControlType, eDATCL));
            }

            gr = new ConfigGroup(3106);
            gr.AddValue(Global.MESSG_STATUS);
            // Group 3106 holds p5, then 3221, 3224, RTC and RTD, in that order.
            gr.AddParametr(p5);

            p3 = new ConfigParametr(3221, 2, 3, "", this.relNumb);
            p3.OnRead += new ConfigParametr.ExecuteValueHandler(CRTPParametr.ReadValue);
            p3.OnWrite += new ConfigParametr.ExecuteValueHandler(CRTPParametr.WriteValue);
            p3.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRTPParametr.GetToReadParam);
            p3.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRTPParametr.SetReadValue);
            p3.AddEditor(eCheckR);
            gr.AddParametr(p3);

            p4 = new ConfigParametr(3224, 2, 3, "", this.relNumb);
            p4.OnRead += new ConfigParametr.ExecuteValueHandler(CRTPParametr.ReadValue);
            p4.OnWrite += new ConfigParametr.ExecuteValueHandler(CRTPParametr.WriteValue);
            p4.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRTPParametr.GetToReadParam);
            p4.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRTPParametr.SetReadValue);
            p4.AddEditor(eCheckR);
            gr.AddParametr(p4);

            // RTC and RTD use relNumb + 1 as their index, while the other parameters get relNumb
            // unchanged; relay 0 becomes index 1.
            p = new ConfigParametr(3222, 2, -1, "RTC", this.relNumb + 1);
            p.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
            p.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
            p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametrWithIndex.GetToReadParam);
            p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);

            p.AddEditor(eCheck);
            gr.AddParametr(p);

            p1 = new ConfigParametr(3223, 2, -1, "RTD", this.relNumb + 1);
            p1.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
            p1.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
            p1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametrWithIndex.GetToReadParam);
            p1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);

            p1.AddEditor(eCheck1);
            gr.AddParametr(p1);
            AddGroup(gr);

            OncheckEditor chTemp = new OncheckEditor();
            int eCheckTemp = AddEditor(chTemp);

        }

        // Перед чтением/записью пункта: у этих счётчиков реле всегда есть, признак отсутствия
        // (его ставят проверки других пунктов с тем же ConfigID) сбрасывается
        void BeforeExecuteItem(SESSION Session, byte Action, int ConfigID, System.Collections.Generic.Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Only ConfigID is passed on, so the availability flag is set the same way whatever
            // Action, Session or cValueList hold.
            ConfigParamTools.SetReleAvailable(ConfigID, true);
        }
    }
}
