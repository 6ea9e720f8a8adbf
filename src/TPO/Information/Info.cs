using System;
using System.Collections.Generic;
using static ce308.Prot;

namespace TPO.Information
{
    /// <summary>
    /// Секция информации
    /// </summary>
    partial class Info: IDisposable
    {
        /// <summary>
        /// Список указателей на объекты InfoItem
        /// </summary>
        private Dictionary<int, InfoItem> ConfigItemList;
        /// <summary>
        /// Признак опроса группы одним запросом
        /// </summary>
        public bool OldGroup;


        /// <summary>
        /// Конструктор класса информационной секции
        /// </summary>
        public Info()
        {
            // 10 is only the starting capacity, and the dictionary grows as items are added.
            ConfigItemList = new Dictionary<int, InfoItem>(10);
            OldGroup = false;
        }

        /// <summary>
        /// очистка памяти от объектов применяемых в классе
        /// </summary>
        protected virtual void Dispose(bool A_0)
        {
            // Items are disposed only on the Dispose() path, where A_0 is true.
            if (A_0)
            {
                int i = 0;

                if (0 < ConfigItemList.Count)
                {
                    do
                    {
                        // Indexing by i relies on keys being exactly 0..Count-1, which AddInfoItem
                        // keeps because items are never removed one by one.
                        if (ConfigItemList[i] is IDisposable)
                        {
                            ((IDisposable)ConfigItemList[i]).Dispose();
                        }
                        i++;
                    }
                    while (i < ConfigItemList.Count);
                }

                ConfigItemList.Clear();		

                if (ConfigItemList is IDisposable)
                {
                    ((IDisposable)ConfigItemList).Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Disposal is done, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Добавляет пункте информации в секцию информации
        /// </summary>
        /// <param name="item">Пункт информации</param>
        public void AddInfoItem(InfoItem item)
        {
            // The key is the current count, so keys are consecutive from 0 in the order items are
            // added. The same key also serves as the ItemID in INFO_DESC.
            ConfigItemList.Add(ConfigItemList.Count,item);
        }

        /// <summary>
        /// Возвращает количество ITEM в секции
        /// </summary>
        /// <param name="pCount">Указатель на переменную для получения информации о количестве.</param>
        public unsafe void GetInfoCount(int* pCount)
        {
            *pCount = ConfigItemList.Count;
        }


        /// <summary>
        /// Посылает запрос устройству и получает ответ
        /// </summary>
        /// <param name="Session">Сессия доступа, SESSION - наименьшее из пары", "Сессия:=пара= параметров соединения, прав доступа и паролей для сопряжения драйвера с конкретным счетчиком для доступа к её параметрам.)</param>
        /// <param name="pInfo">Указатель на структуру, определяющую характеристики Информации.</param>
        /// <param name="Count">Размер массивов в байтах (по сути размер массива данных, предназначенных для пересылки к счётчику).</param>
        /// <param name="pProcessCallBack">Указатель на процедуру обработки сообщения о ходе процесса выполнения обмена.</param>
        public unsafe void GetInformation(SESSION Session, INFO_DESC* pInfo, uint Count, void* pProcessCallBack)
        {
            // The read mode follows IsGroupRead, and OldGroup picks the GROUP(...) request. Count
            // is used as the number of INFO_DESC entries, not as a byte size.
            ce308.Protocol.CloseByError = true;         // переменная, в которой хранится информация о сбое посылки запроса 

            // условие выбора способа опроса группы
            if (ce308.Prot.dll.IsGroupRead)
            {
                // условие выбора нового или старого способа группового опроса
                if(OldGroup)
                    GetInformationGroupOld(Session, pInfo, Count, pProcessCallBack);   
                else
                    GetInformationGroup(Session, pInfo, Count, pProcessCallBack);                                 
            }
            else
            {
                // Without group reading, each item is read with its own request.
                GetInformationNormal(Session, pInfo, Count, pProcessCallBack);
            }                                                           
        }

    }
}
