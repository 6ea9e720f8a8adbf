using System;
using dlms_vers;

namespace TPO.Command
{
    /// <summary>
    /// Посылка команды счетчику по DLMS (вызов метода или запись атрибута объекта)
    /// </summary>
    static class DlmsCommand
    {
        /// <summary>
        /// Открывает сеанс, вызывает метод method объекта obis класса classId, закрывает сеанс.
        /// Отказ счетчика (код результата не 0) выдается исключением после закрытия сеанса.
        /// </summary>
        public static void Action(SESSION Session, string obis, int classId, int method, VARVALUE_CS parameter)
        {
            // The flag is set before the session is opened.
            dlms_vers.Protocol.CloseByError = true;
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            int result = dlms_vers.Prot.dll.dlms_Action(Session, obis, classId, method, parameter);
            // The session is closed before the result is checked, so a refusal by the meter still
            // ends the session before Check throws.
            dlms_vers.Prot.dll.dlms_CloseSession(Session);
            // For class 70 and method 1 the request reads "ACTION <obis>/70/m1".
            Check(string.Format("ACTION {0}/{1}/m{2}", obis, classId, method), result);
        }

        /// <summary>
        /// Открывает сеанс, записывает атрибут attribute объекта obis класса classId, закрывает сеанс.
        /// Отказ счетчика (код результата не 0) выдается исключением после закрытия сеанса.
        /// </summary>
        public static void Set(SESSION Session, string obis, int classId, int attribute, VARVALUE_CS value)
        {
            dlms_vers.Protocol.CloseByError = true;
            dlms_vers.Prot.dll.dlms_OpenSession(Session);
            int result = dlms_vers.Prot.dll.dlms_SetData(Session, obis, classId, attribute, value);
            dlms_vers.Prot.dll.dlms_CloseSession(Session);
            Check(string.Format("SET {0}/{1}/{2}", obis, classId, attribute), result);
        }

        static void Check(string request, int result)
        {
            // 0 is success. The text for a dlms_vers result code comes from
            // ce308.Prot.dll.ErrorText.
            if (result != 0)
                throw new ce308.ProtocolException(result, string.Format("{0}: {1}", request, ce308.Prot.dll.ErrorText(result)));
        }
    }
}
