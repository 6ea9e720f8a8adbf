namespace TPO.Command
{
    partial class CommandItem
    {
        /// <summary>
        /// Возвращает команду по её ID
        /// </summary>
        public CommandValue GetValue(int ValueID)
        {
            // ValueID must be 0..value count - 1; any other value throws
            // ArgumentOutOfRangeException.
            return valueList[ValueID];
        }
    }
}
