using System;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using static ce308.Prot;

namespace TPO.State
{
    /// <summary>
    /// Параметр секции Состояние
    /// </summary>
    public class StateParametr: IDisposable
    {
        /// <summary>
        /// ID надписи
        /// </summary>
        private int captionID;
        /// <summary>
        /// ID параметра в группе
        /// </summary>
        private int parametrID;
        /// <summary>
        /// ID группы
        /// </summary>
        private int subGroupIndex;
        /// <summary>
        /// Список просмотрщиков
        /// </summary>
        private List<int> viewersList;
        /// <summary>
        /// Указатель на функцию выводящую информацию об параметре Состояния
        /// </summary>
        public unsafe delegate void GetStateValueExecute(char* Ident,STATE_VALUE* value);

        /// <summary>
        /// Событие срабатывающее при чтении значения для параметра
        /// </summary>
        public event GetStateValueExecute OnGetStateValue;

        /// <summary>
        /// метод для запуска события OnGetStateValue
        /// </summary>
        protected unsafe void raise_OnGetStateValue(char* value0, STATE_VALUE* value1)
        {
          // The handler is copied to a local so an unsubscribe between the null check and the call
          // cannot leave a null delegate.
          GetStateValueExecute handler = OnGetStateValue;
          if (handler != null) handler(value0, value1);
        }

        /// <summary>
        /// Конструктор класса. Создает колекци просмотрщиков.
        /// </summary>
        /// <param name="captionID">ID надписи</param>
        /// <param name="subGroupIndex">ID группы</param>
        public StateParametr(int captionID, int subGroupIndex)
        {
            // parametrID stays 0 until it is set through ParametrID.
            this.captionID = captionID;
            this.subGroupIndex = subGroupIndex;
            // The list position is the value index: GetViewer(valueID) returns
            // viewersList[valueID]. Exactly one viewer has to be added per value, in value order.
            viewersList = new List<int>();
        }
                        
        /// <summary>
        /// Свойство - ID заголовка состояния
        /// </summary>
        public int CaptionID
        {
            get 
            {
                return captionID;
            }
            set 
            { 
                captionID = value; 
            }
        }

        /// <summary>
        /// Свойство - ID параметра группы
        /// </summary>
        public int ParametrID
        {
            get
            {
                return parametrID;
            }
            set
            {
                parametrID = value;
            }
        }

        /// <summary>
        /// Свойство - ID группы
        /// </summary>
        public int SubGroupIndex
        {
            get 
            { 
                return subGroupIndex; 
            }
            set 
            { 
                subGroupIndex = value; 
            }
        }
       
        /// <summary>
        /// Добавление просмотрщика
        /// </summary>
        /// <param name="viewerID">ID просмотрщика</param>
        public void AddViewer(int viewerID)
        {
            // This viewer's value index is its position in the list, which is the count before the
            // add.
            viewersList.Add(viewerID);
        }

        /// <summary>
        /// ID просмотрщика значения параметра по ID (индексу) значения
        /// </summary>
        /// <param name="valueID">ID значения</param>
        public int GetViewer(int valueID)
        {
            // Throws ArgumentOutOfRangeException when valueID is at least the number of viewers
            // added.
            return viewersList[valueID];
        }

        /// <summary>
        /// очистка памяти от объектов применяемых в классе
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool A_0)
        {
            // Both paths release the same list.
            if (A_0)
            {
                ClassDispose();
            }
            else
            {
                ClassDispose();
            }
        }

        /// <summary>
        /// очищает память занимаемую полями класса
        /// </summary>
        private void ClassDispose()
        {
            // The list stays non-null after clearing, so a second Dispose just clears an empty
            // list again.
            viewersList.Clear();

            if (viewersList is IDisposable)
            {
                ((IDisposable)viewersList).Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
