/*
 * Turns journal events stored for this source into a numeric event code and readable Russian text,
 * written into unmanaged buffers supplied by the caller. GetJournalEventCode and
 * GetJournalEventDesc each look the event up in list by its id and copy its timestamp into the
 * DATETIME buffer. Both treat Values[0] as the event type. GetJournalEventDesc writes a "type.
 * caption" line into the first EVENT_VALUE entry and parses TextValue into a numeric payload. A
 * switch then passes that payload to a per-type handler, which decodes bit flags, packed fields or
 * exact codes into detail text for the second entry. Several types share one handler, and two
 * handlers also rewrite the first entry.
 */
using System;
using TPO;
using TPO.Journal;

namespace dlms_vers_v2
{
    partial class Journal_308SMP : JSource
    {
        protected uint lastIndex;
        /// <summary>
        /// Store that both public methods query with GetEvent(EventID). It must hold the requested
        /// event before either method is called, because neither method checks the looked-up event
        /// for null.
        /// </summary>
        protected JournalEventList list;

        /// <summary>
        /// Combines the event type with SourceID shifted left by 8 bits. For example, type 221 with
        /// SourceID 3 gives 221 + 768 = 989. The timestamp is copied into pEventDT before the code
        /// is written to pCode, and both pointers must be writable.
        /// </summary>
        public override unsafe void GetJournalEventCode(int EventID, DATETIME* pEventDT, long* pCode)
        {
            JournalEvent ev = list.GetEvent(EventID);
            Tools.SetDateToBuffer(pEventDT, ev.DT);
            *pCode = ev.Values[0] + (SourceID << 8);
        }
        /// <summary>
        /// Formats a count of seconds as hours:minutes:seconds. Hours are not padded and not
        /// wrapped at 24. For example, 3725 gives H = 1, minutes (3725 − 3600) / 60 = 2 and seconds
        /// 5, so the result is "1:02:05"; 90000 gives "25:00:00". The handler for type 221 uses it
        /// for outage durations.
        /// </summary>
        public static string SecToDT(ulong sec)
        {
            UInt64 H = sec / 3600;
            // Each division is an integer division, so sec - (sec / 60) * 60 is the remainder of
            // sec modulo 60. For 3725 that is 3725 − 62·60 = 5.
            return string.Format("{0}:{1:D2}:{2:D2}", H, (sec - H * 3600) / 60, sec - (sec / 60) * 60);
        }
        /// <summary>
        /// Fills the date buffer and two text entries for one event: pValue[0] gets the type line
        /// and pValue[1] gets the decoded detail. pValue must therefore point to at least two
        /// entries whose pText buffers can hold the strings. Count is only forwarded to some
        /// handlers. A type with no case in the switch keeps only its type line, and pValue[1] is
        /// not written for it.
        /// </summary>
        public override unsafe void GetJournalEventDesc(int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            // Numeric payload for the handlers. It stays 0 for types below 201.
            long eventValue;

            JournalEvent ev = list.GetEvent(EventID);
            // The timestamp is written before any parsing, so the date buffer is already filled
            // even if the payload parse below throws.
            Tools.SetDateToBuffer(pEventDT, ev.DT);

            String txt;
            // Only types 201 to 272 get a caption, whose id is the type plus 10600 (for example
            // 215 → 10815). Any other type becomes just its number followed by ". ".
            if ((ev.Values[0] > 200) && (ev.Values[0] < 273))
                txt = ev.Values[0].ToString() + ". " + Tools.GetCaption((int)ev.Values[0] + 10600);
            else
                txt = ev.Values[0].ToString() + ". ";
            // Every type from 201 upward, including those above 272, goes through long.Parse. That
            // call throws when TextValue is null or not an integer. Types below 201 skip parsing
            // and keep 0.
            if (ev.Values[0] >= 201)
                eventValue = long.Parse(ev.TextValue);
            else
                eventValue = 0;
            // The type line is written before dispatch, so handlers that write pValue[0]
            // themselves (the ones for 216 and 270) replace it.
            Tools.StrToWchar(txt, pValue[0].pText);

            // Several types share a handler: 209–211 use the relay decoder, 223–225 the limit
            // decoder, and 243–245 the handler for 245. Types 242 and 261 use the handler for 261,
            // and 265 and 268 the handler for 268. Types 231, 233, 250, 264, 266 and 269 all use
            // the handler for 264.
            switch (ev.Values[0])
            {
                case 201:
                    GetJournal_201_EventDesc(ev, eventValue, pValue);
                    break;
                case 203:
                    // Type 203 shows the payload text exactly as stored rather than decoding it.
                    Tools.StrToWchar(ev.TextValue, pValue[1].pText);
                    break;
                case 206:
                    // Only a payload of exactly 0x01 is reported as the switch to summer time. Any
                    // other payload, including 0, is reported as the switch to winter time.
                    if (eventValue == 0x01)
                        txt = "Переход на лето";
                    else
                        txt = "Переход на зиму";
                    Tools.StrToWchar(txt, pValue[1].pText);
                    break;
                case 209:
                case 210:
                case 211:
                    // The date pointer and Count are forwarded, but the relay decoder only writes
                    // pValue[1].
                    GetJournal_Rele_EventDesc(ev, eventValue, pEventDT, pValue, Count);
                    break;
                case 213:
                    GetJournal_213_EventDesc(ev, eventValue, pEventDT, pValue, Count);
                    break;
                case 214:
                    GetJournal_214_EventDesc(ev, eventValue, pEventDT, pValue, Count);
                    break;
                case 215:
                    GetJournal_215_EventDesc(ev, eventValue, pEventDT, pValue, Count);
                    break;
                case 216:
                    GetJournal_216_EventDesc(ev, eventValue, pEventDT, pValue, Count);
                    break;
                case 217:
                    // A payload of 0x40 selects caption 10944 and anything else selects 10943.
                    // This is the same mapping as GetJournal_217_EventDesc.
                    if (eventValue == 0x40)
                        Tools.StrToWchar(Tools.GetCaption(10944), pValue[1].pText);
                    else
                        Tools.StrToWchar(Tools.GetCaption(10943), pValue[1].pText);
                    break;
                case 218:
                    // Only 0x40 produces text (caption 10945). Every other payload writes an empty
                    // string into pValue[1].
                    if (eventValue == 0x40)
                        Tools.StrToWchar(Tools.GetCaption(10945), pValue[1].pText);
                    else
                        Tools.StrToWchar("", pValue[1].pText);
                    break;
                case 219:
                    GetJournal_219_EventDesc(ev, eventValue, pValue);
                    break;
                case 220:
                    GetJournal_220_EventDesc(ev, eventValue, pValue);
                    break;
                case 221:
                    GetJournal_221_EventDesc(ev, eventValue, pValue);
                    break;
                case 222:
                    GetJournal_222_EventDesc(ev, eventValue, pValue);
                    break;
                case 223:
                case 224:
                case 225:
                    GetJournal_Lim_EventDesc(ev, eventValue, pValue);
                    break;
                case 226:
                    GetJournal_226_EventDesc(ev, eventValue, pValue);
                    break;
                case 227:
                    GetJournal_227_EventDesc(ev, eventValue, pValue);
                    break;
                case 228:
                    GetJournal_228_EventDesc(ev, eventValue, pValue);
                    break;
                case 229:
                    GetJournal_229_EventDesc(ev, eventValue, pValue);
                    break;
                case 230:
                    GetJournal_230_EventDesc(ev, eventValue, pValue);
                    break;
                case 231:
                    GetJournal_264_EventDesc(ev, eventValue, pValue);
                    break;
                case 232:
                    GetJournal_232_EventDesc(ev, eventValue, pValue);
                    break;
                case 233:
                    GetJournal_264_EventDesc(ev, eventValue, pValue);
                    break;
                case 234:
                    GetJournal_234_EventDesc(ev, eventValue, pValue);
                    break;
                case 235:
                    // The cast to sbyte keeps only the low byte, read as signed, so the correction
                    // ranges from −128 to 127 seconds. A payload of 251 (0xFB) shows −5, and 5
                    // shows 5.
                    txt = "Величина коррекции: " + ((sbyte)eventValue).ToString() + " сек";
                    Tools.StrToWchar(txt, pValue[1].pText);
                    break;
                case 236:
                    GetJournal_236_EventDesc(ev, eventValue, pValue);
                    break;
                case 237:
                    GetJournal_237_EventDesc(ev, eventValue, pValue);
                    break;
                case 238:
                    GetJournal_238_EventDesc(ev, eventValue, pValue);
                    break;
                case 239:
                    GetJournal_239_EventDesc(ev, eventValue, pValue);
                    break;
                case 240:
                    GetJournal_240_EventDesc(ev, eventValue, pValue);
                    break;
                case 241:
                    GetJournal_241_EventDesc(ev, eventValue, pValue);
                    break;
                case 242:
                    GetJournal_261_EventDesc(ev, eventValue, pValue);
                    break;
                case 243:
                case 244:
                    GetJournal_245_EventDesc(ev, eventValue, pValue);
                    break;
                case 245:
                    GetJournal_245_EventDesc(ev, eventValue, pValue);
                    break;
                case 246:
                    GetJournal_246_EventDesc(ev, eventValue, pValue);
                    break;
                case 247:
                    GetJournal_247_EventDesc(ev, eventValue, pValue);
                    break;
                case 248:
                    GetJournal_248_EventDesc(ev, eventValue, pValue);
                    break;
                case 249:
                    GetJournal_249_EventDesc(ev, eventValue, pValue);
                    break;
                case 250:
                    GetJournal_264_EventDesc(ev, eventValue, pValue);
                    break;
                case 251:
                    GetJournal_251_EventDesc(ev, eventValue, pValue);
                    break;
                case 252:
                    // Types 252 and 253 show a fixed label, and their payload is not shown.
                    Tools.StrToWchar("Дата расчетного периода", pValue[1].pText);
                    break;
                case 253:
                    Tools.StrToWchar("Номер \"общего\" тарифа", pValue[1].pText);
                    break;
                case 254:
                    // Types 254 and 255 append the raw payload text after the label instead of
                    // using the parsed number.
                    Tools.StrToWchar("№ тарифа внешнего управления " + ev.TextValue, pValue[1].pText);
                    break;
                case 255:
                    Tools.StrToWchar("№ события " + ev.TextValue, pValue[1].pText);
                    break;
                case 256:
                    GetJournal_256_EventDesc(ev, eventValue, pValue);
                    break;
                case 257:
                    GetJournal_257_EventDesc(ev, eventValue, pValue);
                    break;
                case 258:
                    GetJournal_258_EventDesc(ev, eventValue, pValue);
                    break;
                case 259:
                    GetJournal_259_EventDesc(ev, eventValue, pValue);
                    break;
                case 260:
                    GetJournal_260_EventDesc(ev, eventValue, pValue);
                    break;
                case 261:
                    GetJournal_261_EventDesc(ev, eventValue, pValue);
                    break;
                case 262:
                    GetJournal_262_EventDesc(ev, eventValue, pValue);
                    break;
                case 263:
                    GetJournal_263_EventDesc(ev, eventValue, pValue);
                    break;
                case 264:
                    GetJournal_264_EventDesc(ev, eventValue, pValue);
                    break;
                case 265:
                    GetJournal_268_EventDesc(ev, eventValue, pValue);
                    break;
                case 266:
                    GetJournal_264_EventDesc(ev, eventValue, pValue);
                    break;
                case 267:
                    GetJournal_267_EventDesc(ev, eventValue, pValue);
                    break;
                case 268:
                    GetJournal_268_EventDesc(ev, eventValue, pValue);
                    break;
                case 269:
                    GetJournal_264_EventDesc(ev, eventValue, pValue);
                    break;
                case 270:
                    GetJournal_270_EventDesc(ev, eventValue, pValue);
                    break;
                case 271:
                    GetJournal_271_EventDesc(ev, eventValue, pValue);
                    break;
                case 272:
                    GetJournal_272_EventDesc(ev, eventValue, pValue);
                    break;
            }
        }

        /// <summary>
        /// Decodes a relay payload in which bit 0x80 separates a switching event (bit set) from a
        /// return (bit clear).
        /// </summary>
        private unsafe void GetJournal_Rele_EventDesc(JournalEvent ev, long eventValue, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            string txt = "";
            // For a switch, the cause sits in the remaining bits: 0x40 means by command and 0x43
            // means by power-up setting. Anything else names an event number taken from the low 6
            // bits.
            if ((eventValue & 0x80) != 0)
            {
                txt = txt + "Срабатывание: ";
                // The flag bit is removed before the comparisons, so 0xC0 becomes 0x40 and 0xC3
                // becomes 0x43.
                eventValue = eventValue & 0x7F;
                if (eventValue == 0x40)
                    txt = txt + "по команде";
                else if (eventValue == 0x43)
                    txt = txt + "по настройке при включении счетчика";
                else
                {
                    // Only the low 6 bits are kept, so event numbers run from 0 to 63. For
                    // example, 0xC5 → 0x45 (neither 0x40 nor 0x43) → 5, giving "по событию №5".
                    eventValue = eventValue & 0x3F;
                    txt = txt + "по событию №" + eventValue.ToString();
                }
            }
            else
            {
                txt = txt + "Возврат: ";
                // Return causes must match the whole payload: 0x20, 0x01, 0x02 or 0x03. Any other
                // value leaves just "Возврат: ".
                if (eventValue == 0x20)
                    txt = txt + "по окончанию события(ий)";
                else if (eventValue == 0x01)
                    txt = txt + "по окончанию события(ий) + кнопка";
                else if (eventValue == 0x02)
                    txt = txt + "по команде";
                else if (eventValue == 0x03)
                    txt = txt + "по команде + кнопка";
            }
            Tools.StrToWchar(txt, pValue[1].pText);
        }

        /// <summary>
        /// Reports bits 0–2 independently, each as its label followed by the YES or NO caption,
        /// joined with "; ". Payload 5 gives YES for bits 0 and 2 and NO for bit 1. Higher bits are
        /// ignored.
        /// </summary>
        private unsafe void GetJournal_215_EventDesc(JournalEvent ev, long eventValue, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            string Src2 = Tools.GetCaption(10930); //НЕТ
            string Src1 = Tools.GetCaption(10931); //ДА
            string S0 = Tools.GetCaption(10932); //Кнопка
            string S1 = Tools.GetCaption(10933); //Q
            string S2 = Tools.GetCaption(10934); //П
            if ((eventValue & 1) == 0)
                S0 = S0 + ": " + Src2;
            else
                S0 = S0 + ": " + Src1;
            if ((eventValue & 2) == 0)
                S1 = S1 + ": " + Src2;
            else
                S1 = S1 + ": " + Src1;
            if ((eventValue & 4) == 0)
                S2 = S2 + ": " + Src2;
            else
                S2 = S2 + ": " + Src1;

            Tools.StrToWchar(S0 + "; " + S1 + "; " + S2, pValue[1].pText);
        }

        private unsafe void GetJournal_216_EventDesc(JournalEvent ev, long eventValue, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
        {
            // Values[0] is the event type, so the first entry becomes, for example, "216 "
            // followed by caption 10890. This replaces the type line written by the dispatcher.
            long addr = ev.Values[0];
            Tools.StrToWchar(addr.ToString() + " " + Tools.GetCaption(10890), pValue[0].pText);
            // Payloads 4, 1, 2 and 0x40 select their own captions. Any other payload leaves
            // pValue[1] unwritten.
            if (eventValue == 4)
                Tools.StrToWchar(Tools.GetCaption(10942), pValue[1].pText);
            else if (eventValue == 1)
                Tools.StrToWchar(Tools.GetCaption(10940), pValue[1].pText);
            else if (eventValue == 2)
                Tools.StrToWchar(Tools.GetCaption(10941), pValue[1].pText);
            else if (eventValue == 0x40)
                Tools.StrToWchar(Tools.GetCaption(10939), pValue[1].pText);
        }

        /// <summary>
        /// Same mapping as the inline code for type 217 in the dispatcher: 0x40 gives caption 10944
        /// and anything else gives 10943.
        /// </summary>
        private unsafe void GetJournal_217_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            if (eventValue == 0x40)
                Tools.StrToWchar(Tools.GetCaption(10944), pValue[1].pText);
            else
                Tools.StrToWchar(Tools.GetCaption(10943), pValue[1].pText);
        }
        /// <summary>
        /// A payload of 0x40 gives caption 10973 and anything else gives 10972.
        /// </summary>
        private unsafe void GetJournal_267_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            if (eventValue == 0x40)
                Tools.StrToWchar(Tools.GetCaption(10973), pValue[1].pText);
            else
                Tools.StrToWchar(Tools.GetCaption(10972), pValue[1].pText);
        }
        /// <summary>
        /// Same mapping as the inline code for type 218: 0x40 gives caption 10945 and anything else
        /// gives an empty string.
        /// </summary>
        private unsafe void GetJournal_218_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            if (eventValue == 0x40)
                Tools.StrToWchar(Tools.GetCaption(10945), pValue[1].pText);
            else
                Tools.StrToWchar("", pValue[1].pText);
        }
        private unsafe void GetJournal_222_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            Tools.StrToWchar(Tools.GetCaption(10948), pValue[1].pText);
            string S = "";
            // 0x40 and 0x01 are matched as exact values. Otherwise bits 0x02 and 0x04 each add a
            // phrase ending in a comma, so payload 6 gives both phrases and payload 8 gives empty
            // text.
            if (eventValue == 0x40)
                S = S + "Прекращение анализа КЭ";
            else if (eventValue == 0x01)
                S = S + "Электроэнергия на данном интервале соответствует нормам КЭ";
            else
            {
                if ((eventValue & 0x02) != 0)
                    S = S + "Не соответствует КЭ по частоте,";
                if ((eventValue & 0x04) != 0)
                    S = S + "Не соответствует по уст. откл. напряжения,";
            }
            Tools.StrToWchar(S, pValue[1].pText);
        }
        /// <summary>
        /// Shared by types 223–225. A payload of 0x40 gives caption 10949 and anything else gives
        /// 10950.
        /// </summary>
        private unsafe void GetJournal_Lim_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            if (eventValue == 0x40)
                Tools.StrToWchar(Tools.GetCaption(10949), pValue[1].pText);
            else
                Tools.StrToWchar(Tools.GetCaption(10950), pValue[1].pText);
        }
        /// <summary>
        /// A payload of 0x40 gives caption 10952 and anything else gives 10951.
        /// </summary>
        private unsafe void GetJournal_226_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            if (eventValue == 0x40)
                Tools.StrToWchar(Tools.GetCaption(10952), pValue[1].pText);
            else
                Tools.StrToWchar(Tools.GetCaption(10951), pValue[1].pText);
        }
        /// <summary>
        /// A payload of exactly 0x40 reports a new limit count. Bits 0–2 independently report
        /// limits 1–3 exceeded, and each piece ends with "; ". Payload 5 reports limits 1 and 3.
        /// Payload 0x41 is not equal to 0x40, so it reports only limit 1.
        /// </summary>
        private unsafe void GetJournal_227_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if (eventValue == 0x40)
                txt = txt + "Начат новый отсчет лимитов энергии; ";
            if ((eventValue & 0x01) != 0)
                txt = txt + "Превышение лимита 1; ";
            if ((eventValue & 0x02) != 0)
                txt = txt + "Превышение лимита 2; ";
            if ((eventValue & 0x04) != 0)
                txt = txt + "Превышение лимита 3; ";
            Tools.StrToWchar(txt, pValue[1].pText);
        }
        private unsafe void GetJournal_228_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            // Payloads 1, 2 and 3 have their own captions. Every other value, including 0, falls
            // back to caption 10957.
            if (eventValue == 0x01)
                Tools.StrToWchar(Tools.GetCaption(10958), pValue[1].pText);
            else if (eventValue == 0x02)
                Tools.StrToWchar(Tools.GetCaption(10959), pValue[1].pText);
            else if (eventValue == 0x03)
                Tools.StrToWchar(Tools.GetCaption(10960), pValue[1].pText);
            else
                Tools.StrToWchar(Tools.GetCaption(10957), pValue[1].pText);
        }
        private unsafe void GetJournal_229_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            // A payload of 0x40 gives caption 10962 and anything else gives 10961.
            if (eventValue == 0x40)
                Tools.StrToWchar(Tools.GetCaption(10962), pValue[1].pText);
            else
                Tools.StrToWchar(Tools.GetCaption(10961), pValue[1].pText);
        }
        private unsafe void GetJournal_232_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            String str = "";

            // Port codes are 1 for PLC/Radio, 2 for optical and 3 for the extra port. Any other
            // payload leaves the text empty.
            if (eventValue == 1)
                str = "Порт: PLC/Radio";
            else if (eventValue == 2)
                str = "Порт: Опто";
            else if (eventValue == 3)
                str = "Порт: доп.";

            Tools.StrToWchar(str, pValue[1].pText);
        }
        /// <summary>
        /// Shared by six event types. A payload of 0x40 gives caption 10971 and anything else gives
        /// 10970.
        /// </summary>
        private unsafe void GetJournal_264_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            if (eventValue == 0x40)
                Tools.StrToWchar(Tools.GetCaption(10971), pValue[1].pText);
            else
                Tools.StrToWchar(Tools.GetCaption(10970), pValue[1].pText);
        }
        /// <summary>
        /// The payload packs two 32-bit halves. The low byte of the upper half carries the password
        /// and port flags. The lower half holds the new time as seconds counted from the fixed base
        /// DateTime built below.
        /// </summary>
        private unsafe void GetJournal_234_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt;
            int src;
            DateTime dt;

            // V takes bits 32–39. Bit 0 chooses password 2 over password 1, and bits 1–2 give the
            // port (1 PLC/Radio, 2 optical, 3 extra, 0 none). For example, V = 0x05 gives password
            // 2 and port (5 >> 1) & 3 = 2, optical.
            int V = (int)(eventValue >> 32) & 0xFF;
            txt = "";
            if ((V & 0x01) != 0) txt = txt + "Пароль: 2, ";
            else
                txt = txt + "Пароль: 1, ";
            src = (V >> 1) & 0x03;
            if (src == 1)
                txt = txt + "порт: PLC/Radio ";
            if (src == 2)
                txt = txt + "порт: Опто ";
            if (src == 3)
                txt = txt + "порт: доп. ";
            txt = txt + ", новое время: ";

            dt = new DateTime(2012, 1, 1, 0, 0, 0);
            // The mask keeps the lower 32 bits as an unsigned count of seconds. For example, 86400
            // moves the result exactly one day past the base.
            dt = dt.AddSeconds(eventValue & 0xFFFFFFFF);
            // The order is day.month.year followed by the time. D2 only sets a minimum width, so
            // the year prints with all its digits.
            txt = txt + string.Format("{0:D2}.{1:D2}.{2:D2} {3:D2}:{4:D2}:{5:D2}", dt.Day, dt.Month, dt.Year, dt.Hour, dt.Minute, dt.Second);

            Tools.StrToWchar(txt, pValue[1].pText);
        }
        /// <summary>
        /// Uses the same password and port layout as the handler for 234, but in the lowest bits of
        /// the payload itself and without a time. Payload 3 gives password 2 and port (3 &gt;&gt;
        /// 1) &amp; 3 = 1, PLC/Radio.
        /// </summary>
        private unsafe void GetJournal_236_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string str;
            int src;

            str = "";
            if ((eventValue & 0x01) != 0) str = str + "Пароль: 2, ";
            else
                str = str + "Пароль: 1, ";
            src = (int)(eventValue >> 1) & 0x03;
            if (src == 1)
                str = str + "порт: PLC/Radio ";
            if (src == 2)
                str = str + "порт: Опто ";
            if (src == 3)
                str = str + "порт: доп. ";

            Tools.StrToWchar(str, pValue[1].pText);
        }
        private unsafe void GetJournal_240_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt;
            int src, dst;

            txt = "";
            if ((eventValue & 0x01) != 0) txt = txt + "Пароль: 2, ";
            else
                txt = txt + "Пароль: 1, ";
            src = (int)(eventValue >> 1) & 0x03;
            if (src == 1)
                txt = txt + "c порта PLC/Radio ";
            if (src == 2)
                txt = txt + "с порта Опто ";
            if (src == 3)
                txt = txt + "с порта доп. ";
            // The destination port uses bits 3–4 with the same coding as the source. For 0x13: the
            // password is 2, the source is (0x13 >> 1) & 3 = 1 (PLC/Radio) and the destination is
            // (0x13 >> 3) & 3 = 2 (optical).
            dst = (int)(eventValue >> 3) & 0x03;
            if (dst == 1)
                txt = txt + "для порта PLC/Radio ";
            if (dst == 2)
                txt = txt + "для порта Опто ";
            if (dst == 3)
                txt = txt + "для порта доп. ";

            Tools.StrToWchar(txt, pValue[1].pText);
        }
        /// <summary>
        /// Shared by types 265 and 268. Bits 0 and 1 name the changed passwords: payload 3 gives
        /// "пароля 1, пароля 2", and payload 0 gives only the prefix.
        /// </summary>
        private unsafe void GetJournal_268_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) != 0)
                txt = txt + "пароля 1";
            if ((eventValue & 0x02) != 0)
            {
                // A separator is added only when text already exists, so the list never starts
                // with one. The following handlers build their lists the same way.
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "пароля 2";
            }
            Tools.StrToWchar("Изменение: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bit 0 reports a change to the current-transformer ratio and bit 1 to the
        /// voltage-transformer ratio. Payload 3 lists both, and payload 0 leaves only the prefix.
        /// </summary>
        private unsafe void GetJournal_272_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            // With a small positive mask, the result of & is either 0 or the mask itself, so "> 0"
            // acts the same as "!= 0" here.
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "трансформатора тока";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "трансформатора напряжения";
            }
            Tools.StrToWchar("Изменение коэффициентов: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Shared by types 242 and 261. Bit 0 reports a credit change and bit 1 a change to daily
        /// consumption above the credit, joined with "; ".
        /// </summary>
        private unsafe void GetJournal_261_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "кредит";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "величина суточного потребления сверх кредита";
            }
            Tools.StrToWchar("Изменены: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bits 0–2 report limits 1–3 and bit 3 reports the percentage of limit 1. There is no
        /// prefix, so payload 0 writes empty text, and payload 9 gives "Лимит 1; % лимита 1".
        /// </summary>
        private unsafe void GetJournal_260_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Лимит 1";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Лимит 2";
            }
            if ((eventValue & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Лимит 3";
            }
            if ((eventValue & 0x08) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "% лимита 1";
            }
            Tools.StrToWchar(txt, pValue[1].pText);
        }
        private unsafe void GetJournal_271_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            // Only the first eight entries of the array from Tools.IntToBits are read, so it must
            // have at least eight.
            byte[] tbits = Tools.IntToBits((ulong)eventValue);

            int i = 0;
            do
            {
                // A nonzero entry i adds the tariff label T(i+1). For example, entries 0 and 2
                // nonzero give "T1; T3".
                if (tbits[i] > 0)
                {
                    if (txt.Length > 0) txt = txt + "; ";
                    int t = i + 1;
                    txt = txt + ("T" + t.ToString());
                }
                i++;
            }
            while (i < 8);
            Tools.StrToWchar("Изменение приоритетов " + txt, pValue[1].pText);
        }
        private unsafe void GetJournal_262_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            // Same eight-entry scan as the priority handler, but with ", " as the separator and a
            // "тарифу N" label for each nonzero entry.
            byte[] tbits = Tools.IntToBits((ulong)eventValue);

            int i = 0;
            do
            {
                if (tbits[i] > 0)
                {
                    if (txt.Length > 0) txt = txt + ", ";
                    int t = i + 1;
                    txt = txt + "тарифу " + t.ToString();
                }
                i++;
            }
            while (i < 8);
            Tools.StrToWchar("Изменена стоимость ЭЭ по: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bits 0–2 report, in turn, daylight-saving enabled, disabled, and its transition date
        /// changed. Several can appear together, joined with "; ".
        /// </summary>
        private unsafe void GetJournal_237_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Переход включен";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Переход выключен";
            }
            if ((eventValue & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Изменена дата/время перехода";
            }
            Tools.StrToWchar(txt, pValue[1].pText);
        }
        /// <summary>
        /// Bit 0 reports display settings changed and bit 1 sound settings changed. Other bits add
        /// nothing.
        /// </summary>
        private unsafe void GetJournal_239_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Изменение настроек индикации";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Изменение настроек звукового сигнала";
            }
            Tools.StrToWchar(txt, pValue[1].pText);
        }
        /// <summary>
        /// Bits 0–2 name channels 1–3 and bit 6 (0x40) names the serial number. Bits 3–5 are not
        /// tested.
        /// </summary>
        private unsafe void GetJournal_238_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Канал 1";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Канал 2";
            }
            if ((eventValue & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Канал 3";
            }
            if ((eventValue & 0x40) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Зав. номер";
            }
            Tools.StrToWchar(txt, pValue[1].pText);
        }
        /// <summary>
        /// Bit 0 reports settings changed and bit 1 trigger conditions changed, joined with "; ".
        /// </summary>
        private unsafe void GetJournal_241_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Изменены настройки";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "Изменены условия срабатывания";
            }
            Tools.StrToWchar(txt, pValue[1].pText);
        }
        /// <summary>
        /// Shared by types 243–245. Bits 0–2 name the voltage, current and frequency levels, joined
        /// with ", " after the prefix.
        /// </summary>
        private unsafe void GetJournal_245_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "уровни напряжения";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "уровни тока";
            }
            if ((eventValue & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "уровни частоты";
            }
            Tools.StrToWchar("Изменены: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bit 0 reports the limit changed and bit 1 the trigger delay changed. Payload 3 lists
        /// both.
        /// </summary>
        private unsafe void GetJournal_246_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "лимита";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "задержки срабатывания";
            }
            Tools.StrToWchar("Изменения: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bit 0 reports the limit changed and bit 1 the control time changed. Payload 0 leaves
        /// only the prefix.
        /// </summary>
        private unsafe void GetJournal_247_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "лимита";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "времени контроля";
            }
            Tools.StrToWchar("Изменения: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bits 0–2 name daily schedules, seasons and exception days. Payload 6 gives "сезоны,
        /// исключит. дни".
        /// </summary>
        private unsafe void GetJournal_248_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "суточные расписания";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "сезоны";
            }
            if ((eventValue & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "исключит. дни";
            }
            Tools.StrToWchar("Изменения: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bit 0 reports the date changed and bit 1 the activation flag changed.
        /// </summary>
        private unsafe void GetJournal_249_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "дата";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "признак активации";
            }
            Tools.StrToWchar("Изменения: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bits 0–2 name voltage hysteresis, current hysteresis and channel comparison threshold.
        /// Along the way the first entry is also rewritten with a fixed title.
        /// </summary>
        private unsafe void GetJournal_270_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "гистерезиса напряжения";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "гистерезиса тока";
            }
            // Values[0] is the event type, so the first entry becomes "270" followed by the fixed
            // title, replacing the captioned type line.
            long addr = ev.Values[0];
            Tools.StrToWchar(addr.ToString() + " Изменение гистерезисов и порога сравнения измерительных каналов", pValue[0].pText);
            // This check runs after pValue[0] has been written, but it only extends the detail
            // text for pValue[1].
            if ((eventValue & 0x04) != 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "порога сравнения измерительных каналов";
            }
            Tools.StrToWchar("Изменение: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Bits 0–3 name the interval start weekday, the reference voltage, the dip threshold and
        /// the overvoltage threshold, joined with ", ".
        /// </summary>
        private unsafe void GetJournal_263_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "день недели начала измерительного интервала";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "опорное напряжение";
            }
            if ((eventValue & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "пороговое значение провала напряжения";
            }
            if ((eventValue & 0x08) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "пороговое значение перенапряжения";
            }
            Tools.StrToWchar("Изменены: " + txt, pValue[1].pText);
        }
        private unsafe void GetJournal_257_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            // Bit 3 (0x08) reports tariffing disabled and hides all other bits. Payload 0x0D
            // therefore reports only the disabled state.
            if ((eventValue & 0x08) != 0)
            {
                txt = "Тарификация отключена";
            }
            else
            {
                // Bits 0–2 list the active tariff modes. Payload 5 gives "Режимы тарификации: по
                // расписанию; по событию".
                if ((eventValue & 0x01) > 0)
                {
                    if (txt.Length > 0) txt = txt + "; ";
                    txt = txt + "по расписанию";
                }
                if ((eventValue & 0x02) > 0)
                {
                    if (txt.Length > 0) txt = txt + "; ";
                    txt = txt + "внешняя"; // внешним сигналом
                }
                if ((eventValue & 0x04) > 0)
                {
                    if (txt.Length > 0) txt = txt + "; ";
                    txt = txt + "по событию";
                }
                txt = "Режимы тарификации: " + txt;
            }
            Tools.StrToWchar(txt, pValue[1].pText);
        }
        private unsafe void GetJournal_256_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            // Names are matched to entries 0–6 by position, so their order must follow the entry
            // index.
            string[] cnames = new string[7] { "интервал профилей", "данные профиля 1", "данные профиля 2", "данные профиля 3", "данные профиля 4", "данные профиля 5", "данные профиля 6" };

            int i;
            byte[] data = Tools.IntToBits((ulong)eventValue);
            // A nonzero entry 7 reports only that the profile data was cleared, and entries 0–6
            // are then not listed.
            if (data[7] != 0) txt = "Выполнена очистка данных профилей";
            else
            {
                i = 0;
                do
                {
                    // Each nonzero entry among 0–6 adds its name. For example, entries 0 and 2 add
                    // "интервал профилей, данные профиля 2".
                    if (data[i] != 0)
                    {
                        if (txt.Length > 0) txt = txt + ", ";
                        txt = txt + cnames[i];
                    }
                    i++;
                }
                while (i < 7);
                // The clearing phrase is added even when no entry is set, which gives "Изменены:
                // выполнена очистка данных профилей".
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "выполнена очистка данных профилей";
                txt = "Изменены: " + txt;
            }
            Tools.StrToWchar(txt, pValue[1].pText);
        }
        private unsafe void GetJournal_259_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "расписание контроля";
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "лимиты";
            }
            if ((eventValue & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + "интервал интегрирования";
            }
            Tools.StrToWchar("Изменены: " + txt, pValue[1].pText);
        }
        private unsafe void GetJournal_258_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";
            // Seven names matched to entries 0–6 by position. Changing their order changes which
            // setting each entry reports.
            string[] cnames = new string[7] { "контроль мощности на интервале", "контроль прогнозируемой мощности на интервале", "контроль мгновенной мощности",
				"контроль малого потребления","контроль энергии","режим контроля энергии","тип контролируемой энергии"};

            int i;
            byte[] data = Tools.IntToBits((ulong)eventValue);

            i = 0;
            do
            {
                if (data[i] != 0)
                {
                    if (txt.Length > 0) txt = txt + ", ";
                    txt = txt + cnames[i];
                }
                i++;
            }
            while (i < 7);
            Tools.StrToWchar("Изменены: " + txt, pValue[1].pText);
        }
        /// <summary>
        /// Dip depth is held in hundredths of a percent above bit 8, and duration in seconds
        /// (0–255) in the low byte. For example, 1024010 = 0x0FA00A gives 4000 / 100 = 40.00 % and
        /// 10 s. F2 uses the current culture's decimal separator.
        /// </summary>
        private unsafe void GetJournal_219_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            Tools.StrToWchar(string.Format("Глубина провала: {0:F2} %; Длительность: {1} сек",
                (eventValue >> 8) / 100.0, eventValue & 0xFF), pValue[1].pText);
        }
        /// <summary>
        /// Same layout as the dip handler, with the value in hundredths of a volt. For example,
        /// 6016005 = (23500 &lt;&lt; 8) + 5 gives 235.00 V and 5 s.
        /// </summary>
        private unsafe void GetJournal_220_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            Tools.StrToWchar(string.Format("Величина перенапряжения: {0:F2} В; Длительность: {1} сек",
                (eventValue >> 8) / 100.0, eventValue & 0xFF), pValue[1].pText);
        }
        private unsafe void GetJournal_221_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt;

            // The upper 32 bits carry flags. Bit 0 marks the end of an outage, whose duration in
            // seconds comes from the lower 32 bits.
            int V = (int)(eventValue >> 32);
            txt = "";
            // When bit 0 is set, the duration goes through SecToDT. For example, a lower half of
            // 3725 prints "длительность 1:02:05 сек". Bit 1 (outage start) is only checked when
            // bit 0 is clear.
            if ((V & 0x01) > 0)
                txt = string.Format("Окончание перерыва электроснабжения; длительность {0} сек", SecToDT((UInt64)(Int32)eventValue));
            else
                if ((V & 0x02) != 0) txt = "Начало перерыва электроснабжения";
            // Bit 2 appends the missing-battery note whichever of the other flags is set.
            if ((V & 0x04) != 0)
                txt = txt + ", отсутсвовала батарейка";

            Tools.StrToWchar(txt, pValue[1].pText);
        }
        /// <summary>
        /// The amount is the lower 32 bits read as a signed int and divided by 100. The password
        /// number is the upper bits plus 1, so a stored 0 shows password 1. For example, an upper
        /// half of 1 with a lower half of 15000 gives 150.00 and password 2.
        /// </summary>
        private unsafe void GetJournal_251_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            Tools.StrToWchar(string.Format("Величина пополнения: {0:F2}, пароль {1};",
                ((((Int32)eventValue) / 100.0)), ((eventValue >> 32) + 1)), pValue[1].pText);
        }
        private unsafe void GetJournal_230_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt;
            int V;

            // src holds the upper 32 bits with the state flags, and cnt holds the lower 32 bits as
            // a signed trigger counter.
            int src = (int)(eventValue >> 32);
            int cnt = (int)eventValue;
            txt = "";
            // The low two bits select one of four states. For example, src = 6 gives state 2
            // ("Взлом"), and bit 2 then adds the missing-battery note.
            V = (src & 0x03);
            switch (V)
            {
                case (0x00): txt = txt + "Не установлена (последнее срабатывание)"; break;
                case (0x01): txt = txt + "Установлена"; break;
                case (0x02): txt = txt + "Взлом"; break;
                case (0x03): txt = txt + "Обжата"; break;
            }
            if ((src & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + ", ";
                txt = txt + "отсутсвовала батарейки";
            }
            // The counter is always appended after the state. For example, src 6 and cnt 12 give
            // "Взлом, отсутсвовала батарейки; счетчик срабатываний: 12".
            Tools.StrToWchar(string.Format("{0}; счетчик срабатываний: {1}", txt, cnt), pValue[1].pText);
        }

        /// <summary>
        /// A payload of exactly 0 gives caption 10900 alone. Bits 0–5 and bit 7 each append
        /// captions 10901 to 10907 in bit order, joined with "; ", so 0x81 gives 10901 then 10907.
        /// Bit 6 (0x40) is not tested, so a payload of 0x40 alone writes empty text.
        /// </summary>
        private unsafe void GetJournal_201_EventDesc(JournalEvent ev, long eventValue, EVENT_VALUE* pValue)
        {
            string txt = "";

            if (eventValue == 0)
                txt = Tools.GetCaption(10900);
            if ((eventValue & 0x01) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + Tools.GetCaption(10901);
            }
            if ((eventValue & 0x02) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + Tools.GetCaption(10902);
            }
            if ((eventValue & 0x04) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + Tools.GetCaption(10903);
            }
            if ((eventValue & 0x08) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + Tools.GetCaption(10904);
            }
            if ((eventValue & 0x10) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + Tools.GetCaption(10905);
            }
            if ((eventValue & 0x20) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + Tools.GetCaption(10906);
            }
            if ((eventValue & 0x80) > 0)
            {
                if (txt.Length > 0) txt = txt + "; ";
                txt = txt + Tools.GetCaption(10907);
            }

            Tools.StrToWchar(txt, pValue[1].pText);
            return;
        }
    }
}
