namespace TPO.State
{
    public partial class StateItem
    {
        /// <summary>
        /// Возвращает описание группы: заголовок, число параметров и значений
        /// </summary>
        /// <param name="GroupID">ID группы</param>
        /// <param name="pDesc">Указатель на структуру</param>
        public unsafe void GetStateGroupDesc(int GroupID, STATE_GROUP_DESC* pDesc)
        {
            // GroupID is the position in groupsList, because AddGroup assigns it that way. An ID
            // outside 0..GroupsCount-1 throws ArgumentOutOfRangeException.
            StateGroup group = groupsList[GroupID];
            pDesc->captionID = group.CaptionID;
            pDesc->paramCount = group.ParameterCount;
            pDesc->valueCount = group.ValueCount;
        }

        /// <summary>
        /// Возвращает ID заголовка параметра группы
        /// </summary>
        public int GetStateParameterCaptionID(int GroupID, int ParameterID)
        {
            return groupsList[GroupID].GetParametr(ParameterID).CaptionID;
        }

        /// <summary>
        /// Возвращает индекс подгруппы параметра группы
        /// </summary>
        public int GetStateParameterSubGroupIndex(int GroupID, int ParameterID)
        {
            return groupsList[GroupID].GetParametr(ParameterID).SubGroupIndex;
        }

        /// <summary>
        /// Возвращает ID заголовка значения группы
        /// </summary>
        public int GetStateValueCaptionID(int GroupID, int ValueID)
        {
            // ValueID is passed unchanged to the group, so it uses the same numbering as the
            // values in STATE_VALUE records.
            return groupsList[GroupID].GetValueCaptionID(ValueID);
        }

        /// <summary>
        /// Возвращает ID просмотрщика значения параметра группы
        /// </summary>
        public int GetStateValueViewerID(int GroupID, int ParameterID, int ValueID)
        {
            // ValueID indexes the parameter's viewer list. Viewers must therefore be added to a
            // parameter in value order.
            return groupsList[GroupID].GetParametr(ParameterID).GetViewer(ValueID);
        }
    }
}
