using System;
using System.Collections.Generic;
using TPO.Config;
using v2;

namespace v2
{
	class CGrfParameter
	{
		public static int[] indexes = new int[36]; 
		public static int[] counts = new int[36];


		static public unsafe bool IsAllGrfNull(int ConfigID, int GroupID, Dictionary<string, IntPtr> cValueList)
		{
			for (int grfID = 0; grfID < 36; grfID++)
			{
				if (!IsTarifAllNull(ConfigID, GroupID, grfID, cValueList))
					return false;
			}

			return true;
		}

		public static bool IsAllNull(List<GRAF> grfsList)
		{
			for (int i = 0; i < grfsList.Count; i++)
			{
				if (!grfsList[i].isnull())
					return false;
			}

			return true;
		}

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
	}
}
