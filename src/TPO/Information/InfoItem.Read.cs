using System;

namespace TPO.Information
{
    public partial class InfoItem
    {
        /// <summary>
        /// Имя параметра запроса без скобок: ключ значений группового чтения
        /// </summary>
        public static string ParamName(string command)
        {
            // Cuts at the first '(' so commands that differ only in their bracketed part share one
            // key, e.g. "ABC(1)" gives "ABC"; a command without '(' is its own key.
            int i = command.IndexOf('(');
            return i < 0 ? command : command.Substring(0, i);
        }

        /// <summary>
        /// Текст запроса параметра пункта
        /// </summary>
        public virtual unsafe void GetReadParam(string* val)
        {
            string s;
            GetReadParam(out s);
            *val = s;
        }

        /// <summary>
        /// Текст запроса параметра пункта
        /// </summary>
        public virtual void GetReadParam(out string val)
        {
            val = ReadCommand;
        }

        /// <summary>
        /// Переносит прочитанное значение параметра (из значений группового чтения) в буфер хоста
        /// </summary>
        /// <returns>false, если значение не прочитано</returns>
        public virtual unsafe bool SetReadParam(char* pDesc)
        {
            string cmd;
            GetReadParam(&cmd);
            string[] values;
            // A missing key, an empty answer or a first value starting with "ERR" all count as not
            // read, and the host buffer is left as it was.
            if (!ce308.Prot.dll.groupValues.TryGetValue(ParamName(cmd), out values) || values.Length == 0 || values[0].StartsWith("ERR"))
                return false;
            string text = SetReadValue(values[0]);
            // Null comes back when no handler is attached or the handler has no value to show.
            if (text == null)
                return false;
            Tools.StrToWchar(text, pDesc);
            return true;
        }

        /// <summary>
        /// Читает параметр пункта у счетчика и переносит его значение в буфер хоста
        /// </summary>
        public virtual unsafe void GetInfo(SESSION Session, char* pDesc)
        {
            string cmd;
            GetReadParam(&cmd);
            if (!string.IsNullOrEmpty(cmd))
            {
                ce308.Prot.dll.Read(cmd);
                // Stored under the bare name so SetReadParam finds the answer by the same key;
                // this replaces any earlier answer for that name.
                ce308.Prot.dll.groupValues[ParamName(cmd)] = ce308.Prot.dll.valuesArr.ToArray();
            }
            // On any failure the host gets an empty string instead of stale text.
            if (!SetReadParam(pDesc))
                *pDesc = '\0';
        }
    }
}
