/*
 * Builds the configuration tree for one relay output. The constructor stores the relay number and
 * lets the base class initialise. InitRele then registers list, flag, limit and check editors and
 * adds the mode group and the 3106 group, and AddEventGroup adds a group of per-event parameters.
 * Editors are registered before the parameters that use them, because AddEditor returns the ID
 * that a parameter then passes to its own AddEditor call. The relay number is the state shared by
 * all the builders: it removes list choices, picks a three- or two-parameter mode group, and
 * attaches a pre-execution check to each group for relays 1 and 2.
 */
using TPO.Config;

namespace v1
{
    class CReleSpodesItem : ConfigItem
    {
        /// <summary>
        /// Assigned first in the constructor and read by every builder method, which copies it into
        /// its parameters (as a constructor argument or as paramIndex3), so it must be set before
        /// InitRele or AddEventGroup run.
        /// </summary>
        private int relNumb;

        /// <summary>
        /// ID and captionID go to the base Init; relNumber decides which list items, group variant
        /// and availability check are built.
        /// </summary>
        public CReleSpodesItem(int ID, int relNumber, int captionID) : base()
        {
            // success becomes true only after all four steps finish; if any step throws, the
            // finally block disposes the partly built item, and the exception still reaches the
            // caller because there is no catch.
            bool success = false;
            try
            {
                relNumb = relNumber;
                Init(ID, captionID, true);
                // InitRele runs before AddEventGroup, so the mode and 3106 groups are added ahead
                // of the event group.
                InitRele();
                AddEventGroup();
                success = true;
            }
            finally
            {
                if (!success)
                {
                    Dispose(true);
                }
            }
        }

        /// <summary>
        /// Two-parameter variant that InitRele uses when relNumb is 2 or more: it has no 3121
        /// parameter and wires the CRCO34Parametr handlers instead of CRCOParametr.
        /// </summary>
        private unsafe ConfigGroup CreateRCOGroupForRele34(int EditoreModeRele, int EditoreEventTM0, int AckRetKey)
        {
            ConfigParametr cOModeConfig = new ConfigParametr(3122, 2, 1, "", this.relNumb);

            ConfigParametr cOEventConfig1 = new ConfigParametr(3120, 2, 1, "", this.relNumb);

            ConfigGroup group = new ConfigGroup(3105);
            group.AddValue(6002);

            // Each parameter gets all four handlers (read, write, get-to-read, set-read-data)
            // bound to the same static class, plus one editor ID passed in by the caller.
            cOEventConfig1.OnRead += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.ReadValue);
            cOEventConfig1.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.WriteValue);
            cOEventConfig1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCO34Parametr.GetToReadParam);
            cOEventConfig1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.SetReadValue);
            cOEventConfig1.AddEditor(EditoreModeRele);

            cOModeConfig.OnRead += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.ReadValue);
            cOModeConfig.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.WriteValue);
            cOModeConfig.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCO34Parametr.GetToReadParam);
            cOModeConfig.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCO34Parametr.SetReadValue);
            cOModeConfig.AddEditor(AckRetKey);

            group.AddParametr(cOEventConfig1);
            group.AddParametr(cOModeConfig);
            // Only relays 1 and 2 get a pre-execution check, CheckRele2Аvailability for 1 and
            // CheckRele3Аvailability for 2; any other number leaves the group without one.
            if (this.relNumb == 1)
            {
                group.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele2Аvailability);
            }
            else if (this.relNumb == 2)
            {
                group.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele3Аvailability);
            }
            return group;
        }

        /// <summary>
        /// Three-parameter variant that InitRele uses when relNumb is below 2; all three parameters
        /// share the CRCOParametr handlers and differ only in ID and editor: 3120 gets
        /// EditoreModeRele, 3121 gets EditoreEventTM0 and 3122 gets AckRetKey.
        /// </summary>
        private unsafe ConfigGroup CreateRCOGroup(int EditoreModeRele, int EditoreEventTM0, int AckRetKey)
        {
            ConfigParametr cOModeConfig = new ConfigParametr(3122, 2, 1, "", this.relNumb);

            ConfigParametr cOEventConfig2 = new ConfigParametr(3121, 2, 1, "", this.relNumb);

            ConfigParametr cOEventConfig1 = new ConfigParametr(3120, 2, 1, "", this.relNumb);

            ConfigGroup group = new ConfigGroup(3105);
            group.AddValue(6002);

            cOEventConfig1.OnRead += new ConfigParametr.ExecuteValueHandler(CRCOParametr.ReadValue);
            cOEventConfig1.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCOParametr.WriteValue);
            cOEventConfig1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCOParametr.GetToReadParam);
            cOEventConfig1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCOParametr.SetReadValue);
            cOEventConfig1.AddEditor(EditoreModeRele);

            cOEventConfig2.OnRead += new ConfigParametr.ExecuteValueHandler(CRCOParametr.ReadValue);
            cOEventConfig2.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCOParametr.WriteValue);
            cOEventConfig2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCOParametr.GetToReadParam);
            cOEventConfig2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCOParametr.SetReadValue);
            cOEventConfig2.AddEditor(EditoreEventTM0);

            cOModeConfig.OnRead += new ConfigParametr.ExecuteValueHandler(CRCOParametr.ReadValue);
            cOModeConfig.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCOParametr.WriteValue);
            cOModeConfig.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCOParametr.GetToReadParam);
            cOModeConfig.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCOParametr.SetReadValue);
            cOModeConfig.AddEditor(AckRetKey);

            // Parameters are added as 3120, 3121, 3122, which is not the order in which they were
            // constructed.
            group.AddParametr(cOEventConfig1);

            group.AddParametr(cOEventConfig2);

            group.AddParametr(cOModeConfig);

            // Same relay-number check as in the other builders.
            if (this.relNumb == 1)
            {
                group.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele2Аvailability);
            }
            else if (this.relNumb == 2)
            {
                group.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele3Аvailability);
            }

            return group;
        }

        /// <summary>
        /// Builds a one-parameter 3200 group for parameter 3202 with the CRCT_1Parametr handlers;
        /// unlike the 3202 parameter built in InitRele, this one takes the fixed editor ID 3
        /// instead of an ID returned by AddEditor.
        /// </summary>
        private unsafe ConfigGroup CreateRCTGroup(int eSelectStateID, int eNormCloseID)
        {

            ConfigParametr item = new ConfigParametr(3202, 2, 1, "", relNumb);
            ConfigGroup item2 = new ConfigGroup(3200);

            if (relNumb == 1)
            {
                item2.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele2Аvailability);
            }
            else if (relNumb == 2)
            {
                item2.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele3Аvailability);
            }
            item2.AddValue(6002);

            item.OnRead += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.ReadValue);
            item.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.WriteValue);
            item.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCT_1Parametr.GetToReadParam);
            item.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.SetReadValue);
            item.AddEditor(3);

            item2.AddParametr(item);

            return item2;
        }

        /// <summary>
        /// Builds group 5519 with one parameter per event index; all of them share one two-item
        /// list editor, in which item 5508 has value 0 and item 5507 has value 1.
        /// </summary>
        private unsafe void AddEventGroup()
        {
            ListEditor event_editor = new ListEditor();
            event_editor.AddItem(5508, 0L);
            event_editor.AddItem(5507, 1L);

            int event_editor_id = AddEditor(event_editor);

            ConfigGroup rce_gr = new ConfigGroup(5519);
            rce_gr.AddValue(5520);

            if (relNumb == 1)
            {
                rce_gr.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele2Аvailability);
            }
            else if (relNumb == 2)
            {
                rce_gr.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele3Аvailability);
            }

            // Loops i from 0 to 28 but skips 8 and 24–27, leaving 24 parameters: i 0–7, 9–23 and
            // 28.
            for (int i = 0; i < 29; i++)
            {
                if (i == 24 || i == 25 || i == 26 || i == 27)
                    continue;
                int paramId;
                paramId = 5601 + i;
                if (i == 8)
                    continue;
                // For i 6–10 the ID is shifted by 26, so with 8 skipped, i 6, 7, 9 and 10 give
                // 5633, 5634, 5636 and 5637 instead of 5607, 5608, 5610 and 5611; every other i
                // keeps 5601 + i, e.g. i 28 gives 5629.
                if ((i >= 6) && (i <= 10))
                {
                    paramId += 26;
                }

                // The name ignores that shift: 5601 + i - 5600 is i + 1 formatted to two digits,
                // so i 7 is named EVM08 while its ID is 5634. The last argument is -1 here, and
                // the relay number is stored in paramIndex3 instead, next to the raw loop index in
                // paramIndex2.
                ConfigParametr OnEvm = new ConfigParametr(paramId, 2, -1, string.Format("EVM{0:D2}", 5601 + i - 5600), -1);

                OnEvm.OnRead += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_ParametrSPODES.ReadValue);
                OnEvm.OnWrite += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_ParametrSPODES.WriteValue);
                OnEvm.OnGetToRead += new ConfigParametr.GetToReadValueHandler(EVMzz_RELE_ParametrSPODES.GetToReadParam);
                OnEvm.OnSetReadData += new ConfigParametr.ExecuteValueHandler(EVMzz_RELE_ParametrSPODES.SetReadValue);
                OnEvm.paramIndex2 = i;
                OnEvm.paramIndex3 = relNumb;
                OnEvm.AddEditor(event_editor_id);

                rce_gr.AddParametr(OnEvm);
            }

            AddGroup(rce_gr);
        }



        /// <summary>
        /// Registers every editor that the relay groups need, then adds the mode group and group
        /// 3106; the editors must exist before the parameters that name their IDs are built.
        /// </summary>
        private unsafe void InitRele()
        {
            // Choice list with values 0–3; value 1 (item 3151) is offered only when relNumb is
            // below 2, so higher relays see only 0, 2 and 3.
            ListEditor rOpenAddEditor = new ListEditor();
            rOpenAddEditor.AddItem(3150, 0);

            if (relNumb < 2)
            {
                rOpenAddEditor.AddItem(3151, 1);
            }

            rOpenAddEditor.AddItem(3152, 2);
            rOpenAddEditor.AddItem(3153, 3);
            int rOpenAdd_Editor = AddEditor(rOpenAddEditor);

            ListEditor r2 = new ListEditor();
            // Eight items 3170–3177 with values 0–7; its ID goes to the mode group, where only the
            // three-parameter variant attaches it, to parameter 3121.
            for (int i = 0; i < 8; i++)
            {
                r2.AddItem(3170 + i, i);
            }
            int rNum_Editor = AddEditor(r2);

            ListEditor r3 = new ListEditor();
            for (int j = 0; j < 3; j++)
            {
                r3.AddItem(3203 + j, j);
            }
            AddEditor(r3);

            ListEditor rAnMcuId_Editor = new ListEditor();
            // Relay 3 loses item 3206 (value 0) and can only pick value 1 (item 3207); every other
            // relay gets both.
            if (relNumb != 3)
            {
                rAnMcuId_Editor.AddItem(3206, 0);
            }
            rAnMcuId_Editor.AddItem(3207, 1);
            int AnMcuId_Editore = AddEditor(rAnMcuId_Editor);


            FlagListEditor pAckRetEditor = new FlagListEditor();
            pAckRetEditor.AddItem(3141, 1);
            pAckRetEditor.AddItem(3142, 1);
            int AckRet_Editore = AddEditor(pAckRetEditor);




            // The 0–15 range is shared by parameters 3221 and 3224, while the two 0–255 editors
            // are registered separately so that RTC and RTD each get their own editor ID.
            NumbLimitEditor secondNumberEditor_2 = new NumbLimitEditor(0, 15);
            int secondNumber_2Editore = AddEditor(secondNumberEditor_2);
            NumbLimitEditor secondNumberEditor_255_2 = new NumbLimitEditor(0, 255);
            int secondNumberEditor_255_2Editore = AddEditor(secondNumberEditor_255_2);

            NumbLimitEditor secondNumberEditor_255_1 = new NumbLimitEditor(0, 255);
            int secondNumberEditor_255_1Editore = AddEditor(secondNumberEditor_255_1);


            // relNumb below 2 gets the three-parameter mode group and 2 or above gets the
            // two-parameter one; both receive the same three editor IDs.
            if (relNumb < 2)
            {
                AddGroup(CreateRCOGroup(rOpenAdd_Editor, rNum_Editor, AckRet_Editore));
            }
            else
            {
                AddGroup(CreateRCOGroupForRele34(rOpenAdd_Editor, rNum_Editor, AckRet_Editore));
            }

            // Group 3106 collects five parameters for this relay: 3202 with the AnMcuId list, 3221
            // and 3224 with the 0–15 limit, and RTC and RTD with their 0–255 limits.
            ConfigGroup RCT = new ConfigGroup(3106);
            RCT.AddValue(6002);
            if (relNumb == 1)
            {
                RCT.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele2Аvailability);
            }
            else if (relNumb == 2)
            {
                RCT.OnBeforeExecuteGroup += new ConfigGroup.ExecuteGroupHandler(CRCO4SpodesParametr.CheckRele3Аvailability);
            }

            ConfigParametr rtcParam = new ConfigParametr(3202, 2, 1, "", relNumb);
            rtcParam.OnRead += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.ReadValue);
            rtcParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.WriteValue);
            rtcParam.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRCT_1Parametr.GetToReadParam);
            rtcParam.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRCT_1Parametr.SetReadValue);
            rtcParam.AddEditor(AnMcuId_Editore);
            RCT.AddParametr(rtcParam);


            ConfigParametr rton = new ConfigParametr(3221, 2, 3, "", relNumb);
            rton.OnRead += new ConfigParametr.ExecuteValueHandler(CRTPParametr.ReadValue);
            rton.OnWrite += new ConfigParametr.ExecuteValueHandler(CRTPParametr.WriteValue);
            rton.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRTPParametr.GetToReadParam);
            rton.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRTPParametr.SetReadValue);
            rton.AddEditor(secondNumber_2Editore);
            RCT.AddParametr(rton);


            ConfigParametr rtoff = new ConfigParametr(3224, 2, 3, "", relNumb);
            rtoff.OnRead += new ConfigParametr.ExecuteValueHandler(CRTPParametr.ReadValue);
            rtoff.OnWrite += new ConfigParametr.ExecuteValueHandler(CRTPParametr.WriteValue);
            rtoff.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CRTPParametr.GetToReadParam);
            rtoff.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CRTPParametr.SetReadValue);
            rtoff.AddEditor(secondNumber_2Editore);
            RCT.AddParametr(rtoff);


            // RTC and RTD take relNumb + 1 as their index, while the other parameters in this
            // group take relNumb itself; e.g. relay 2 gives index 3.
            ConfigParametr rtc = new ConfigParametr(3222, 2, -1, "RTC", relNumb + 1);
            rtc.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
            rtc.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
            rtc.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametrWithIndex.GetToReadParam);
            rtc.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);
            rtc.AddEditor(secondNumberEditor_255_2Editore);
            RCT.AddParametr(rtc);


            ConfigParametr rtd = new ConfigParametr(3223, 2, -1, "RTD", relNumb + 1);
            rtd.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
            rtd.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
            rtd.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametrWithIndex.GetToReadParam);
            rtd.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);
            rtd.AddEditor(secondNumberEditor_255_1Editore);
            RCT.AddParametr(rtd);

            AddGroup(RCT);


            // A check editor is registered last, after both groups have been added.
            CheckEditor item33 = new CheckEditor();
            AddEditor(item33);
        }


    }
}
