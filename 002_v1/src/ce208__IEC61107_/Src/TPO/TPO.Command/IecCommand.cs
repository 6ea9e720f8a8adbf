using System;
using static ce308.Prot;

namespace TPO.Command
{
    /// <summary>
    /// Посылка команды счетчику по МЭК 61107 (строка записи W)
    /// </summary>
    static class IecCommand
    {
        /// <summary>
        /// Открывает сеанс, записывает команду, закрывает сеанс.
        /// Отказ счетчика (ответ ERRnn) выдается исключением после закрытия сеанса.
        /// </summary>
        /// <param name="Session">Сессия соединения со счетчиком</param>
        /// <param name="command">Команда, например "CMDCT(8)"</param>
        public static void Write(SESSION Session, string command)
        {
            dll.OpenSesWhithIdentif(Session, true);
            dll.valuesArr.Clear(); // возможны ранее прочитанные
            dll.Write(command);
            string error = GetError();
            dll.CloseSes();
            if (error != null)
                throw new InvalidOperationException(command + ": " + error);
        }

        /// <summary>
        /// Код отказа последнего ответа счетчика (ERRnn) или null
        /// </summary>
        public static string GetError()
        {
            return dll.valuesArr.Find(v => v.StartsWith("ERR"));
        }
    }
}
