using System;
using dlms_vers;

namespace TPO
{
	/// <summary>
	/// Чтение объектов DLMS обработчиками состояния счётчиков DLMS. Сессию DLMS открывает первое чтение
	/// (Module1.DlmsSessionOpen = true), закрывает её StateSection.GetStateValue в конце чтения состояния.
	/// </summary>
	partial class StateTools
	{
		/// <summary>
		/// Открывает сессию DLMS чтения состояния, если она ещё не открыта
		/// </summary>
		public static void OpenDlms(SESSION Session)
		{
			// Only this flag decides whether dlms_OpenSession is called. Every DLMS read passes
			// through here, so the session opens once and reopens only after the flag is cleared.
			if (!Module1.DlmsSessionOpen)
			{
				dlms_vers.Prot.dll.dlms_OpenSession(Session);
				// The flag is set only after the call returns. If opening throws, the flag stays
				// false and the next read tries to open again.
				Module1.DlmsSessionOpen = true;
			}
		}

		/// <summary>
		/// Значение атрибута объекта, или null, если счётчик его не дал (нет объекта, отказ в доступе).
		/// Отказ закрывает сессию (Protocol.CloseByError) - следующее чтение откроет её снова.
		/// </summary>
		public static unsafe VARVALUE_CS GetDlms(SESSION Session, string obis, int classId, int attribute)
		{
			OpenDlms(Session);
			try
			{
				// Only ProtocolException is caught. Any other exception reaches the caller and
				// leaves the session flag unchanged.
				return new VARVALUE_CS(dlms_vers.Prot.dll.dlms_GetData(Session, obis, classId, attribute)->Variable);
			}
			catch (ce308.ProtocolException)
			{
				DlmsFailed();
				return null;
			}
		}

		/// <summary>
		/// После отказа счётчика: сессия закрыта протоколом, если установлен Protocol.CloseByError
		/// </summary>
		public static void DlmsFailed()
		{
			// When CloseByError is off, the flag stays true and later reads continue in the same
			// session.
			if (dlms_vers.Protocol.CloseByError)
				Module1.DlmsSessionOpen = false;
		}

		/// <summary>
		/// Значение регистра (IC3): атрибут 2 с множителем 10^scaler из атрибута 3 {scaler, unit}; null - нет значения
		/// </summary>
		public static double? GetDlmsRegister(SESSION Session, string obis)
		{
			VARVALUE_CS value = GetDlms(Session, obis, 3, 2);
			if (value == null)
				return null;
			// The scale is a second request made after the value. For example, 12345 with scaler
			// -2 gives 123.45. If the scale read fails, the factor is 1.
			return value.DoubleValue * GetDlmsScale(Session, obis);
		}

		/// <summary>
		/// Множитель регистра (IC3) 10^scaler из атрибута 3 {scaler, unit}; 1, если его нет
		/// </summary>
		public static double GetDlmsScale(SESSION Session, string obis)
		{
			VARVALUE_CS scalerUnit = GetDlms(Session, obis, 3, 3);
			if (scalerUnit == null || scalerUnit.Items.Count == 0)
				return 1;
			// Items[0] is the signed scaler: -3 gives 0.001, 2 gives 100.
			return Math.Pow(10, scalerUnit.Items[0].IntValue);
		}

		/// <summary>
		/// Целое значение: числа как есть, строка битов и октетов - байты старшим вперёд
		/// </summary>
		public static ulong DlmsBits(VARVALUE_CS value)
		{
			if (value.Bytes == null)
				return (ulong)value.IntValue;
			ulong bits = 0;
			// At most the first 8 bytes are used, and an empty array gives 0. For example, {0x01,
			// 0x02} gives 0x0102 = 258.
			for (int i = 0; i < value.Bytes.Length && i < 8; i++)
				bits = (bits << 8) | value.Bytes[i];
			return bits;
		}

		/// <summary>
		/// Дата и время (октетная строка 12 байт) текстом "dd.MM.yy HH:mm:ss"; null - дата не задана
		/// </summary>
		public static string DlmsDateText(VARVALUE_CS value)
		{
			DateTime dt = value.DateTimeValue;
			// DateTime.MinValue marks a date the meter left unset.
			if (dt == DateTime.MinValue)
				return null;
			return dt.ToString("dd.MM.yy HH:mm:ss");
		}
	}
}
