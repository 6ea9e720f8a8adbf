using System;
using System.Runtime.ExceptionServices;
using static ce308.Prot;

namespace TPO.Journal
{
	/// <summary>
	/// Секция журнала
	/// </summary>	
	internal class JournalSection : SectionDict
	{
        /// <summary>
        /// Static, so one flag is shared by every section; it is reset before each event read and
        /// checked after it to decide whether to close the session.
        /// </summary>
        public static bool isOpenSes = false;

		/// <summary>
		/// Конструктор класса
		/// </summary>
		public JournalSection()
		{
			Init();
		}


		/// <summary>
		/// очистка памяти от объектов применяемых в классе
		/// </summary>
        [HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool A_0)
		{
			if (A_0)
			{
				// finally runs base cleanup even if OnDelete throws.
				try
				{
					OnDelete();
                }
				finally
				{
					base.Dispose(true);
				}
			}
            else
            {
                // On the finalizer path OnDelete is skipped and only base cleanup runs.
                base.Dispose(false);
            }
		}

		/// <summary>
		/// Возвращает число источников событий
		/// </summary>
		/// <param name="JournalID">Идентификатор источника событий</param>
		/// <param name="pCount">Число источников событий</param>
		public unsafe void GetJournalSourceCount(int JournalID, int* pCount)
		{
			// Each journal call below goes to the JJournal stored under JournalID.
			GetJournal(JournalID).GetJournalSourceCount(pCount);
		}
		
		/// <summary>
		/// Возвращает описание источника событий
		/// </summary>
		/// <param name="JournalID">Идентификатор источника событий</param>
		/// <param name="Index">Индекс источника событий</param>
		/// <param name="pDesc">Описание источника событий</param>
		public unsafe void GetJournalSourceDesc(int JournalID, int Index, JOURNAL_SOURCE_DESC* pDesc)
		{
			GetJournal(JournalID).GetJournalSourceDesc(Index, pDesc);
		}
		
		/// <summary>
		/// Возвращает число значений событий
		/// </summary>
		/// <param name="JournalID">Идентификатор источника событий</param>
		/// <param name="pCount">Число значений событий</param>
		public unsafe void GetEventValueCount(int JournalID, int* pCount)
		{
			GetJournal(JournalID).GetEventValueCount(pCount);
		}
		
		/// <summary>
		/// Возвращает описание значения события
		/// </summary>
		/// <param name="JournalID">Идентификатор журнала</param>
		/// <param name="ValueID">Индекс значения события</param>
		/// <param name="pDesc">Описание значения события</param>
		public unsafe void GetEventValueDesc(int JournalID, int ValueID, EVENT_VALUE_DESC* pDesc)
		{
			GetJournal(JournalID).GetEventValueDesc(ValueID, pDesc);
		}
		
		/// <summary>
		/// Возвращает описание значений события
		/// </summary>
		/// <param name="JournalID">Идентификатор журнала</param>
		/// <param name="ValueID">Индекс значения события</param>
		/// <param name="ItemID">Индекс значения события</param>
		/// <param name="pCaptionID">Надпись</param>
		public unsafe void GetEventValueItemDesc(int JournalID, int ValueID, int ItemID, int* pCaptionID)
		{
			GetJournal(JournalID).GetEventValueItemDesc(ValueID, ItemID, pCaptionID);
		}

		/// <summary>
		/// Возвращает список событий
		/// </summary>
		/// <param name="Session">Сессия соединения с счетчиком</param>
		/// <param name="JournalID">Идентификатор журнала</param>
		/// <param name="SourceID">Идентификатор источника событий</param>
		/// <param name="StartDT">Начальная дата</param>
		/// <param name="EndDT">Конечная дата</param>
		/// <param name="pCount">Число событий в списке</param>
		/// <param name="pProcessCallBack">Указатель на функцию-обработчик сообщений DLL</param>
		public unsafe void GetJournalEvents(SESSION Session, int JournalID, int SourceID, DATETIME StartDT, DATETIME EndDT, uint* pCount, void* pProcessCallBack)
		{
            // Reset so that a flag left over from an earlier read cannot close a session this read
            // never opened.
            isOpenSes = false;

            // Set before the read so that a protocol failure closes the session on its own.
            ce308.Protocol.CloseByError = true;
			GetJournal(JournalID).GetJournalEvents(Session, SourceID, StartDT, EndDT, pCount, pProcessCallBack);

            // An exception from the read skips this close.
            if (isOpenSes)
            {
                ce308.Prot.dll.CloseSes();
            }
		}
		
		/// <summary>
		/// Возвращает описание события
		/// </summary>
		/// <param name="JournalID">Идентификатор журнала</param>
		/// <param name="SourceID">Идентификатор источника событий</param>
		/// <param name="EventID">Индекс события</param>
		/// <param name="pEventDT">Дата события</param>
		/// <param name="pValue">Значения события</param>
		/// <param name="Count">Число значений события</param>
		public unsafe void GetJournalEventDesc(int JournalID, int SourceID, int EventID, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			GetJournal(JournalID).GetJournalEventDesc(SourceID, EventID, pEventDT, pValue, Count);
		}
		
		/// <summary>
		/// Возвращает код события
		/// </summary>
		/// <param name="JournalID">Идентификатор журнала</param>
		/// <param name="SourceID">Идентификатор источника событий</param>
		/// <param name="EventID">Индекс события</param>
		/// <param name="pEventDT">Дата события</param>
		/// <param name="pCode">Код события</param>
		public unsafe void GetJournalEventCode(int JournalID, int SourceID, int EventID, DATETIME* pEventDT, long* pCode)
		{
			GetJournal(JournalID).GetJournalEventCode(SourceID, EventID, pEventDT, pCode);
		}
		
		/// <summary>
		/// Возвращает список событий
		/// </summary>
		/// <param name="Session">Сессия соединения с счетчиком</param>
		/// <param name="JournalID">Идентификатор журнала</param>
		/// <param name="SourceID">Идентификатор источника событий</param>
		/// <param name="pCount">Число событий в списке</param>
		/// <param name="pIndex">Индекс первой записи в списке</param>
		/// <param name="pProcessCallBack">Указатель на функцию-обработчик сообщений DLL</param>
		public unsafe void GetJournalEvents40(SESSION Session, int JournalID, int SourceID, uint* pCount, uint* pIndex, void* pProcessCallBack)
		{
            // Reset so that a flag left over from an earlier read cannot close a session this read
            // never opened.
            isOpenSes = false;

            // Set before the read so that a protocol failure closes the session on its own.
            ce308.Protocol.CloseByError = true;

			GetJournal(JournalID).GetJournalEvents40(Session, SourceID, pCount, pIndex, pProcessCallBack);

            // An exception from the read skips this close.
            if (isOpenSes)
            {
                ce308.Prot.dll.CloseSes();
            }
		}

		/// <summary>
		/// Возвращает описание события
		/// </summary>
		/// <param name="JournalID">Идентификатор журнала</param>
		/// <param name="SourceID">Идентификатор источника событий</param>
		/// <param name="EventIndex">Индекс события</param>
		/// <param name="pEventDT">Дата события</param>
		/// <param name="pValue">Значения события</param>
		/// <param name="Count">Число значений события</param>
		public unsafe void GetJournalEventDesc40(int JournalID, int SourceID, uint EventIndex, DATETIME* pEventDT, EVENT_VALUE* pValue, uint Count)
		{
			GetJournal(JournalID).GetJournalEventDesc40(SourceID, EventIndex, pEventDT, pValue, Count);
		}

		/// <summary>
		/// Возвращает журнал по его идентификатору
		/// </summary>
		/// <param name="ID">Идентификатор журнала</param>
		/// <returns>Журнал</returns>
		private JJournal GetJournal(int ID)
		{
			// A non-null item of another type throws InvalidCastException here.
			return (JJournal) GetItem(ID);
		}
	}
}
