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
        /// Отказ счетчика (ответ ERRnn) выдается протоколом исключением ProtocolException (сеанс закрывается).
        /// </summary>
        /// <param name="Session">Сессия соединения со счетчиком</param>
        /// <param name="command">Команда, например "CMDCT(8)"</param>
        public static void Write(SESSION Session, string command)
        {
            // Every command opens and closes its own session, so N commands need N session setups.
            dll.OpenSesWhithIdentif(Session, true);
            dll.Write(command);
            dll.CloseSes();
        }
    }
}
