/*
 * Handles daily tariff schedules GRFnn, where nn is ParameterID+1. Each schedule parameter holds
 * consecutive points, with host value 2i as the time and 2i+1 as the tariff. ReadValue sends one
 * GRFnn(1,n) request for the n points present and sets or flags each time and tariff value.
 * GetPoints turns the host values back into GRAF points for WriteValue and BeforeWrite.
 * BeforeWrite also looks at all 36 schedules of the group through IsAllGrfNull and IsTarifAllNull.
 */
using System;
using System.Collections.Generic;
using TPO.Config;
using v2;

namespace v2
{
	class CGrfParameter
	{
		/// <summary>
		/// Two static 36-entry arrays, one entry for each of the 36 schedules that IsAllGrfNull
		/// walks.
		/// </summary>
		public static int[] indexes = new int[36]; 
		public static int[] counts = new int[36];


		/// <summary>
		/// Returns false as soon as one of schedules 0 to 35 is not all null. A schedule with no
		/// host values also returns false from IsTarifAllNull, so it stops this check too.
		/// </summary>
		static public unsafe bool IsAllGrfNull(int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList)
		{
			for (int grfID = 0; grfID < 36; grfID++)
			{
				if (!IsTarifAllNull(ConfigID, GroupID, grfID, cValueList))
					return false;
			}

			return true;
		}

		/// <summary>
		/// An empty list counts as all null.
		/// </summary>
		public static bool IsAllNull(List<GRAF> grfsList)
		{
			for (int i = 0; i < grfsList.Count; i++)
			{
				if (!grfsList[i].isnull())
					return false;
			}

			return true;
		}

		/// <summary>
		/// Compares every pair of non-empty points. Same hh:mm with different tariffs is an error,
		/// for example 08:00 tariff 1 against 08:00 tariff 2. Exact duplicates and empty points are
		/// accepted.
		/// </summary>
		public static bool IsErrorInGrf(List<GRAF> grfList)
		{

			for (int i = 0; i < grfList.Count - 1; i++)
			{
				GRAF graficValue = grfList[i];
				GRAF tmp;
				if (graficValue.isnull())
					continue;

				for (int j = i + 1; j < grfList.Count; j++)
				{
					tmp = grfList[j];
					if (tmp.isnull())
						continue;

					if (graficValue.hh == tmp.hh &&
						graficValue.mm == tmp.mm &&
						graficValue.tt != tmp.tt)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Walks time slots 0, 2, ... 22 and returns false at the first non-empty point. It returns
		/// true only when at least one slot exists and every existing slot is empty.
		/// </summary>
		static public unsafe bool IsTarifAllNull(int ConfigID, int GroupID, int GrfID, Dictionary<string, IntPtr> cValueList)
		{
			VALUE* ptr;
			int num;
			v2.GRAF time = new GRAF();
			num = 0;


			for (int i = 0; i * 2 < 24; i++)
			{
				ptr = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i * 2);

				if (ptr == null)
					continue;

				num++;

				VALUE* ptr2 = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, GrfID, i * 2 + 1);
				time.GetFromValue(ptr2, ptr);

				if (!time.isnull())
				{
					return false;
				}
			}

			return num != 0;
		}

		// График GRFnn (nn = ParameterID + 1): точки "hh:mm:t" (12, у CE208 - 8), значения 2i - время, 2i+1 - тариф
		static unsafe int PointCount(int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList)
		{
			int n = 0;
			// Counts consecutive time values from index 0 and stops at the first missing one, so a
			// gap ends the schedule; the count is capped at 12.
			while (n < 12 && ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, n * 2) != null)
				n++;
			return n;
		}

		public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			int n = PointCount(ConfigID, GroupID, ParameterID, cValueList);
			// A schedule with no time values is left untouched, as is an unused one.
			if (n == 0 || !IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			List<string> values;
			// For example, ParameterID 4 with 8 points sends GRF05(1,8), and reply field k belongs
			// to point k.
			bool ok = IecParamTools.Read(String.Format("GRF{0:D2}(1,{1})", ParameterID + 1, n), out values);
			for (int k = 0; k < n; k++)
			{
				VALUE* time = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, k * 2);
				VALUE* tarif = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, k * 2 + 1);
				GRAF g = null;
				// g stays null on a failed read, a missing reply field, an error reply or text
				// that GRAF rejects with FormatException or IndexOutOfRangeException. In that case
				// each used value of the point is flagged as an error and left unchanged.
				if (ok && k < values.Count && !IecParamTools.IsErr(values[k]))
				{
					try { g = new GRAF(values[k]); }
					catch (FormatException) { }
					catch (IndexOutOfRangeException) { }
				}
				if (IecParamTools.IsUsed(time))
				{
					if ((object)g != null)
						IecParamTools.SetDate(time, 2000, 1, 1, g.hh, g.mm, 0);
					IecParamTools.SetError(time, (object)g == null);
				}
				if (IecParamTools.IsUsed(tarif))
				{
					if ((object)g != null)
						tarif->Value = g.tt;
					IecParamTools.SetError(tarif, (object)g == null);
				}
			}
		}

		// запись всех точек: GRFnn(1)(hh:mm:t)(hh:mm:t)...
		public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			// Every counted point is sent in host-value order, including empty ones, which go out
			// as 0:0:0.
			List<GRAF> points = GetPoints(ConfigID, GroupID, ParameterID, cValueList);
			string[] values = new string[points.Count];
			for (int i = 0; i < points.Count; i++)
				values[i] = points[i].GetWriteValue();
			bool ok = IecParamTools.Write(IecParamTools.WriteCmd(String.Format("GRF{0:D2}", ParameterID + 1), "1", values));
			IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, !ok);
		}

		// Проверка графика перед записью: точка без тарифа, одно время с разными тарифами или все графики пусты - не пишется
		public static unsafe void BeforeWrite(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
		{
			if (!IecParamTools.IsParamUsed(cValueList, ConfigID, GroupID, ParameterID))
				return;
			List<GRAF> points = GetPoints(ConfigID, GroupID, ParameterID, cValueList);
			// IsAllGrfNull spans the whole group, so when every schedule is empty this parameter
			// is marked as an error too.
			bool error = IsErrorInGrf(points) || IsAllGrfNull(ConfigID, GroupID, cValueList);
			// A point with a time but tariff 0 also fails (GRAF.isError).
			foreach (GRAF g in points)
				error |= g.isError();
			if (error)
				IecParamTools.SetParamError(cValueList, ConfigID, GroupID, ParameterID, true);
		}

		static unsafe List<GRAF> GetPoints(int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList)
		{
			List<GRAF> points = new List<GRAF>();
			int n = PointCount(ConfigID, GroupID, ParameterID, cValueList);
			for (int i = 0; i < n; i++)
			{
				GRAF g = new GRAF();
				// GetFromValue takes the tariff value first and the time value second.
				g.GetFromValue(ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2 + 1),
					ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, i * 2));
				points.Add(g);
			}
			return points;
		}
	}
}
