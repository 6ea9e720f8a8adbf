using TPO.Config;

namespace dlms_vers_v3
{
	internal partial class CTimeItem
	{
		// Daylight saving time: on/off, then month, day and hour of the change to summer time and to winter time
		// (CDTParametr: clock attribute 8, and bytes 2, 3, 5 of attributes 5 and 6).
		private unsafe ConfigGroup CreateTRSUMGroup(int editorBool, int editorHour, int editorDay, int editorMonth)
		{
			ConfigGroup group = new ConfigGroup(2601);
			group.AddValue(6002);
			// Byte -1 means attribute 8 is the on/off flag itself, with no byte taken from it.
			group.AddParametr(CreateDstParametr(2610, editorBool, 8, -1));
			// Captions do not follow row order. Rows show in the order added here, attribute 5
			// before attribute 6.
			group.AddParametr(CreateDstParametr(2611, editorMonth, 5, 2));
			group.AddParametr(CreateDstParametr(2613, editorDay, 5, 3));
			group.AddParametr(CreateDstParametr(2614, editorHour, 5, 5));
			group.AddParametr(CreateDstParametr(2612, editorMonth, 6, 2));
			group.AddParametr(CreateDstParametr(2616, editorDay, 6, 3));
			group.AddParametr(CreateDstParametr(2615, editorHour, 6, 5));
			return group;
		}

		/// <summary>
		/// paramIndex0 and paramIndex1 carry the clock attribute and the byte within it that
		/// CDTParametr reads and writes.
		/// </summary>
		private unsafe ConfigParametr CreateDstParametr(int captionID, int editorID, int attribute, int dateTimeByte)
		{
			ConfigParametr param = new ConfigParametr(captionID, ParameterAccessType.ReadWrite, -1, "0.0.1.0.0.255");
			param.paramIndex0 = attribute;
			param.paramIndex1 = dateTimeByte;
			param.OnRead += new ConfigParametr.ExecuteValueHandler(CDTParametr.ReadValue);
			param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDTParametr.WriteValue);
			param.AddEditor(editorID);
			return param;
		}
	}
}
