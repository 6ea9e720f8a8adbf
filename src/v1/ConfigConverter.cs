/*
 * Defines configuration items that, when constructed, register their editors (choice lists and
 * numeric or date up-downs) and then build groups of ConfigParametr entries that refer to those
 * editors by the IDs AddEditor returns. Each parameter is wired to static handlers for reading,
 * writing, building read commands and applying read data. An item's group number, set in the
 * constructor before any group is built, decides the byte and last constructor argument each
 * parameter gets. The static handler classes turn a parameter's name and index into read commands,
 * and split or join comma-separated fields between a command and the parameter's numbered values.
 * For example, field 5 of a zone reply goes to value ID 6.
 */
using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    using System.Windows.Forms;

    internal partial class CPrfItem : ConfigItem
    {
        /// <summary>
        /// Selects the parameter mode: 0 gives every parameter built here the byte 2 and last
        /// argument 0, and any other value gives 0 and 1. It must be set before InitBuff runs,
        /// because the group builders read it.
        /// </summary>
        private int group;
        public CPrfItem(int idItem, int group)
        {
            // fOk becomes true only after Init and InitBuff both finish. If either throws, the
            // finally block disposes the partly built item and the exception still reaches the
            // caller.
            var fOk = false;
            try
            {
                base.Init(idItem, 4502, true);
                this.group = group;
                InitBuff();
                fOk = true;
            }
            finally
            {
                if (!fOk)
                {
                    Dispose(true);
                }
            }
        }          

        // Редакторы и группы пункта: время усреднения профиля и шесть каналов профиля (имя, фаза, условие)
        private void InitBuff()
        {
            // Six averaging choices pair caption i with minute value i, so the caption at index 3
            // stores 15. Both arrays must stay the same length, because the loop indexes the
            // captions by the minutes array's length.
            ConfigCollection taver = new ConfigCollection();
            int[] taverMinutes = { 3, 5, 10, 15, 30, 60 };
            int[] taverCaptions = { 9130, 9131, 9132, 9133, 9134, 9136 };
            for (int i = 0; i < taverMinutes.Length; i++)
                taver.AddItem(taverCaptions[i], taverMinutes[i]);
            // AddEditor returns the ID that the group builders attach to parameters, so all
            // editors are registered before any group is created.
            var eTAVER_ID = AddEditor(taver);

            ConfigCollection name = new ConfigCollection();
            // Eight name choices with captions from 4365 and values 0..7. The value equals the
            // offset from the first caption, so caption 4368 stores 3.
            for (int i = 0; i < 8; i++)
                name.AddItem(4365 + i, i);
            var eNameProf_ID = AddEditor(name);

            ConfigCollection phase = new ConfigCollection();
            // Phase values are 0..2, but the captions are not consecutive, so each entry is added
            // by hand.
            phase.AddItem(1215, 0);
            phase.AddItem(1216, 1);
            phase.AddItem(1219, 2);
            var eIdFaz_ID = AddEditor(phase);

            ConfigCollection cond = new ConfigCollection();
            // Four condition choices: captions 4373..4376 map to values 0..3.
            for (int i = 0; i < 4; i++)
                cond.AddItem(4373 + i, i);
            var eCondProf_ID = AddEditor(cond);

            // The averaging group is added before the profile group, which fixes their order in
            // the item.
            AddGroup(CreateGroupTAVER(eTAVER_ID));
            AddGroup(CreateGroupPRF(eNameProf_ID, eIdFaz_ID, eCondProf_ID));
        }

        unsafe private ConfigGroup CreateGroupTAVER(int eTAVER_ID)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(4305);
            grp.AddValue(6002);
            // Single parameter named TAVER with third argument -1. The byte and last argument
            // follow the group field.
            param = new ConfigParametr(4305, (byte)(group == 0 ? 2 : 0),-1,"TAVER", group == 0 ? 0 : 1);
            // All four handlers come from CPRF_TAVER_Parametr, so reading, writing, building the
            // read command and applying read data share one implementation.
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CPRF_TAVER_Parametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CPRF_TAVER_Parametr.WriteValue);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CPRF_TAVER_Parametr.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CPRF_TAVER_Parametr.SetReadValue);
            param.AddEditor(eTAVER_ID);
            grp.AddParametr(param);

            return grp;
        }

        unsafe private ConfigGroup CreateGroupPRF(int eNameProf_ID, int eIdFaz_ID, int eCondProf_ID)
        {
            ConfigParametr param;
            // Three value columns are declared on the group, and every profile parameter gets
            // three editors in the same order: name, phase, condition.
            ConfigGroup grp = new ConfigGroup(4364);
            grp.AddValue(4361);
            grp.AddValue(4389);
            grp.AddValue(4363);

            // Six profile parameters with captions 4510..4515 (i = 0 gives 4510), each with an
            // empty name and third argument 0.
            for (int i = 0; i < 6; i++)
            {
                param = new ConfigParametr(i + 4510, (byte)(group == 0 ? 2 : 0), 0,"", group == 0 ? 0 : 1);
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CPRF_Parametr.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CPRF_Parametr.WriteValue);
                param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CPRF_Parametr.GetToReadParam);
                param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CPRF_Parametr.SetReadValue);
                // Only the profile parameters get an OnBeforeExecute handler.
                // CPRF_Parametr.BeforeWriteValue therefore runs before execution for these
                // parameters and not for TAVER.
                param.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CPRF_Parametr.BeforeWriteValue);
                param.AddEditor(eNameProf_ID);
                param.AddEditor(eIdFaz_ID);
                param.AddEditor(eCondProf_ID);

                grp.AddParametr(param);
            }
            return grp;
        }
       
       
        /// <summary>
        /// Builds the same six captions as CreateGroupPRF, but with one value column and one editor
        /// and no handlers attached, so its parameters carry no read or write behaviour of their
        /// own.
        /// </summary>
        private ConfigGroup CreateGroupPRF_List(int eProfi_ID)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(4364);
            grp.AddValue(6002);
 
            for (int i = 0; i < 6; i++)
            {
                param = new ConfigParametr(i + 4510, (byte)(group == 0 ? 2 : 0), 0,"", group == 0 ? 0 : 1);

                param.AddEditor(eProfi_ID);
                grp.AddParametr(param);
            }
            return grp;
        }
    }

 


    internal class CPKEItem : ConfigItem
    {
        /// <summary>
        /// Same switch as in CPrfItem except for the last argument: group 0 gives 2 and -1, and
        /// other groups give 0 and 1.
        /// </summary>
        private int group;
        public CPKEItem(int idItem, int group)
        {
            var fOk = false;
            try
            {
                // Init runs with caption 5820 before InitBuff. Any failure disposes the item in
                // the finally block.
                base.Init(idItem, 5820, true);
                this.group = group;
                InitBuff();
                fOk = true;
            }
            finally
            {
                if (!fOk)
                {
                    Dispose(true);
                }
            }
        }

        private void InitBuff()
        {
            // On/off choice with values 0 and 1.
            ConfigCollection cokEdit = new ConfigCollection();
            cokEdit.AddItem(4571, 0);
            cokEdit.AddItem(4572, 1);
            var eCtrlOnOff_ID = AddEditor(cokEdit);

            // Double editor from 0.01 to 300000, shown with two decimals.
            NumericUpDownDbl nudErrorLim = new NumericUpDownDbl(0.01, 300000, "F2");
            var eLQBzz_ID = AddEditor(nudErrorLim);

            // Integer editor limited to 0..255.
            NumericUpDownLong nudST = new NumericUpDownLong(0, 255);
            var eQUALU_ID = AddEditor(nudST);
         
            ConfigCollection cokAlarm = new ConfigCollection();
            // Seven alarm entries with captions 601..607. The first six store 1..6 (i = 0 stores
            // 1), and the seventh, i = 6, stores 0.
            for (int i = 0; i < 6 + 1; i++)
            {
                var value = (i < (6)) ? ((i + 1)) : (0);

                cokAlarm.AddItem(i + 601, value);
            }
            var eQUALD_ID = AddEditor(cokAlarm);

            // Editor IDs are bound by position, so the double editor lands in CreateGroupQUALU's
            // second parameter and the 0..255 editor in its third.
            AddGroup(CreateGroupQUALU(eCtrlOnOff_ID, eLQBzz_ID, eQUALU_ID));
            AddGroup(CreateGroupQUALD(eQUALD_ID));
        }
        
        /// <summary>
        /// Given InitBuff's call, caption 4263 gets the on/off list, caption 4311 the double
        /// editor, and both LQB parameters the 0..255 editor. CPKEItemSpds builds the same binding.
        /// </summary>
        unsafe private ConfigGroup CreateGroupQUALU(int eCtrlOnOff_ID, int eQUALU_ID, int eLQBzz_ID)
        {
            ConfigParametr param, param2, param3, param4;
            ConfigGroup grp = new ConfigGroup(4565);
            grp.AddValue(6002);

            // The four parameters are added in the order 4263, 4311, 4563, 4564, which sets their
            // order in the group. Both QUALU entries share the name and the QUALUParametr
            // handlers.
            param4 = new ConfigParametr(4263, (byte)(group == 0 ? 2 : 0), 1,"QUALU", group == 0 ? -1 : 1);
            param4.OnRead += new ConfigParametr.ExecuteValueHandler(QUALUParametr.ReadValue);
            param4.OnWrite += new ConfigParametr.ExecuteValueHandler(QUALUParametr.WriteValue);
            param4.OnGetToRead += new ConfigParametr.GetToReadValueHandler(QUALUParametr.GetToReadParam);
            param4.OnSetReadData += new ConfigParametr.ExecuteValueHandler(QUALUParametr.SetReadValue);
            param4.AddEditor(eCtrlOnOff_ID);

            grp.AddParametr(param4);

            param = new ConfigParametr(4311, (byte)(group == 0 ? 2 : 0), 1, "QUALU", group == 0 ? -1 : 1);
            param.OnRead += new ConfigParametr.ExecuteValueHandler(QUALUParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(QUALUParametr.WriteValue);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(QUALUParametr.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(QUALUParametr.SetReadValue);
            param.AddEditor(eQUALU_ID);

            grp.AddParametr(param);

            // The LQB parameters use the longer constructor and differ only in caption and in the
            // fifth argument, 1 and 2.
            param3 = new ConfigParametr(4563, (byte)(group == 0 ? 2 : 0), -1, "LQB", 1, group == 0 ? -1 : 1, 0, false);
            param3.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
            param3.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
            param3.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametrWithIndex.GetToReadParam);
            param3.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);
            param3.AddEditor(eLQBzz_ID);

            grp.AddParametr(param3);

            param2 = new ConfigParametr(4564, (byte)(group == 0 ? 2 : 0), -1, "LQB", 2, group == 0 ? -1 : 1, 0, false);
            param2.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
            param2.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
            param2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametrWithIndex.GetToReadParam);
            param2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);
            param2.AddEditor(eLQBzz_ID);

            grp.AddParametr(param2);

            return grp;
        }

        unsafe private ConfigGroup CreateGroupQUALD(int eQUALD_ID)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(4566);
            grp.AddValue(6002);

            // QUALD parameter that uses the CHexParametr handlers and edits with the seven-entry
            // alarm list.
            param = new ConfigParametr(4310, (byte)(group == 0 ? 2 : 0),-1,"QUALD", group == 0 ? -1 : 1);
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            param.AddEditor(eQUALD_ID);

            grp.AddParametr(param);

            return grp;
        }
    }


    internal partial class CPKEItemSpds : ConfigItem
    {
        /// <summary>
        /// This item has no group field, so every parameter built here gets the fixed byte 2.
        /// </summary>
        public CPKEItemSpds(int idItem)
        {
            var fOk = false;
            try
            {
                base.Init(idItem, 5820, true);
                InitBuff();
                fOk = true;
            }
            finally
            {
                if (!fOk)
                {
                    Dispose(true);
                }
            }
        }

        // Редакторы и группы пункта: контроль качества (QUALU, пороги LQB01/LQB02), сигнализация QUALD, ЖКИ
        unsafe private void InitBuff()
        {
            ConfigCollection cokEdit = new ConfigCollection();
            cokEdit.AddItem(4571, 0);
            cokEdit.AddItem(4572, 1);
            var eCtrlOnOff_ID = AddEditor(cokEdit);

            // Here the double editor is named eQUALU_ID and the 0..255 editor eLQBzz_ID, matching
            // the parameters they are attached to below.
            var eQUALU_ID = AddEditor(new NumericUpDownDbl(0.01, 300000, "F2"));
            var eLQBzz_ID = AddEditor(new NumericUpDownLong(0, 255));

            ConfigCollection cokAlarm = new ConfigCollection();
            for (int i = 0; i < 6 + 1; i++)
                cokAlarm.AddItem(i + 601, (i < 6) ? (i + 1) : 0);
            var eQUALD_ID = AddEditor(cokAlarm);

            ConfigGroup grp = new ConfigGroup(4565);
            grp.AddValue(6002);
            // Parallel arrays: index 0 binds caption 4263 to the on/off list, and index 1 binds
            // caption 4311 to the double editor.
            int[] qualuCaptions = { 4263, 4311 };
            int[] qualuEditors = { eCtrlOnOff_ID, eQUALU_ID };
            for (int i = 0; i < 2; i++)
            {
                ConfigParametr param = new ConfigParametr(qualuCaptions[i], 2, 1, "QUALU", -1);
                param.OnRead += new ConfigParametr.ExecuteValueHandler(QUALUParametr.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(QUALUParametr.WriteValue);
                // Read commands come from this class's GetToReadParam instead of QUALUParametr's,
                // while read, write and set-read still use QUALUParametr.
                param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(GetToReadParam);
                param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(QUALUParametr.SetReadValue);
                param.AddEditor(qualuEditors[i]);
                grp.AddParametr(param);
            }
            for (int i = 0; i < 2; i++)
            {
                // Captions 4563 and 4564 with fifth argument 1 and 2. GetToReadParamLQB pads the
                // index to two digits.
                ConfigParametr param = new ConfigParametr(4563 + i, 2, -1, "LQB", i + 1);
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
                param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(GetToReadParamLQB);
                param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);
                param.AddEditor(eLQBzz_ID);
                grp.AddParametr(param);
            }
            // Groups are added in the order quality, alarm, display choice.
            AddGroup(grp);
            AddGroup(CreateGroupQUALD(eQUALD_ID));
            AddGroup(CreateGroupJKI());
        }

        unsafe private ConfigGroup CreateGroupQUALD(int eQUALD_ID)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(4566);
            grp.AddValue(6002);

            param = new ConfigParametr(4310, 2, -1, "QUALD");
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            param.AddEditor(eQUALD_ID);

            grp.AddParametr(param);

            return grp;
        }


        /// <summary>
        /// Registers its own two-entry editor (values 0 and 1) inside the builder, so that editor's
        /// ID follows the ones registered in InitBuff.
        /// </summary>
        unsafe private ConfigGroup CreateGroupJKI()
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(20032);
            grp.AddValue(6002);

            ConfigCollection cokEdit;
            cokEdit = new ConfigCollection();
            cokEdit.AddItem(20034, 0);
            cokEdit.AddItem(20035, 1);
            var eCDWIN_ID = AddEditor(cokEdit);

            // CDWIN uses the Jki variants of QUALUParametr's read, write and set-read handlers,
            // but the plain GetToReadParam.
            param = new ConfigParametr(20033, (byte)2,1, "CDWIN");
            param.OnRead += new ConfigParametr.ExecuteValueHandler(QUALUParametr.ReadValueJki);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(QUALUParametr.WriteValueJki);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(QUALUParametr.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(QUALUParametr.SetReadValueJki);
            param.AddEditor(eCDWIN_ID);
            grp.AddParametr(param);

            return grp;
        }

        /// <summary>
        /// Returns the read commands for a parameter. The list is empty when the first value's
        /// change field is 1; otherwise it holds one command built from the name and index.
        /// </summary>
        unsafe private static List<string> GetToReadParam(
ConfigParametr sender,
SESSION Session,
int ConfigID,
int GroupID,
int ParameterID,
Dictionary<string, IntPtr> cValueList,
void* pProcessCallBack)
        {
            var rez = new List<string>();

            // Value 0 is viewed as a param struct only to read its change flag. A flag of 1 skips
            // the read and returns the empty list.
            var param_0 = (param*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (param_0->change == 1)
            {
                return rez;
            }

            int id = sender.paramIndex0;
            // A negative index gives the bare name, as in QUALU(). Otherwise the index is padded
            // to two digits, so name QUALU with index 3 gives QUALU03().
            if (id < 0)
                rez.Add(string.Format("{0}()", sender.paramName));
            else
                rez.Add(string.Format("{0}{1:D2}()", sender.paramName, id));
            return rez;
        }

        unsafe private static List<string> GetToReadParamLQB(
ConfigParametr sender,
SESSION Session,
int ConfigID,
int GroupID,
int ParameterID,
Dictionary<string, IntPtr> cValueList,
void* pProcessCallBack)
        {
            var rez = new List<string>();

            var param_0 = (param*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (param_0->change == 1)
            {
                return rez;
            }                                       

            // There is no sign check here: index 2 yields LQB02(), and a negative index keeps its
            // sign, so -1 gives LQB-01().
            var cmdID = string.Format("{0}{1:D2}", sender.paramName, sender.paramIndex0);
            rez.Add(string.Format("{0}()", cmdID));
            return rez;
        }
    }

    internal class CActiveItem : ConfigItem
    {
        /// <summary>
        /// Chooses the date-group layout in InitDop: 1 selects the single-column date group, and
        /// any other value selects the group with the restore choice.
        /// </summary>
        int groupID;
        public CActiveItem(int idItem, int group)
        {
            var fOk = false;
            try
            {
                base.Init(idItem, 4501, true);
                this.groupID = group;
                InitDop();
                fOk = true;
            }
            finally
            {
                if (!fOk)
                {
                    Dispose(true);
                }
            }
        }
    
    
        /// <summary>
        /// The choice editor is attached before the date editor, the reverse of this method's
        /// argument order. The byte and last argument are 2 and -1 for group 0, otherwise 0 and 1.
        /// </summary>
        unsafe private ConfigGroup CreateGroupActiv(int EditorTime, int activEditor_ID)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(450);
            grp.AddValue(4634);
            grp.AddValue(451);
            param = new ConfigParametr(4633, (byte)((groupID == 0) ? 2 : (0)), 2,"DATCF", ((groupID == 0) ? (-1) : ((1))));
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValueConf);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValueCnfg);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);
          
            param.AddEditor(activEditor_ID);
            param.AddEditor(EditorTime);
            grp.AddParametr(param);

            return grp;
        }

        /// <summary>
        /// Overload whose caption is chosen by the caller, with two value columns. It tests groupID
        /// &gt; 0, so a negative group gets 2 and 0, like group 0.
        /// </summary>
        unsafe private ConfigGroup CreateGroupActiv(int CaptionID, int EditorTime, int EditorPriznak)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(CaptionID);
            grp.AddValue(451);
            grp.AddValue(452);
            param = new ConfigParametr(450, (byte)((groupID > 0) ? (0) : (2)), -1, "DATCF", ((groupID > 0) ? (1) : (0)));
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValueConf);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValueCnfg);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);
            param.AddEditor(EditorTime);
            param.AddEditor(EditorPriznak);
        
            grp.AddParametr(param);

            return grp;
        }

        void InitDop()
        {
             ConfigCollection cokAktivRest = new ConfigCollection();
             int eCB350_ID;
             DateTimeEditor dtEditor;

            // Three restore choices with values 0..2.
            cokAktivRest.AddItem(4635, 0);
            cokAktivRest.AddItem(4636, 1);
            cokAktivRest.AddItem(4637, 2);
            eCB350_ID = AddEditor(cokAktivRest);
           
            // Date editor showing day, month and two-digit year.
            dtEditor = new DateTimeEditor("dd.MM.yy");
            var edTime = AddEditor(dtEditor); 

            // Only the exact value 1 takes the read branch. Groups 0, 2 or negative values build
            // the group with the choice editor.
            if (groupID == 1)
            {
                AddGroup(CreateGroupActivRead(edTime)); 
             
            }
            else
            {
                AddGroup(CreateGroupActiv(edTime, eCB350_ID));
            }           
           
        }

        /// <summary>
        /// Caption 4632 with one date column. InitDop calls it only when groupID is 1, so the
        /// conditions here yield byte 0 and last argument 1.
        /// </summary>
        unsafe private ConfigGroup CreateGroupActivRead(int EditorTime)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(450);              
            grp.AddValue(451);
            param = new ConfigParametr(4632, (byte)((groupID == 0) ? 2 : (0)), 2,"DATCF", ((groupID == 0) ? (-1) : ((1))));
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValueConf);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValueCnfg);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);                            
            param.AddEditor(EditorTime);
            grp.AddParametr(param);               
            return grp;
        }
    }

    internal class CCENItem : ConfigItem
    {
        /// <summary>
        /// Same switch as elsewhere: 0 gives byte 2 and -1, and other values give 0 and 1.
        /// </summary>
        int groupId;

        public CCENItem(int idItem, int group)
        {
            var fOk = false;
            try
            {
                base.Init(idItem, 4290, true);
                groupId = group;
                InitBuff();
                fOk = true;
            }
            finally
            {
                if (!fOk)
                {
                    Dispose(true);
                }
            }
        }

      


        unsafe private ConfigGroup CreateGroupCTE(int eCTE_ID)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(4312);
            grp.AddValue(6002);

            // Eight parameters, 1201..1208, with index id - 1200, so 1201 gets 1 and 1208 gets 8.
            // Each passes 1000 as the seventh argument.
            int id = 1201;
            uint countTemperature = 8;
            // The counter is unsigned and tested after the body. A starting count of 0 would run
            // once, wrap to uint.MaxValue and keep looping, so the start must stay positive.
            do
            {
                param = new ConfigParametr(id, (byte)((groupId == 0) ? 2 : (0)), -1,"CTE", id-1200, ((groupId == 0) ? (-1) : ((1))), 1000, false);
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.WriteValue);
                param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleDecConfigParametrWithIndex.GetToReadParam);
                param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.SetReadValue);
                param.AddEditor(eCTE_ID);
                grp.AddParametr(param);
                ++id;
                --countTemperature;
            } while (countTemperature > 0);

            return grp;
        }

        unsafe private ConfigGroup CreateGroupCEN(int eCTE_ID)
        {
            ConfigParametr param;
            ConfigGroup grp = new ConfigGroup(4313);
            grp.AddValue(6002);

            // Two parameters, 4317 and 4318, with indices 1 and 2, passing 100 as the seventh
            // argument instead of 1000.
            int id = 4317;
            uint count = 2;
            do
            {
                param = new ConfigParametr(id, (byte)((groupId == 0) ? 2 : (0)), -1,"CEN", id - 4316, ((groupId == 0) ? (-1) : ((1))), 100, false);
                param.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.ReadValue);
                param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.WriteValue);
                param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleDecConfigParametrWithIndex.GetToReadParam);
                param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.SetReadValue);
                param.AddEditor(eCTE_ID);
                grp.AddParametr(param);
                ++id;
                --count;
            } while (count > 0);

            return grp;
        }

        void InitBuff()
        {
            // Editor for the eight CTE values: 0..1000000 with three decimals.
            NumericUpDownDbl nudT = new NumericUpDownDbl(0, 1000000, "F3");
            var eCTE_ID = AddEditor(nudT);

            // Second editor, 0..10000000 with two decimals, bound to both CEN parameters.
            NumericUpDownDbl nudHuminidity = new NumericUpDownDbl(0, 10000000, "F2");
            var eCEN_ID = AddEditor(nudHuminidity);
            AddGroup(CreateGroupCTE(eCTE_ID));
            AddGroup(CreateGroupCEN(eCEN_ID));
        }
    }

    partial class CHexDoubleDeConfigParametr
    {
        /// <summary>
        /// Ignores the index entirely: a name X gives X(), unless value 0's change flag is 1, in
        /// which case no command is returned.
        /// </summary>
        unsafe public static List<string> GetToReadParam(
            ConfigParametr sender,
            SESSION Session,
            int ConfigID,
            int GroupID,
            int ParameterID,
            Dictionary<string, IntPtr> cValueList,
            void* pProcessCallBack)
        {
            var rez = new List<string>();


            var param_0 = (param*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (param_0->change == 1)
            {
                return rez;
            }
            rez.Add(string.Format("{0}()", sender.paramName));
            return rez;
        }

    }

    partial class DZN_Parametr
    {
        // Зоны месяца nn (paramName "01".."12"):
        // DZNnn(i) = "вкл,перекл,вкл1,hh:mm,hh:mm,вкл2,hh:mm,hh:mm,вкл3,hh:mm,hh:mm" -> значения 0,1,2,3,4,6,7,8,10,11,12
        // LZNnn(i) = "предел1,предел2,предел3" (вещественные) -> значения 5,9,13
        static readonly int[] dznValues = { 0, 1, 2, 3, 4, 6, 7, 8, 10, 11, 12 };
        /// <summary>
        /// Position f in each array is the field's place in the comma list. DZN field 5 goes to
        /// value ID 6, and LZN field 1 goes to value 9.
        /// </summary>
        static readonly int[] lznValues = { 5, 9, 13 };

        /// <summary>
        /// True for the six hh:mm fields, the start and end of each of the three zones. These are
        /// read and written as times rather than numbers.
        /// </summary>
        static bool IsTime(int valueID)
        {
            return valueID == 3 || valueID == 4 || valueID == 7 || valueID == 8 || valueID == 11 || valueID == 12;
        }

        /// <summary>
        /// The prefix is DZN or LZN and is joined to paramName. The index is passed on to
        /// IecParamTools.Cmd unchanged.
        /// </summary>
        static string GetCmd(string prefix, ConfigParametr sender)
        {
            return IecParamTools.Cmd(prefix + sender.paramName, sender.paramIndex0);
        }

        /// <summary>
        /// Reads both commands. It differs from SetReadValue only in the final argument, false here
        /// and true there.
        /// </summary>
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // A negative index is sent as an empty address; otherwise the index is sent as text.
            string address = sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString();
            // Keys are field positions, not value IDs, so each position can be mapped back through
            // dznValues when error flags are set.
            Dictionary<int, string> dzn = new Dictionary<int, string>();
            for (int f = 0; f < dznValues.Length; f++)
            {
                VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, dznValues[f]);
                // Only values in use are sent. Time IDs become text through GetTimeValue, and the
                // others send the integer Value as text.
                if (IecParamTools.IsUsed(v))
                    dzn[f] = IsTime(dznValues[f]) ? IecParamTools.GetTimeValue(v) : v->Value.ToString();
            }
            Dictionary<int, string> lzn = new Dictionary<int, string>();
            for (int f = 0; f < lznValues.Length; f++)
            {
                VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, lznValues[f]);
                if (IecParamTools.IsUsed(v))
                    lzn[f] = IecParamTools.Dbl(v->DoubleValue);
            }
            // Each command is sent only if at least one of its fields is in use, so a change to
            // the limits alone does not send DZN.
            if (dzn.Count > 0)
            {
                bool ok = IecParamTools.WriteFields(GetCmd("DZN", sender), "DZN" + sender.paramName, address, dzn);
                foreach (int f in dzn.Keys)
                    IecParamTools.SetError(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, dznValues[f]), !ok);
            }
            if (lzn.Count > 0)
            {
                bool ok = IecParamTools.WriteFields(GetCmd("LZN", sender), "LZN" + sender.paramName, address, lzn);
                foreach (int f in lzn.Keys)
                    IecParamTools.SetError(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, lznValues[f]), !ok);
            }
        }

        // Проверка зон перед записью: у включенной зоны время начала раньше времени конца
        public unsafe static void BeforWriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Zone k uses value IDs 2+4k (switch), 3+4k (start) and 4+4k (end). Zone 0 is 2, 3, 4
            // and zone 2 is 10, 11, 12.
            for (int zone = 0; zone < 3; zone++)
            {
                VALUE* on = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 2 + zone * 4);
                VALUE* from = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 3 + zone * 4);
                VALUE* to = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 4 + zone * 4);
                // Zones that are switched off, unused, or missing either time are not checked.
                if (!IecParamTools.IsUsed(on) || on->Value == 0 || !IecParamTools.IsUsed(from) || !IecParamTools.IsUsed(to)
                    || from->pDateTime == null || to->pDateTime == null)
                    continue;
                // Times compare as minutes since midnight: 08:30 is 510 and 08:00 is 480, so start
                // 08:30 with end 08:00 fails. Equal times also fail.
                if (from->pDateTime->Hour * 60 + from->pDateTime->Minute >= to->pDateTime->Hour * 60 + to->pDateTime->Minute)
                {
                    // The first bad zone marks the whole parameter in error and stops, so later
                    // zones are not checked.
                    IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
                    return;
                }
            }
        }

        unsafe static void Read(ConfigParametr sender, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, bool isGroup)
        {
            // Nothing is read when the parameter is not in use.
            if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
                return;
            string[] fields;
            // If the command fails, ok is false and every used field below is flagged. fields is
            // indexed only after ok has been checked.
            bool ok = IecParamTools.GetFields(GetCmd("DZN", sender), isGroup, out fields);
            for (int f = 0; f < dznValues.Length; f++)
            {
                VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, dznValues[f]);
                if (!IecParamTools.IsUsed(v))
                    continue;
                // A field also fails when the reply has fewer parts than its position. A four-part
                // reply fills positions 0..3 and leaves positions 4..10 in error.
                bool fieldOk = ok && f < fields.Length && (IsTime(dznValues[f]) ? IecParamTools.SetTimeValue(v, fields[f]) : IecParamTools.SetValue(v, fields[f], IecParamTools.Fmt.Dec, 0));
                IecParamTools.SetError(v, !fieldOk);
            }
            // ok is reassigned for the LZN command, so a DZN failure does not affect the limits.
            ok = IecParamTools.GetFields(GetCmd("LZN", sender), isGroup, out fields);
            for (int f = 0; f < lznValues.Length; f++)
            {
                VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, lznValues[f]);
                if (IecParamTools.IsUsed(v))
                    IecParamTools.SetError(v, !(ok && f < fields.Length && IecParamTools.SetValue(v, fields[f], IecParamTools.Fmt.Double, 0)));
            }
        }

        unsafe public static List<string> GetToReadParam(
                ConfigParametr sender,
               SESSION Session,
                int ConfigID,
               int GroupID,
                int ParameterID,
                Dictionary<string, IntPtr> cValueList,
                void* pProcessCallBack)
        {
            var rez = new List<string>();

            // This check reads value 13, the third limit, instead of value 0.
            var param_0 = (param*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 13);
            if (param_0->change == 1)
            {
                return rez;
            }

            int id = sender.paramIndex0;
            // Without an index both commands are bare, as in DZN03() and LZN03(). With index 2
            // they become DZN03(2) and LZN03(2), with no padding.
            if (id < 0)
            {
                rez.Add(string.Format("DZN{0}()", sender.paramName));
                rez.Add(string.Format("LZN{0}()", sender.paramName));
            }
            else
            {
                rez.Add(string.Format("DZN{0}({1})", sender.paramName, id));
                rez.Add(string.Format("LZN{0}({1})", sender.paramName, sender.paramIndex0));
            }
            return rez;
        }
    }

    partial class CDataActiv
    {
        // Дата зоны (DATZN): формат и значения как у CDataActivParameter
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Date handling is shared with CDataActivParameter. The last argument is false here
            // and true in SetReadValue.
            CDataActivParameter.Read(sender, ConfigID, GroupID, ParameterID, cValueList, false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            CDataActivParameter.Read(sender, ConfigID, GroupID, ParameterID, cValueList, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            CDataActivParameter.Write(sender, ConfigID, GroupID, ParameterID, cValueList);
        }

        unsafe public static List<string> GetToReadParam(
             ConfigParametr sender,
            SESSION Session,
             int ConfigID,
            int GroupID,
             int ParameterID,
             Dictionary<string, IntPtr> cValueList,
             void* pProcessCallBack)
        {
            var rez = new List<string>();
            var param_0 = (param*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (param_0->change == 1)
            {
                return rez;
            }

            // The index is written unpadded, so a name N with index 4 gives N(4).
            int id = sender.paramIndex0;
            if (id < 0)
                rez.Add(string.Format("{0}()", sender.paramName));
            else
                rez.Add(string.Format("{0}({1})", sender.paramName, id));
            return rez;
        }
    }

    partial class LNZ_Parametr1
    {
        // Пределы зон месяца LZNnn()/LZNnn(i): "предел1,предел2,предел3" (вещественные) -> значения 0..2
        public unsafe static void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Reads the name-and-index command and parses its fields as doubles into consecutive
            // values starting at 0.
            IecParamTools.ReadFields(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Double, 0, false);
        }

        public unsafe static void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            IecParamTools.ReadFields(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), IecParamTools.Fmt.Double, 0, true);
        }

        public unsafe static void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Writes the used values as fields of one command. The address is empty for a negative
            // index.
            IecParamTools.WriteParamFields(cValueList, ConfigID, GroupID, ParameterID, IecParamTools.Cmd(sender.paramName, sender.paramIndex0), sender.paramName,
                sender.paramIndex0 < 0 ? "" : sender.paramIndex0.ToString(), IecParamTools.Fmt.Double, 0);
        }

        unsafe public static List<string> GetToReadParam(
            ConfigParametr sender,
           SESSION Session,
            int ConfigID,
           int GroupID,
            int ParameterID,
            Dictionary<string, IntPtr> cValueList,
            void* pProcessCallBack)
        {
            var rez = new List<string>();

            // Same change-flag check on value 0 as the other read-command builders: a flag of 1
            // returns an empty list.
            var param_0 = (param*)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (param_0->change == 1)
            {
                return rez;
            }

            int id = sender.paramIndex0;
            if (id < 0)
                rez.Add(string.Format("{0}()", sender.paramName));
            else
                rez.Add(string.Format("{0}({1})", sender.paramName, id));
            return rez;
        }
    }
}
