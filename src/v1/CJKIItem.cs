/*
 * Builds a configuration item with five parameter groups (CDWIN, DEP, WTI, WEN, WTR). The
 * constructor calls Init and then InitItem, which adds the groups in a fixed order. Each builder
 * registers editors with AddEditor, which returns a number that parameters later attach through
 * their own AddEditor. Each parameter gets four handlers from one handler class, so reading,
 * read-result handling and writing for that parameter all go through the same class. If setup
 * throws partway, the constructor disposes the item before the exception leaves.
 */
using System;
using TPO.Config;
using System.Windows.Forms;

namespace v1
{
    unsafe partial class CJKIItem : ConfigItem
    {
        /// <summary>
        /// The ok flag is set only after Init and InitItem both return; if either throws, the
        /// finally block sees ok false and calls Dispose(true), and the exception still propagates
        /// to the caller.
        /// </summary>
        public CJKIItem(Int32 idItem)
        {
            bool ok = false;
            try
            {
                // Init runs before InitItem, so the groups and editors are added only after the
                // base item is initialised.
                Init(idItem, 5720, true);
                InitItem();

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


        //Группа настройки CDWIN: синхронизация (переход) окон ЖКИ
        void AddCDWinGr()
        {
            ConfigGroup gr = new ConfigGroup(20032);
            // The CDWIN group gets Global.MESSG_STATUS, as do the DEP and WTI groups; the WEN and
            // WTR groups use MESSG_NOMODE instead.
            gr.AddValue(Global.MESSG_STATUS);

            ChooseEditor cdwinEditor = new ChooseEditor();
            // The editor offers two entries with 0 and 1 as their second arguments; once
            // registered, it is referred to only by the number held in eCDWIN.
            cdwinEditor.AddItem(20034, 0);
            cdwinEditor.AddItem(20035, 1);
            int eCDWIN = AddEditor(cdwinEditor);

            // With the name "CDWIN" and the CDWIN_Parametr handlers below, the read list holds
            // "CDWIN()" unless the flag checked in GetToReadParam is set.
            ConfigParametr p = new ConfigParametr(20033, 2, -1, "CDWIN", -1);
            // The four handlers come from one class, so the command that is queued, read and
            // written is built from the same paramName.
            p.OnRead += new ConfigParametr.ExecuteValueHandler(CDWIN_Parametr.ReadValue);
            p.OnWrite += new ConfigParametr.ExecuteValueHandler(CDWIN_Parametr.WriteValue);
            p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDWIN_Parametr.GetToReadParam);
            p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDWIN_Parametr.SetReadValue);
            p.AddEditor(eCDWIN);
            gr.AddParametr(p);

            AddGroup(gr);
        }

        /// <summary>
        /// Adds five DEP parameters, each with its own OintEditor registered just before the
        /// parameter; all use the CHexParametr handlers.
        /// </summary>
        private void AddDEPGR()
        {
            ConfigParametr p;
            ConfigGroup gr = new ConfigGroup(5780);
            gr.AddValue(Global.MESSG_STATUS);


            // textD6 is assigned twice below; each editor is registered with AddEditor before the
            // reassignment, so DEP06 keeps its own editor.
            OintEditor textD6, textD5, textD4, textD3;

            textD4 = new OintEditor(0, 99);
            ConfigParametr param2 = new ConfigParametr(5781, 2, -1, "DEP01", -1);
            param2.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            param2.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            param2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            param2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            // AddEditor on the item returns a number, and passing it to param2.AddEditor links the
            // parameter to that registered editor.
            param2.AddEditor(AddEditor(textD4));
            gr.AddParametr(param2);

            textD3 = new OintEditor(0, 39);
            ConfigParametr param4 = new ConfigParametr(5782, 2, -1, "DEP02", -1);
            param4.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            param4.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            param4.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            param4.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            param4.AddEditor(AddEditor(textD3));
            gr.AddParametr(param4);

            textD5 = new OintEditor(0, 9);
            ConfigParametr param3 = new ConfigParametr(5783, 2, -1, "DEP03", -1);
            param3.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            param3.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            param3.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            param3.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            param3.AddEditor(AddEditor(textD5));
            gr.AddParametr(param3);

            // The parameters are added in call order, so DEP06 enters the group before DEP05.
            textD6 = new OintEditor(1, 20);
            p = new ConfigParametr(5786, 2, -1, "DEP06", -1);
            // DEP06 is the only DEP parameter here that sets paramIndex3; the others keep whatever
            // value the constructor gives.
            p.paramIndex3 = 1;
            p.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            p.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            p.AddEditor(AddEditor(textD6));
            gr.AddParametr(p);

            // A new OintEditor replaces the local reference; the one attached to DEP06 stays
            // registered under its own number.
            textD6 = new OintEditor(0, 12);
            p = new ConfigParametr(5785, 2, -1, "DEP05", -1);
            p.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            p.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            p.AddEditor(AddEditor(textD6));
            gr.AddParametr(p);

            AddGroup(gr);
        }

        //Группа настройки WTI
        void AddWTIGroup()
        {
            ConfigParametr p, p1;
            ConfigGroup gr = new ConfigGroup(5787);
            gr.AddValue(Global.MESSG_STATUS);

            // The editor is registered once and its number is shared, so WTI01 and WTI02 are
            // linked to the same editor instance.
            int iEditDEP16 = AddEditor(new OintEditor(5, 30));

            p = new ConfigParametr(5788, 2, -1, "WTI01", -1);
            p.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            p.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            p.AddEditor(iEditDEP16);
            gr.AddParametr(p);

            p1 = new ConfigParametr(5789, 2, -1, "WTI02", -1);
            p1.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            p1.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            p1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
            p1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            p1.AddEditor(iEditDEP16);
            gr.AddParametr(p1);

            AddGroup(gr);
        }

        //Группа настройки WEN
        void AddWENGroup()
        {
            ConfigParametr p, p1;
            ConfigGroup gr = new ConfigGroup(5790);
            gr.AddValue(Global.MESSG_NOMODE);

            // The choice editor is built from an array of four IDs rather than from separate
            // AddItem calls.
            int iEditDEP16 = AddEditor(new ChooseEditor(new int[] { 5791, 5792, 5793, 5794 }));

            // WEN01 and WEN02 differ only in their IDs and names; both use the CWENParametr
            // handlers and the shared choice editor.
            p = new ConfigParametr(5798, 2, -1, "WEN01", -1);
            p.OnRead += new ConfigParametr.ExecuteValueHandler(CWENParametr.ReadValue);
            p.OnWrite += new ConfigParametr.ExecuteValueHandler(CWENParametr.WriteValue);
            p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CWENParametr.GetToReadParam);
            p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CWENParametr.SetReadValue);
            p.AddEditor(iEditDEP16);
            gr.AddParametr(p);

            p1 = new ConfigParametr(5799, 2, -1, "WEN02", -1);
            p1.OnRead += new ConfigParametr.ExecuteValueHandler(CWENParametr.ReadValue);
            p1.OnWrite += new ConfigParametr.ExecuteValueHandler(CWENParametr.WriteValue);
            p1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CWENParametr.GetToReadParam);
            p1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CWENParametr.SetReadValue);
            p1.AddEditor(iEditDEP16);
            gr.AddParametr(p1);

            AddGroup(gr);
        }

        //Группа настройки WTR
        void AddWTRGroup()
        {
            ConfigParametr p, p1;
            ConfigGroup gr = new ConfigGroup(5880);
            gr.AddValue(Global.MESSG_NOMODE);

            // Twelve IDs feed one choice editor, which both WTR parameters share.
            int iEditDEP16 = AddEditor(new ChooseEditor(new int[] 
            {5881, 5882, 5883, 5884, 5885, 5886, 5887, 5888, 5889, 5890, 5891, 5896 }));

            // The CWTRParametr handlers build commands from paramName and paramIndex0, in the same
            // way as the WEN handlers.
            p = new ConfigParametr(5798, 2, -1, "WTR01", -1);
            p.OnRead += new ConfigParametr.ExecuteValueHandler(CWTRParametr.ReadValue);
            p.OnWrite += new ConfigParametr.ExecuteValueHandler(CWTRParametr.WriteValue);
            p.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CWTRParametr.GetToReadParam);
            p.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CWTRParametr.SetReadValue);
            p.AddEditor(iEditDEP16);
            gr.AddParametr(p);

            p1 = new ConfigParametr(5799, 2, -1, "WTR02", -1);
            p1.OnRead += new ConfigParametr.ExecuteValueHandler(CWTRParametr.ReadValue);
            p1.OnWrite += new ConfigParametr.ExecuteValueHandler(CWTRParametr.WriteValue);
            p1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CWTRParametr.GetToReadParam);
            p1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CWTRParametr.SetReadValue);
            p1.AddEditor(iEditDEP16);
            gr.AddParametr(p1);

            AddGroup(gr);
        }

        /// <summary>
        /// Groups are added in this sequence, so the item holds CDWIN first and WTR last.
        /// </summary>
        void InitItem()
        {
            // добавление группы конфигпараметров устройства
            AddCDWinGr();

            //Группа DEP
            AddDEPGR();

            //Группа WTI
            AddWTIGroup();

            //Группа WEN
            AddWENGroup();

            //Группа WTR
            AddWTRGroup();
        }

    }
}
