using System;
using System.Collections.Generic;
using System.Globalization;
using TPO.State;
using static ce308.Prot;

namespace TPO
{
	/// <summary>
	/// Общие действия обработчиков состояния: чтение параметра счётчика и запись значения в STATE_VALUE хоста
	/// так, как его показывает просмотрщик (текст, число, дата/время, пункты списка).
	/// </summary>
	partial class StateTools
	{
		/// <summary>
		/// Чтение группы из одного параметра (имя в ReadParam группы): значение показывается текстом как есть
		/// </summary>
		public static unsafe void SimpleStateGroupEventExecute(object sender, SESSION Session, List<IntPtr> values, void* pProcessCallBack, bool* IsOpenSes)
		{
			// The command is ReadParam with "()" appended. One read serves every value of the
			// group, so all of them get the same text, or all are marked as errors.
			string value = ReadValue(((StateGroup)sender).ReadParam + "()");
			for (int i = 0; i < values.Count; i++)
			{
				STATE_VALUE* v = StateSection.GetValue(values[i]);
				if (value == null)
					SetError(v);
				else
					SetText(v, value);
			}
		}

		/// <summary>
		/// Слово состояния STAT_() (шестнадцатеричное, первое поле ответа): бит i - пункт i просмотрщика.
		/// Всем значениям группы ставятся биты 0..bitsCount-1.
		/// </summary>
		public static unsafe void SetStatusWord(List<IntPtr> values, int bitsCount)
		{
			string stat = ReadValue("STAT_()");
			for (int i = 0; i < values.Count; i++)
			{
				STATE_VALUE* v = StateSection.GetValue(values[i]);
				// The first comma field is parsed as hex and cut to the low bitsCount bits. For
				// example, 1F3 with bitsCount 4 gives 0x3, which shows items 0 and 1. Non-hex text
				// throws FormatException.
				if (stat == null)
					SetError(v);
				else
					SetItems(v, ParseHex(Fields(stat)[0]) & BitMask(bitsCount));
			}
		}

		/// <summary>
		/// Чтение параметра: первое значение ответа, или null, если счётчик ответил ошибкой (ERRnn) или не дал значения
		/// </summary>
		public static string ReadValue(string command)
		{
			// Clearing first ensures that a read which adds nothing is seen as no value, not as
			// the previous command's answer.
			dll.valuesArr.Clear();
			dll.ReadWithError(command);
			if (dll.valuesArr.Count == 0 || IsError(dll.valuesArr[0]))
				return null;
			return dll.valuesArr[0];
		}

		/// <summary>
		/// Ответ - ошибка или пустое значение
		/// </summary>
		public static bool IsError(string value)
		{
			// Null, empty text and any text starting with ERR all count as no value.
			return value == null || value.Length == 0 || value.StartsWith("ERR");
		}

		/// <summary>
		/// Поля значения, разделённые запятыми
		/// </summary>
		public static string[] Fields(string value)
		{
			return value.Split(',');
		}

		public static ulong ParseHex(string value)
		{
			// HexNumber accepts plain hex digits only. More than 16 digits throws
			// OverflowException.
			return ulong.Parse(value.Trim(), NumberStyles.HexNumber);
		}

		public static double ParseDouble(string value)
		{
			// The invariant culture makes '.' the decimal separator whatever the system locale is.
			return double.Parse(value.Trim(), CultureInfo.InvariantCulture);
		}

		public static ulong BitMask(int bitsCount)
		{
			// C# masks a ulong shift count to 6 bits, so 1UL << 64 would equal 1 and the mask
			// would be 0. The branch avoids this. For example, 4 gives 0xF.
			return bitsCount >= 64 ? ulong.MaxValue : (1UL << bitsCount) - 1;
		}

		/// <summary>
		/// Время счётчика из ответа WATCH() "hh:mm:ss,w,dd.mm.yy"
		/// </summary>
		public static DateTime ParseWatch(string value)
		{
			// Splitting "hh:mm:ss,w,dd.mm.yy" gives the parts time 0-2, weekday 3 (unused), day 4,
			// month 5 and two-digit year 6, to which 2000 is added. Out-of-range parts make
			// DateTime throw.
			string[] parts = value.Split(':', '-', '.', ',');
			return new DateTime(int.Parse(parts[6]) + 2000, int.Parse(parts[5]), int.Parse(parts[4]),
				int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
		}

		/// <summary>
		/// Дата "d.m.yy" в виде "dd.mm.yy"
		/// </summary>
		public static string FormatDate(string value)
		{
			string[] parts = value.Split('.');
			// Each dot-separated part is parsed as an int and padded to at least two digits. A
			// part of 100 or more keeps all its digits.
			string text = int.Parse(parts[0]).ToString("D2");
			for (int i = 1; i < parts.Length; i++)
				text += "." + int.Parse(parts[i]).ToString("D2");
			return text;
		}

		/// <summary>
		/// Текстовый просмотрщик: текст в буфер хоста (не длиннее TextLength с завершающим нулём)
		/// </summary>
		public static unsafe void SetText(STATE_VALUE* v, string text)
		{
			// A TextLength of 0 or less means no limit. Otherwise at most TextLength-1 characters
			// are kept, leaving room for the terminating zero. For example, TextLength 8 with 10
			// characters keeps 7.
			if (v->TextLength > 0 && text.Length >= v->TextLength)
				text = text.Substring(0, v->TextLength - 1);
			Tools.StrToWchar(text, v->pText);
			// Every setter clears Error, so a value marked as an error earlier shows the new
			// value.
			v->Error = 0;
		}

		/// <summary>
		/// Числовой просмотрщик (целое)
		/// </summary>
		public static unsafe void SetNumber(STATE_VALUE* v, long value)
		{
			v->Value = value;
			v->Error = 0;
		}

		/// <summary>
		/// Числовой просмотрщик с дробным форматом
		/// </summary>
		public static unsafe void SetDouble(STATE_VALUE* v, double value)
		{
			v->DoubleValue = value;
			v->Error = 0;
		}

		/// <summary>
		/// Просмотрщик даты/времени: дата в буфер DATETIME хоста
		/// </summary>
		public static unsafe void SetDateTime(STATE_VALUE* v, DateTime dt)
		{
			Tools.SetDateToBuffer(v->pDateTime, dt);
			v->Error = 0;
		}

		/// <summary>
		/// Просмотрщик со списком пунктов: показываемые пункты битами (бит i - пункт i)
		/// </summary>
		public static unsafe void SetItems(STATE_VALUE* v, ulong mask)
		{
			// Bit 63 of the mask becomes the sign bit of Value.
			v->Value = (long)mask;
			v->Error = 0;
		}

		/// <summary>
		/// Просмотрщик со списком пунктов: показывается один пункт
		/// </summary>
		public static unsafe void SetItem(STATE_VALUE* v, int index)
		{
			// The shift count is masked to 6 bits, so only indexes 0..63 select their own item. An
			// index of 64 selects item 0.
			SetItems(v, 1UL << index);
		}

		/// <summary>
		/// Значения нет (счётчик не ответил или ответил ошибкой)
		/// </summary>
		public static unsafe void SetError(STATE_VALUE* v)
		{
			// Only the flag is set. The value and text fields keep whatever they held before.
			v->Error = 1;
		}
	}
}
