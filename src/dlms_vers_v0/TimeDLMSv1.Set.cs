using System;
using TPO;
using dlms_vers;

namespace dlms_vers_v0
{
    // Установка и коррекция часов по DLMS: объект "Часы" 0.0.1.0.0.255 (класс 8).
    // Ими же пользуются TimeSPODES и TimeIecDlms (dlms_vers_v2).
    partial class TimeDLMSv1
    {
        const string CLOCK_OBIS = "0.0.1.0.0.255";
        const int CLOCK_CLASS = 8;
        const int CLOCK_TIME = 2;       // атрибут 2: дата и время
        const int CLOCK_SHIFT_TIME = 6; // метод 6 shift_time: сдвиг на long секунд

        // Ставит время счетчика (местное) записью атрибута 2; отказ счетчика - ProtocolException с его кодом
        internal static void SetDateTimeDLMS(SESSION Session, DATETIME GMT, DATETIME Local)
        {
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            // Only the local time is written to the meter. The GMT argument is not sent.
            int result = dlms_vers.Prot.dll.dlms_SetData(Session, CLOCK_OBIS, CLOCK_CLASS, CLOCK_TIME, new VARVALUE_CS(Tools.ToDateTime(Local)));
            dlms_vers.Prot.dll.dlms_CloseSession(Session);
            // The result is checked after the session is closed, so a refused write still closes
            // it before the exception.
            if (result != 0)
                throw new ce308.ProtocolException(result, ce308.Prot.dll.ErrorText(result) + " (set clock)");
        }

        // Сдвигает часы счетчика на Сorrection->Seconds методом shift_time; сдвиг сверх предела счетчика он отвергает
        internal static unsafe void TimeCorrectionDLMS(SESSION Session, CORRECTION* Сorrection)
        {
            // For example, 120 s goes as long, while 40000 s (over 32767) goes as double-long.
            int seconds = Сorrection->Seconds;
            // параметр метода - long; сдвиг вне его диапазона уходит как double-long, и счетчик его отвергает
            DlmsType type = seconds >= short.MinValue && seconds <= short.MaxValue ? DlmsType.Long : DlmsType.DoubleLong;
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            int result = dlms_vers.Prot.dll.dlms_Action(Session, CLOCK_OBIS, CLOCK_CLASS, CLOCK_SHIFT_TIME, new VARVALUE_CS(type, (long)seconds));
            dlms_vers.Prot.dll.dlms_CloseSession(Session);
            if (result != 0)
                throw new ce308.ProtocolException(result, ce308.Prot.dll.ErrorText(result) + " (shift clock)");
        }
    }
}
