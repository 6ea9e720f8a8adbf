/*
 * Builds one configuration group of five hex parameters for a single port. They share the port
 * index and get consecutive ids 4160..4164. The OnRead, OnWrite, OnGetToRead and OnSetReadData
 * handlers come from CHexParametrWithIndex, and each parameter gets the editor at the same
 * position in the argument list.
 */
using TPO.Config;

namespace v1
{
	// Группа настройки порта обмена (CCommItem, CCommSpodesItem): привязка, интервал, скорость, номер и
	// дополнительный параметр порта; каждый - шестнадцатеричное число с номером порта в имени (PRT01() ...)
	static class CCommPortGroup
	{
		/// <summary>
		/// The order here must match the editors array and the 4160 + i ids. For example, position
		/// 2 is "SPD", with id 4162 and the speed editor.
		/// </summary>
		static readonly string[] names = { "PRT", "ITV", "SPD", "NUM", "EXT" };

		public static ConfigGroup Create(int index, int captionID, int ePort_ID, int eInterval_ID, int eSpeed_ID, int eNumber_ID, int eExtra_ID)
		{
			int[] editors = { ePort_ID, eInterval_ID, eSpeed_ID, eNumber_ID, eExtra_ID };
			ConfigGroup group = new ConfigGroup(captionID);
			group.AddValue(6002);
			for (int i = 0; i < names.Length; i++)
			{
				ConfigParametr param = new ConfigParametr(4160 + i, (byte)2, -1, names[i], index);
				unsafe
				{
					param.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.ReadValue);
					param.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.WriteValue);
					param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametrWithIndex.GetToReadParam);
					param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametrWithIndex.SetReadValue);
				}
				param.AddEditor(editors[i]);
				group.AddParametr(param);
			}
			return group;
		}
	}
}
