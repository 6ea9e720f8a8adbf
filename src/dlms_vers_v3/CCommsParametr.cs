/*
 * Builds DLMS configuration, state, clock and information items for the TPO framework, with meter
 * access going through dll.dlms_* calls on a SESSION. The communication item registers its editors
 * once, shares their indices across three port groups that differ in OBIS codes and address
 * access, and adds a password group; the read and write handlers live in the static CCommsParametr
 * methods. The relay state item ties two flag viewers to its parameters by their add order. The
 * clock adapter reads time and daylight-saving data in one session and shifts the time by the time
 * spent reading. The info item reads attribute 2 of an object, optionally scales it and formats it
 * by type.
 */
using System;

using dlms_vers;
using static dlms_vers.Prot;
using System.Runtime.InteropServices;


using TPO;
using TPO.Config;

namespace dlms_vers_v3
{
        partial class CCommsParametr 
        {
            /// <summary>
            /// Returns true only when every character lies between space and 0x7F inclusive and is
            /// none of '"', '(', ')' or '/'; the result is marshalled as a one-byte value for
            /// unmanaged callers. An empty string passes, and writeValue must not be null because
            /// Length is read at once. Example: "AB-12" gives true, "a/b" stops at '/' and gives
            /// false, and 'é' (0xE9) fails the &gt; 127 test.
            /// </summary>
            [return: MarshalAs(UnmanagedType.U1)]
            public static bool IsUTF7String(String writeValue)
            {
                for (int n = 0; n < writeValue.Length; n++)
                    if (writeValue[n] < ' ' || writeValue[n] > 127 || writeValue[n] == '"' || writeValue[n] == '(' || writeValue[n] == ')' || writeValue[n] == '/')
                        return false;

                return true;
            }
        }
    

        /// <summary>
        /// Config item under 4100 whose three communication groups and one password group are all
        /// built in the constructor.
        /// </summary>
        unsafe class CCommItem : ConfigItem
        {
            public CCommItem(int idItem, int captionID)
            {
                // created stays false if Init or InitGeneral throws, so the finally block disposes
                // the half-built item before the exception leaves the constructor; on success
                // nothing is disposed.
                bool created = false;
                try
                {
                    Init(idItem, 4100, true);

                    InitGeneral();
                    created = true;
                }
                finally
                {
                    if (!created)
                        Dispose(true);
                }
            }

            /// <summary>
            /// One port group: protocol is read from obiseIC19 and timeout, address and baud rate
            /// from obiseIC22, each parameter wired to its matching CCommsParametr read and write
            /// handlers and to the editor index passed in. The address gets Full access only when
            /// isFirst is true; everything else here is OnlyRead.
            /// </summary>
            private ConfigGroup CreateCommGroup(bool isFirst, int groupCaptionID, int editorProtID, int editorTimeOutID, int editorAddressID, int eBaudRateID, String obiseIC19, String obiseIC22)
            {
                ConfigGroup _cGroup = new ConfigGroup(groupCaptionID);
                _cGroup.AddValue(6002);


                ConfigParametr cpProtocol = new ConfigParametr(8181,
                    TPO.Config.ParameterAccessType.OnlyRead, -1, obiseIC19);
                cpProtocol.OnRead += new ConfigParametr.ExecuteValueHandler(CCommsParametr.ReadProtValue);
                cpProtocol.OnWrite += new ConfigParametr.ExecuteValueHandler(CCommsParametr.WriteProtValue);
                cpProtocol.AddEditor(editorProtID);
                _cGroup.AddParametr(cpProtocol);

                ConfigParametr cpTimeOut = new ConfigParametr(8182,
                TPO.Config.ParameterAccessType.OnlyRead, -1, obiseIC22);
                cpTimeOut.OnRead += new ConfigParametr.ExecuteValueHandler(CCommsParametr.ReadTimeOutValue);
                cpTimeOut.OnWrite += new ConfigParametr.ExecuteValueHandler(CCommsParametr.WriteTimeOutValue);
                cpTimeOut.AddEditor(editorTimeOutID);
                _cGroup.AddParametr(cpTimeOut);

                ConfigParametr cpAddress = new ConfigParametr(4105,
                    isFirst ? TPO.Config.ParameterAccessType.Full : TPO.Config.ParameterAccessType.OnlyRead, -1, obiseIC22);
                cpAddress.OnRead += new ConfigParametr.ExecuteValueHandler(CCommsParametr.ReadAddressValue);
                cpAddress.OnWrite += new ConfigParametr.ExecuteValueHandler(CCommsParametr.WriteAddressValue);
                cpAddress.AddEditor(editorAddressID);
                _cGroup.AddParametr(cpAddress);

                ConfigParametr cpBaudRate = new ConfigParametr(4137,
                    TPO.Config.ParameterAccessType.OnlyRead, -1, obiseIC22);
                cpBaudRate.OnRead += new ConfigParametr.ExecuteValueHandler(CCommsParametr.ReadBaudRateValue);
                cpBaudRate.OnWrite += new ConfigParametr.ExecuteValueHandler(CCommsParametr.WriteBaudRateValue);
                cpBaudRate.AddEditor(eBaudRateID);
                _cGroup.AddParametr(cpBaudRate);

                return _cGroup;
            }

            void InitGeneral()
            {
                // Editors are registered once and their indices reused, so changing one editor
                // affects every group that refers to its index. Only the third group gets the
                // ten-entry baud list; the first two share the seven-entry one.
                int iEditorProtocol = CreateEditorProtocol();
                int iEditorTimeOut = AddEditor(new NumbLimitEditor(3, 120));
                int iEditorAdressCom1 = AddEditor(new TextEditor(8, 8));
                int iEditorAdressCom2 = AddEditor(new TextEditor(16, 16));
                int iEditorAdress = AddEditor(new NumbLimitEditor(16, 16381));
                int iEditorBaudRate = CreateBaudRateEditor();
                int iEditorBaudRateCom2 = CreateBaudRateEditorCom2();

                // The arrays are index-aligned: group i uses obis19List[i] for protocol and
                // obis22List[i] for its other parameters, so entries must stay paired when one is
                // added or moved.
                string[] obis19List = { "0.0.20.0.0.255", "0.1.20.0.1.255", "0.0.20.0.1.255" };
                string[] obis22List = { "0.0.22.0.0.255", "0.1.22.0.0.255", "0.2.22.0.0.255" };

                AddGroup(CreateCommGroup(true, 4110, iEditorProtocol, iEditorTimeOut, iEditorAdress, iEditorBaudRate, obis19List[0], obis22List[0]));
                AddGroup(CreateCommGroup(false, 4111, iEditorProtocol, iEditorTimeOut, iEditorAdress, iEditorBaudRate, obis19List[1], obis22List[1]));
                AddGroup(CreateCommGroup(false, 4112, iEditorProtocol, iEditorTimeOut, iEditorAdress, iEditorBaudRateCom2, obis19List[2], obis22List[2]));

                ConfigGroup cgPsw = new ConfigGroup(4101);
                cgPsw.AddValue(6002);

                // Both password parameters are OnlyWrite and share BeforeWritePassw as their
                // OnBeforeExecute handler; 4107 uses the editor built with (8, 8) and 4108 the one
                // built with (16, 16).
                ConfigParametr cp32 = new ConfigParametr(4107, ParameterAccessType.OnlyWrite, -1);
                cp32.OnWrite += new ConfigParametr.ExecuteValueHandler(CCommsParametr.WritePsw32Value);
                cp32.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CCommsParametr.BeforeWritePassw);
                cp32.AddEditor(iEditorAdressCom1);
                cgPsw.AddParametr(cp32);

                ConfigParametr cp48 = new ConfigParametr(4108, ParameterAccessType.OnlyWrite, -1);
                cp48.OnWrite += new ConfigParametr.ExecuteValueHandler(CCommsParametr.WritePsw48Value);
                cp48.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CCommsParametr.BeforeWritePassw);
                cp48.AddEditor(iEditorAdressCom2);
                cgPsw.AddParametr(cp48);

                AddGroup(cgPsw);
            }

            private int CreateEditorProtocol()
            {
                ListEditor wEditor = new ListEditor();

                // Position and stored value differ: the first entry, 4140, carries value 3, while
                // 4141 to 4143 carry 0 to 2, so the chosen value is not the list position.
                wEditor.AddItem(4140, 3);
                wEditor.AddItem(4141, 0);
                wEditor.AddItem(4142, 1);
                wEditor.AddItem(4143, 2);
                

                return AddEditor(wEditor);
            }

            private int CreateEditorTimeOut()
            {
                return AddEditor(new NumbLimitEditor(3, 120));
            }

            private int CreateEditorPsw32()
            {
                return AddEditor(new TextEditor(8, 8));
            }

            private int CreateEditorPsw48()
            {
                return AddEditor(new TextEditor(16, 16));
            }

            private int CreateEditorAddress()
            {
                return AddEditor(new NumbLimitEditor(16, 16381));
            }
            private int CreateBaudRateEditor()
            {
                ListEditor wEditor = new ListEditor();
                // Entry n gets caption 4170 + n and value n, for n from 0 to 6; n = 3, for
                // example, gives caption 4173 with value 3.
                for (int n = 0; n <= 6; ++n)
                {
                    wEditor.AddItem(4170 + n, n);
                }

                return AddEditor(wEditor);
            }

            private int CreateBaudRateEditorCom2()
            {
                ListEditor wEditor = new ListEditor();
                // Same scheme extended to n = 9, adding captions 4177 to 4179 with values 7 to 9.
                for (int n = 0; n <= 9; ++n)
                {
                    wEditor.AddItem(4170 + n, n);
                }

                return AddEditor(wEditor);
            }

    }

        partial class StateItemSpodesRele
        {
            /// <summary>
            /// Builds a state item under 3853 with NeedOpenSession set to false. spStatusSignal
            /// passes 0 and spStatus passes 1 to AddViewer, matching the order in which the phase
            /// viewer and the relay-mode viewer are added to the item, so reordering those
            /// AddViewer calls changes what each parameter shows. The group value comes from
            /// GetReleState_EventExecute.
            /// </summary>
            public static unsafe TPO.State.StateItem GetItem(int idItem)
            {
                TPO.State.StateItem _item = new TPO.State.StateItem(idItem, 3853, true);
                _item.NeedOpenSession = false;

                //Фазы выключены
                TPO.Config.FlagListEditor viewC32 = new TPO.Config.FlagListEditor();
                viewC32.AddItem(10751, 1);
                viewC32.AddItem(10752, 1);
                viewC32.AddItem(10753, 1);
                _item.AddViewer(viewC32);

                //Режим работы реле
                TPO.Config.FlagListEditor viewStatus = new TPO.Config.FlagListEditor();
                viewStatus.AddItem(10707, 1);
                viewStatus.AddItem(10708, 1);
                viewStatus.AddItem(10709, 1);
                viewStatus.AddItem(10715, 0x1);
                viewStatus.AddItem(10636, 0x1);
                _item.AddViewer(viewStatus);

                TPO.State.StateGroup _group = new TPO.State.StateGroup(3853);
                _group.AddValue(6002);

                TPO.State.StateParametr spStatusSignal = new TPO.State.StateParametr(10710, 0);
                spStatusSignal.AddViewer(0);
                _group.AddParametr(spStatusSignal);

                TPO.State.StateParametr spStatus = new TPO.State.StateParametr(10706, 0);
                spStatus.AddViewer(1);
                _group.AddParametr(spStatus);

                _group.OnGetGroupValue += new TPO.State.StateGroup.GetGroupValueExecute(GetReleState_EventExecute);
                _item.AddGroup(_group);
                return _item;
            }

            public static bool CheckLoadRele(SESSION Session)
            {

                    //"0.0.96.1.7.255" - Код энергонезависимой ошибки RTC

            unsafe
            {
                // Uses the caller's session as it stands; no session is opened or closed here.
                VARVALUE_CS _code = new VARVALUE_CS(dll.dlms_GetData(Session, "0.0.96.1.7.255", 1, 2)->Variable);
                // Only bit 15 of the low 16 bits decides: 0x8000 or 0x8001 give true, 0x7FFF gives
                // false, and higher bits are dropped by the UInt16 cast before the shift.
                return ((System.UInt16)_code.IntValue >> 15 & 1) != 0; //Проверка зависимых ошибок реле отключения
            }
            }
            
        }

        class TimeSPODES : ITPO_Time
        {
            public unsafe void GetDateTime(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst)
            {
                // Taken before the session opens, so the later difference covers opening, all
                // reads and closing.
                DateTime sys_timenow = DateTime.Now;

                dll.dlms_OpenSession(Session);
                DateTime dateMeter=GetDateTimeDLMS(Session);

               // Attribute 8 of the clock object; when its B21 byte is 0, the status attribute is
               // not read and pDst is set to 0.
               DLMSClasses* pr=dll.dlms_GetData(Session, "0.0.1.0.0.255", 8, 8);//тип переключения

                    byte canDST = (*pr).Profile.B21;
                    if (canDST > 0)
                    {
                        DLMSClasses* pr1 = dll.dlms_GetData(Session, "0.0.1.0.0.255", 8, 4);//статус часов
                        byte dstZone = (*pr1).CalendarClock.B40;
                        // Status byte trace: 0x88 has 0x80 set and gives 2, 0x08 gives 1, and 0xFF
                        // gives 0.
                        if (dstZone != 0xFF)
                            *pDst = (byte)((int)(dstZone & 0x80) > 0 ? 2 : 1);
                        else
                            *pDst = 0;
                    }
                    else
                    {
                        *pDst = 0;
                    }

                    dll.dlms_CloseSession(Session);

                    // компенсация наведенного запаздывания
                    TimeSpan ts = (DateTime.Now - sys_timenow);
                    // Example: if the reads took 1.4 s and the meter returned 11:59:59, dateMeter
                    // becomes 12:00:00.4 and pLocal gets 12:00:00, because milliseconds are
                    // written as 0.
                    dateMeter = dateMeter + ts;
                    pLocal->Hour  = (short)dateMeter.Hour;
                    pLocal->Minute  = (short)dateMeter.Minute;
                    pLocal->Second = (short)dateMeter.Second;
                    pLocal->MiliSecond = 0;

                    pLocal->Date = (short)dateMeter.Day;
                    pLocal->Month = (short)dateMeter.Month;
                    pLocal->Year = (short)dateMeter.Year;

                    // Date, weekday and time all come from the shifted dateMeter, so a shift
                    // across midnight moves the date and weekday together with the time.
                    pLocal->DayOfWeek = TPO.Tools.GetDayOfWeek_toTPO(dateMeter);
                    *pZone = 0;
            }
            /// <summary>
            /// Reads the clock at 0.0.1.0.0.255 through dlms_ReaIC8; GetDateTime calls it while its
            /// own session is open.
            /// </summary>
            public static unsafe DateTime GetDateTimeDLMS(SESSION Session)
            {
                return dll.dlms_ReaIC8(Session, "0.0.1.0.0.255");
            }

            /// <summary>
            /// Setting and correcting the time are delegated to dlms_vers_v0.TimeDLMSv1; only
            /// reading is handled in this class.
            /// </summary>
            public void SetDateTime(SESSION Session, DATETIME GMT, DATETIME Local)
            {
                dlms_vers_v0.TimeDLMSv1.SetDateTimeDLMS(Session, GMT, Local);
            }

            public unsafe void TimeCorrection(SESSION Session, CORRECTION* Сorrection)
            {
                dlms_vers_v0.TimeDLMSv1.TimeCorrectionDLMS(Session, Сorrection);
            }
        }
        #region доп параметры

        
        /// <summary>
        /// Info item defined by an OBIS string, an interface class number and an InfoDateType that
        /// chooses how the value read is turned into text.
        /// </summary>
        class InfoSpodes : TPO.Information.InfoItem
        {
           
            String obis = null;
            InfoDateType valueType;
            int icNumber;

            public InfoSpodes(int captionID, String obis, int icNumber, InfoDateType valueType)
            {
                this.captionID = captionID;
                this.obis = obis;
                this.icNumber = icNumber;
                this.valueType = valueType;
            }

            // Атрибут 2 объекта obis (у класса 3 - с множителем из атрибута 3), показанный по valueType;
            // слово модели 0.0.96.1.3.255 - разбором GetModelCaption
            public override unsafe void GetInfo(SESSION Session, char* pDesc)
            {
                dll.dlms_OpenSession(Session);
                VARVALUE_CS value = new VARVALUE_CS(dll.dlms_GetData(Session, obis, icNumber, 2)->Variable);
                // The scaler is read only for class 3, where attribute 3 is used and Items[0]
                // serves as the power of ten. Example: value 12345 with scaler -2 gives 123.45,
                // printed with invariant culture so the decimal mark is a point.
                VARVALUE_CS scalerUnit = icNumber == 3 ? new VARVALUE_CS(dll.dlms_GetData(Session, obis, 3, 3)->Variable) : null;
                dll.dlms_CloseSession(Session);

                String text = value.ToString();
                if (scalerUnit != null && scalerUnit.Items.Count > 0)
                    text = (value.DoubleValue * Math.Pow(10, scalerUnit.Items[0].IntValue)).ToString(System.Globalization.CultureInfo.InvariantCulture);

                // DateTimeValue is taken for every type, but only the Date and DateTime cases use
                // it, and a MinValue date leaves the text unchanged.
                DateTime date = value.DateTimeValue;
                uint model;
                switch (valueType)
                {
                    case InfoDateType.Serial:
                        text = v1.InfoSnumb.GetSnumbPart(text);
                        break;
                    case InfoDateType.SerialNumber:
                        text = v1.InfoSnumb.GetTechPart(text);
                        break;
                    case InfoDateType.Date:
                        if (date != DateTime.MinValue)
                            text = date.ToString("dd.MM.yyyy");
                        break;
                    case InfoDateType.DateTime:
                        if (date != DateTime.MinValue)
                            text = date.ToString("dd.MM.yyyy HH:mm:ss");
                        break;
                    default:
                        // Text becomes a model description only when the obis string, passed
                        // through dlms_vers.Protocol.Obis, equals 0.0.96.1.3.255 and the text
                        // parses as an unsigned integer; otherwise the raw or scaled text is kept.
                        if (dlms_vers.Protocol.Obis(obis) == "0.0.96.1.3.255" && uint.TryParse(text, out model))
                            text = GetModelCaption(model);
                        break;
                }
                Tools.StrToWchar(text, pDesc);
            }

            /// <summary>
            /// Leaves an empty string unchanged; otherwise it trims trailing spaces and appends ";
            /// ", so "(85) A " becomes "(85) A; ".
            /// </summary>
            static void AddSepartor(ref String modelStr)
            {
                if (modelStr.Length > 0)
                {
                    modelStr = modelStr.TrimEnd(' ');
                    modelStr += "; ";
                }
            }
            static void AddModelCaption(int captionId, ref String modelStr)
            {
                AddSepartor(ref modelStr);
                modelStr += Tools.GetCaption(captionId);
            }
            /// <summary>
            /// Starts with the value in hex and caption 7981 plus the low four bits. It always adds
            /// one caption for bit 0x80 (7965 when the bit is clear, 7966 when it is set), then one
            /// for each set bit among 0x20, 0x40, 0x1000 to 0x8000 and 0x100 to 0x800, in that
            /// order, joined by "; ". Bit 0x10 and bits above 0x8000 add nothing. Example: 0x1085
            /// gives "(1085) " with caption 7986, then 7966, then 7961.
            /// </summary>
            static String GetModelCaption(uint modelVal)
            {
                String str = null;

                str = String.Format("({0:X}) {1}", modelVal, Tools.GetCaption(((int)modelVal & 0x0f) + 7981));

                if ((modelVal & 0x0080) == 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7965);
                }
                else
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7966);
                }

                if ((modelVal & 0x0020) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7972);
                }

                if ((modelVal & 0x0040) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7958);
                }

                if ((modelVal & 0x1000) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7961);
                }

                if ((modelVal & 0x2000) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7962);
                }
                if ((modelVal & 0x4000) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7963);
                }

                if ((modelVal & 0x08000) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7964);
                }

                if ((modelVal & 0x100) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7967);
                }

                if ((modelVal & 0x200) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7968);
                }

                if ((modelVal & 0x400) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7969);
                }

                if ((modelVal & 0x800) != 0)
                {
                    AddSepartor(ref str);
                    str = str + Tools.GetCaption(7970);
                }

                return str;
            }
        }
        #endregion

}
