using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using static ce308.Prot;

namespace TPO.State
{
    /// <summary>
    /// Группа 
    /// </summary>
    public partial class StateGroup : IDisposable
    {
        /// <summary>
        /// Событие срабатывающее перед чтением значения группы параметров
        /// </summary>
        ///	 <param name = "Session">Сессия, которую должен применить драйвер для получения этого параметра.</param>
        ///	 <param name = "pValue">Указатель на массив структур, определяющих параметры считываемых данных.</param>
        public event GetGroupValueExecute OnBeforeGetGroupValue;

        /// <summary>
        /// Событие срабатывающее при чтении значения группы параметров
        /// </summary>
        ///	 <param name = "Session">Сессия, которую должен применить драйвер для получения этого параметра.</param>
        ///	 <param name = "pValue">Указатель на массив структур, определяющих параметры считываемых данных.</param>
        public event GetGroupValueExecute OnGetGroupValue;

        /// <summary>
        /// ID заголовка
        /// </summary>
        private int captionID;
        /// <summary>
        /// ID группы
        /// </summary>
        private int groupID;
        /// <summary>
        /// Признак чтения всей группы вместе. Устанавливается в true, когда есть хоть один параметр с false в поле ReadCurrent;
        /// </summary>
        private bool readAllGroup;
        /// <summary>
        /// Параметр для опроса всей группы
        /// </summary>
        private string readParam;

        /// <summary>
        /// Список параметров состояния для группы
        /// </summary>
        protected List<StateParametr> parametersList;
        /// <summary>
        /// Список значения состояния для группы
        /// </summary>
        protected List<int> valuesList;

        /// <summary>
        /// Конструктор класса. Создает колекции параметров и значений. 
        /// </summary>
        /// <param name="captionID">ID надписи</param>
        public StateGroup(int captionID)
        {
            // Starts true here. Only the ReadAllGroup setter changes it afterwards.
            this.readAllGroup = true;
            this.captionID = captionID;
            parametersList = new List<StateParametr>();
            valuesList = new List<int>();
        }

        /// <summary>
        /// очистка памяти от объектов применяемых в классе
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool A_0)
        {
            // Both paths call ClearAllLists, so Dispose(false) also disposes the parameters.
            if (A_0)
            {
                ClearAllLists();
            }
            else
            {
                ClearAllLists();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///  очищает память занимаемую полями класса
        /// </summary>
        private void ClearAllLists()
        {
            // The count check before do-while keeps an empty list from being indexed. Null entries
            // are skipped, and the group owns and disposes every parameter.
            int i = 0;
            if (0 < parametersList.Count)
            {
                do
                {
                    if (parametersList[i] != null)
                    {
                        parametersList[i].Dispose();
                    }
                    i++;
                }
                while (i < parametersList.Count);
            }
            parametersList.Clear();

            if (parametersList is IDisposable)
            {
                ((IDisposable)parametersList).Dispose();
            }
            valuesList.Clear();

            if (valuesList is IDisposable)
            {
                ((IDisposable)valuesList).Dispose();
            }
        }

        /// <summary>
        /// Добавление значения
        /// </summary>
        /// <param name="valueID">ID значения</param>
        public void AddValue(int valueID)
        {
            // The list index of the caption id is the ValueID that GetValueCaptionID takes.
            valuesList.Add(valueID);
        }

        /// <summary>
        /// Добавление параметра
        /// </summary>
        /// <param name="parametr">Параметр</param>
        public void AddParametr(StateParametr parametr)
        {
            // ParametrID becomes the list index, starting at 0, so GetParametr(ParametrID) returns
            // this same object.
            parametersList.Add(parametr);
            parametr.ParametrID = parametersList.Count - 1;
        }

        /// <summary>
        /// Свойство - ID заголовка группы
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
        /// Свойство - ID группы
        /// </summary>
        public int GroupID 
        {
            get 
            {
                return groupID; 
            }
            set 
            {
                groupID = value; 
            }
        }

        /// <summary>
        /// Свойство - количество параметров
        /// </summary>
        public int ParameterCount
        {
            get
            {
                return parametersList.Count;
            }
        }

        /// <summary>
        /// Свойство - количество значений параметра
        /// </summary>
        public int ValueCount
        {
            get
            {
                return valuesList.Count;
            }
        }

        /// <summary>
        /// Свойство - признак чтения всей группы вместе
        /// </summary>
        public bool ReadAllGroup
        {
            // Marshalled as a one-byte bool for native callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return readAllGroup;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.readAllGroup = value;
            }
        }

        /// <summary>
        /// Свойство - параметр опроса группы
        /// </summary>
        public string ReadParam
        {
            // Null until set, because the constructor leaves it unassigned.
            get
            {
                return readParam;
            }
            set
            {
                this.readParam = value;
            }
        }
    }
}
