/*
 * Sorts a serial-number string into one of three formats by its length and a three-digit field,
 * then cuts or replaces the string depending on that format.
 */
using System;
using v2;

namespace v1
{
	class InfoSnumb
	{
		private static SnumbsLength SnNumberCount(string snumb)
		{
			int length = snumb.Length;
			if (length < 15)
			{
				return SnumbsLength.SingleFormat;
			}

			int number = 0;

			// The field is the three characters starting nine from the end. For a 15-character
			// string that is positions 6 to 8; a value such as 100 gives StandardFormat, and
			// non-digits give SingleFormat.
			if (!Int32.TryParse(snumb.Substring(length - 9, 3), out number))
			{
				return SnumbsLength.SingleFormat;
			}

			if (90<=number && number<=127)
			{
				return SnumbsLength.StandardFormat;
			}

			return SnumbsLength.DoubleFormat;
		}

		public static string GetSnumbPart(string snumb)
		{
			if (InfoSnumb.SnNumberCount(snumb) != SnumbsLength.StandardFormat)
			{
				return snumb;
			}

			return snumb.Substring(snumb.Length - 9);
		}

		public static string GetTechPart(string snumb)
		{
			if (InfoSnumb.SnNumberCount(snumb) != SnumbsLength.DoubleFormat)
			{
				return snumb;
			}

			return TPO.Tools.GetCaption(10638);
		}
	}
}
