/*
 * Defines a tariff-schedule configuration item with three groups: 32 day schedules, 12 seasons and
 * 12 week profiles. tarificationNumb picks the mode. When it is 0, the parameters are read-only
 * and bound to the active read handlers. Any other value makes them read-write, with the passive
 * read handlers plus write handlers. The read handlers shown here load a whole attribute of the
 * activity calendar object 0.0.13.0.0.255 (DLMS class 20) in one session. They then pass each of
 * the 12 entries to ApplyReadSeson or ApplyReadWeek.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Config;
using dlms_vers_v1;
using dlms_vers;


namespace dlms_vers_v3
{
    unsafe partial class CTestTarifItem : ConfigItem
    {
        private int tarificationNumb;

        public CTestTarifItem(int ID, int tarificationNumb)
        {
            // The groups are added after Init, in the order day schedules, seasons, weeks. Each
            // group registers its own editors, so editor indexes are not shared between groups.
            Init(ID, 915, true);
            this.tarificationNumb = tarificationNumb;

            AddGrfGroup();
            AddSesSheduleGroup();
            AddWeekSheduleGroup();
        }

        int CreateEditorTimeDaylySwitch()
        {
            TPO.Config.DateTimeEditor dailyTimeEditor = new TPO.Config.DateTimeEditor("HH:mm");
            return AddEditor(dailyTimeEditor);
        }

        int CreateEditorTarifDaylySwitch()
        {
            TPO.Config.DropDownEditor tarifEditor = new DropDownEditor();
            // Captions 700 to 708 map to the tariff numbers 0 to 8.
            for (int i = 0; i < 9; ++i)
            {

                tarifEditor.AddItem(i + 700, i);
            }
            return AddEditor(tarifEditor);
        }



        int CreateEditorNameDaylySwitch()
        {
            // The day schedule name is an integer from 0 to 120.
            return AddEditor(new IntegerEditor(0, 120));
        }
        int CreateEditorStartSeson()
        {
            return AddEditor(new TPO.Config.DateTimeEditor("dd.MM"));
        }

        int CreateEditorUsePriznak()
        {
            return AddEditor(new CheckEditor());
        }

        int CreateEditorWeekName()
        {
            return AddEditor(new TPO.Config.UnsignedEditor(0, 20));
        }

        int CreateEditorGrf()
        {
            // Caption 700 maps to 0, and captions 310 to 341 map to 1 to 32 (310 - 309 = 1, 341 -
            // 309 = 32). This lets each weekday choose none or one of the 32 day schedules.
            TPO.Config.DropDownEditor tarifEditor = new DropDownEditor();
            tarifEditor.AddItem(700, 0);
            for (int i = 310; i <= 341; ++i)
            {
                tarifEditor.AddItem(i, i - 309);
            }
            return AddEditor(tarifEditor);
        }

        private void AddGrfGroup()
        {
            ConfigParametr param;

            int timeGrfEdit = CreateEditorTimeDaylySwitch();
            int tarGrfEdit = CreateEditorTarifDaylySwitch();
            int namegrfEdit = CreateEditorNameDaylySwitch();

            ConfigGroup gr = new ConfigGroup(883);
            AddGroup(gr);
            gr.AddValue(916);

            // Adds 16 column pairs, from (800, 821) to (815, 836), after column 916. They line up
            // with the 16 time and tariff pairs each parameter carries.
            for (int i = 821; i <= 836; ++i)
            {
                gr.AddValue(i - 21);
                gr.AddValue(i);
            }

            // There are 32 day schedule parameters, all with caption 100. Each has 33 values: a
            // name, then 16 pairs of switch time and tariff.
            for (int i = 0; i < 32; ++i)
            {
                ParameterAccessType passAccesTest;
                if (tarificationNumb != 0)
                {
                    passAccesTest = ParameterAccessType.ReadWrite;
                }
                else
                {
                    passAccesTest = ParameterAccessType.ReadOnly;
                }

                param = new ConfigParametr(100, passAccesTest, 0);
                if (tarificationNumb == 0)
                {
                    param.OnRead += ReadActivGrfValue;
                }
                else
                {
                    param.OnRead += ReadPassiveGrfValue;
                    param.OnWrite += WriteGrfValue;
                }
                param.AddEditor(namegrfEdit);
                for (int j = 0; j < 16; ++j)
                {
                    param.AddEditor(timeGrfEdit);
                    param.AddEditor(tarGrfEdit);
                }


                gr.AddParametr(param);
            }
        }

        private void AddSesSheduleGroup()
        {
            ConfigParametr param;

            int testPrizEdit = CreateEditorUsePriznak();
            int dataVvod = CreateEditorStartSeson();
            int Namesesedit = CreateEditorWeekName();

            ConfigGroup gr1 = new ConfigGroup(884);
            AddGroup(gr1);
            gr1.AddValue(6003);
            gr1.AddValue(600);
            gr1.AddValue(919);

            // The loop counter only sets the count, 12 season parameters. Each parameter has a use
            // flag, a start date (dd.MM) and a week name, matching the columns 6003, 600 and 919.
            for (int i = 858; i <= 869; ++i)
            {
                ParameterAccessType passAccesTest;
                if (tarificationNumb != 0)
                {
                    passAccesTest = ParameterAccessType.ReadWrite;
                }
                else
                {
                    passAccesTest = ParameterAccessType.ReadOnly;
                }

                param = new ConfigParametr(100, passAccesTest, 1);


                if (tarificationNumb == 0)
                {
                    param.OnRead += ReadActiveSesValue;
                }
                else
                {
                    param.OnRead += ReadPasiveSesValue;
                    param.OnWrite += WriteSesValue;
                }
                param.AddEditor(testPrizEdit);
                param.AddEditor(dataVvod);
                param.AddEditor(Namesesedit);
                gr1.AddParametr(param);
            }
        }

        private void AddWeekSheduleGroup()
        {
            ConfigParametr param;

            int testPrizEdit = CreateEditorUsePriznak();
            int Namesesedit = CreateEditorWeekName();
            int grfEdit = CreateEditorGrf();

            ConfigGroup gr2 = new ConfigGroup(918);
            AddGroup(gr2);
            gr2.AddValue(6003);
            gr2.AddValue(919);

            // Columns 601 to 607 are the seven weekdays. Each one gets the day schedule dropdown
            // below.
            for (int i = 601; i <= 607; ++i)
            {
                gr2.AddValue(i);
            }


            // There are 12 week parameters. Each has 9 values: the use flag, the name and seven
            // weekday schedule choices.
            for (int i = 858; i <= 869; ++i)
            {
                ParameterAccessType passAccesTest;
                if (tarificationNumb != 0)
                {
                    passAccesTest = ParameterAccessType.ReadWrite;
                }
                else
                {
                    passAccesTest = ParameterAccessType.ReadOnly;
                }

                param = new ConfigParametr(100, passAccesTest, 1);



                if (tarificationNumb == 0)
                {
                    param.OnRead += ReadActiveWeekValue;
                }

                else
                {
                    param.OnRead += ReadPasiveWeekValue;
                    param.OnWrite += WriteWeekValue;
                }
                param.AddEditor(testPrizEdit);
                param.AddEditor(Namesesedit);
                for (int j = 0; j < 7; ++j)
                {
                    param.AddEditor(grfEdit);
                }

                gr2.AddParametr(param);
            }
        }

        /// <summary>
        /// Does work only when ParameterID is 0 or less. In that case it reads attribute 3, the
        /// active season profile, and hands all 12 entries over with the passive flag false. A
        /// request for one positive parameter id does nothing here.
        /// </summary>
        private static unsafe void ReadActiveSesValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {

            ConfigRequest configRequest = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (configRequest.ParameterID <= 0)
            {
                DLMSClasses* textDlmsObject;
                DlmsConfigTools.Open(Session);
                textDlmsObject = Prot.dll.dlms_GetData(Session, "0.0.13.0.0.255", 20, 3);
                for (int i = 0; i < 12; ++i)
                {
                    ApplyReadSeson(i, new SesonDlmsValue(textDlmsObject, i, false), configRequest, pProcessCallBack);
                }
                DlmsConfigTools.Close(Session);
            }
        }
        /// <summary>
        /// Same as the active version, but it reads attribute 7, the passive season profile, and
        /// passes true as the passive flag.
        /// </summary>
        private static unsafe void ReadPasiveSesValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest configRequest = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (configRequest.ParameterID <= 0)
            {
                DLMSClasses* textDlmsObject;
                DlmsConfigTools.Open(Session);
                textDlmsObject = Prot.dll.dlms_GetData(Session, "0.0.13.0.0.255", 20, 7);
                for (int i = 0; i < 12; ++i)
                {
                    ApplyReadSeson(i, new SesonDlmsValue(textDlmsObject, i, true), configRequest, pProcessCallBack);
                }
                DlmsConfigTools.Close(Session);
            }
        }

        /// <summary>
        /// Reads attribute 4, the active week profile table, with the passive flag false, and only
        /// for a request with ParameterID of 0 or less.
        /// </summary>
        private static unsafe void ReadActiveWeekValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {

            ConfigRequest configRequest = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (configRequest.ParameterID <= 0)
            {
                DLMSClasses* textDlmsObject;
                DlmsConfigTools.Open(Session);
                textDlmsObject = Prot.dll.dlms_GetData(Session, "0.0.13.0.0.255", 20, 4);
                for (int i = 0; i < 12; ++i)
                {
                    ApplyReadWeek(i, new WeekSheduleValue(textDlmsObject, i, false), configRequest, pProcessCallBack);
                }
                DlmsConfigTools.Close(Session);
            }
        }
        /// <summary>
        /// Reads attribute 8, the passive week profile table, with the passive flag true.
        /// </summary>
        private static unsafe void ReadPasiveWeekValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            ConfigRequest configRequest = new ConfigRequest(ConfigID, GroupID, ParameterID, cValueList);
            if (configRequest.ParameterID <= 0)
            {
                DLMSClasses* textDlmsObject;
                DlmsConfigTools.Open(Session);
                textDlmsObject = Prot.dll.dlms_GetData(Session, "0.0.13.0.0.255", 20, 8);
                for (int i = 0; i < 12; ++i)
                {
                    ApplyReadWeek(i, new WeekSheduleValue(textDlmsObject, i, true), configRequest, pProcessCallBack);
                }
                DlmsConfigTools.Close(Session);
            }
        }
    }
}
