namespace TPO.State
{
    public partial class StateGroup
    {
        /// <summary>
        /// Параметр группы по его ID (индексу в группе)
        /// </summary>
        public StateParametr GetParametr(int ParametrID)
        {
            // Throws ArgumentOutOfRangeException for an id not below ParameterCount.
            return parametersList[ParametrID];
        }

        /// <summary>
        /// ID заголовка значения по его ID (индексу в группе)
        /// </summary>
        public int GetValueCaptionID(int ValueID)
        {
            // ValueID must be below ValueCount, or this throws.
            return valuesList[ValueID];
        }
    }
}
