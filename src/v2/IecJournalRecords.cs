using System;
using System.Collections.Generic;
using TPO;
using TPO.Journal;
using static ce308.Prot;

namespace v2
{
	/// <summary>
	/// Чтение журналов IEC с указателем (DENIA/PDENI, LOG01/LGPTR(1), REG12 ...).
	/// Запись журнала NAME(i) (i = 1..depth, кольцевой буфер): "dd.mm.yy,hh:mm:ss[,v0[,v1[,v2]]]",
	/// значения v0..v2 шестнадцатеричные (нет значения - 0); пустая ячейка - пустая строка или ERR.
	/// Указатель PNAME() - номер последней записанной ячейки (десятичный, 0 - журнал пуст);
	/// без указателя NAME(1) - последняя запись, NAME(2) - предыдущая и т.д.
	/// Групповое чтение: NAME(i,n) - n записей начиная с i (по 10 за запрос).
	/// </summary>
	static class IecJournalRecords
	{
		/// <summary>
		/// Records per group request NAME(i,n), matching the 10 per request the protocol allows.
		/// </summary>
		const int groupStep = 10;

		/// <summary>Открывает сессию журнала (закрывает её JournalSection)</summary>
		public static void OpenSession(SESSION Session, bool readCSCD)
		{
			// The session is opened only once per journal pass. JournalSection clears the flag, so
			// later journals reuse the open session.
			if (!JournalSection.isOpenSes)
			{
				dll.OpenSesWhithIdentif(Session, true);
				JournalSection.isOpenSes = true;
			}
			if (readCSCD)
				dll.GetSkop(Session);
		}

		/// <summary>Разбор записи журнала: время и три значения</summary>
		public static bool Parse(string record, out DateTime dt, out int[] values)
		{
			dt = DateTime.MinValue;
			values = new int[3];
			// "ERR" anywhere marks an empty or failed cell. Missing or empty value fields stay 0,
			// so "05.03.21,12:30:00,1F" gives values {0x1F, 0, 0}.
			if (record == null || record.Contains("ERR"))
				return false;
			string[] parts = record.Split(',');
			if (parts.Length < 2)
				return false;
			if (!ParseDateTime(parts[0], parts[1], out dt))
				return false;
			for (int i = 0; i < 3 && i + 2 < parts.Length; i++)
				if (parts[i + 2] != "")
					values[i] = Tools.HexParse(parts[i + 2]);
			return true;
		}

		/// <summary>Время записи журнала: "dd.mm.yy" и "hh:mm:ss" (пустая ячейка - нулевая дата)</summary>
		public static bool ParseDateTime(string date, string time, out DateTime dt)
		{
			string[] d = date.Split('.');
			string[] t = time.Split(':');
			int day, month, year, hour, minute, second;
			dt = DateTime.MinValue;
			// The year has two digits counted from 2000, so "21" is 2021. DaysInMonth rejects
			// dates such as 30.02.
			if (d.Length != 3 || t.Length != 3
				|| !int.TryParse(d[0], out day) || !int.TryParse(d[1], out month) || !int.TryParse(d[2], out year)
				|| !int.TryParse(t[0], out hour) || !int.TryParse(t[1], out minute) || !int.TryParse(t[2], out second)
				|| month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(2000 + year, month)
				|| hour > 23 || minute > 59 || second > 59)
				return false;
			dt = new DateTime(2000 + year, month, day, hour, minute, second);
			return true;
		}

		/// <summary>Читает записи журнала от последней к более ранним, оставляя попавшие в интервал</summary>
		public static void ReadByInterval(string logName, string pointerName, int depth, DATETIME StartDT, DATETIME EndDT, JournalEventList list, ref uint lastIndex)
		{
			DateTime start = Tools.ToDateTime(StartDT);
			DateTime end = Tools.ToDateTime(EndDT);
			int pointer = 0;

			list.ClearList();
			if (pointerName != null)
			{
				dll.Read(pointerName.Contains("(") ? pointerName : pointerName + "()");
				if (!int.TryParse(dll.valuesArr[0], out pointer) || pointer <= 0)
					return;
			}
			for (int n = 0; n < depth; n++)
			{
				// Walks the ring back from the pointer. With pointer 3 and depth 50 the cells are
				// 3, 2, 1, 50, 49, and so on. The outer "+ depth) % depth" keeps the index
				// positive once pointer-1-n drops below zero. Without a pointer the cells are read
				// as 1..depth, newest first.
				int index = (pointerName == null) ? n + 1 : ((pointer - 1 - n) % depth + depth) % depth + 1;
				DateTime dt;
				int[] values;

				dll.ReadAllWithError(string.Format("{0}({1})", logName, index));
				// Reading stops at the first empty or unreadable cell, or at the first record
				// older than start. Records newer than end are still read, and AddEvent is given
				// the interval.
				if (!Parse(dll.valuesArr.Count > 0 ? dll.valuesArr[0] : null, out dt, out values) || dt < start)
					break;
				list.AddEvent(new JournalEvent(dt, index, values), start, end);
			}
			// lastIndex receives the device pointer, or 0 when the journal has no pointer.
			lastIndex = (uint)pointer;
		}

		/// <summary>Записи списка NAME(i,n) начиная с from, не больше count: ответ, не поместившийся целиком, кончается
		/// ERR22 - спросить дальше со следующей записи; другая ошибка или пустая запись - записей больше нет</summary>
		public static List<string> ReadList(string name, int from, int count)
		{
			List<string> records = new List<string>();
			bool more = true;

			// Each request starts after the records already collected. For example, with from 1
			// and count 25, a reply of 12 records ending in ERR22 leads to the request
			// NAME(13,13).
			while (more && records.Count < count)
			{
				more = false;
				dll.ReadAllWithError(string.Format("{0}({1},{2})", name, from + records.Count, count - records.Count));
				foreach (string value in dll.valuesArr)
				{
					if (value == "" || value.StartsWith("ERR"))
					{
						more = value == "ERR22";
						break;
					}
					records.Add(value);
				}
			}
			return records;
		}

		/// <summary>Читает все записи журнала группами NAME(i,n) и оставляет попавшие в интервал</summary>
		public static void ReadByGroup(SESSION Session, string logName, int depth, DATETIME StartDT, DATETIME EndDT, JournalEventList list, ref uint lastIndex)
		{
			DateTime start = Tools.ToDateTime(StartDT);
			DateTime end = Tools.ToDateTime(EndDT);
			List<JournalEvent> events = new List<JournalEvent>();
			string key = v0.GroupReadTools.GetParam(logName);
			string[] records;
			bool stop = false;

			list.ClearList();
			for (int index = 1; index <= depth && !stop; index += groupStep)
			{
				// The last group is clipped to the depth. A depth of 25 gives the requests (1,10),
				// (11,10) and (21,5).
				int count = Math.Min(groupStep, depth - index + 1);
				dll.ReadFastWithERR(Session, string.Format("{0}({1},{2})", logName, index, count));
				// The reply is keyed by GetParam(logName). If that key is missing, reading ends
				// with what has been collected so far.
				if (!dll.groupValues.TryGetValue(key, out records))
					break;
				for (int i = 0; i < records.Length; i++)
				{
					DateTime dt;
					int[] values;
					// The first ERR record ends the whole read. Later records in the same group
					// are not used.
					if (records[i].Contains("ERR"))
					{
						stop = true;
						break;
					}
					if (Parse(records[i], out dt, out values))
						events.Add(new JournalEvent(dt, index + i, values));
				}
				// A group shorter than requested means the journal has no more records.
				if (records.Length < count)
					break;
			}
			// список хранит события от ранних к поздним (AddEvent вставляет в начало)
			events.Sort((a, b) => b.GetDT().CompareTo(a.GetDT()));
			foreach (JournalEvent ev in events)
				list.AddEvent(ev, start, end);
			// lastIndex counts the parsed records, which need not be a cell number.
			lastIndex = (uint)events.Count;
		}
	}
}
