using TPO.Config;

namespace TPO.Config
{
	/// <summary>One of a list (combo box).</summary>
	class XComboBoxEditor : ListEditor
	{
	}
}

namespace TPO.TPOComponents
{
	/// <summary>
	/// Number box: an integer in min..max when built from two integers, else a real number in min..max
	/// shown with format (e.g. "F3").
	/// </summary>
	class XNumericBuff : NumberEditor
	{
		/// <summary>
		/// Set only by the integer constructor; the real-number constructor leaves it false.
		/// </summary>
		private bool integral;

		public XNumericBuff(long minLimit, long maxLimit)
			: base(minLimit, maxLimit)
		{
			this.integral = true;
		}

		public XNumericBuff(double minLimit, double maxLimit, string format)
			: base(minLimit, maxLimit, format)
		{
		}

		public unsafe override void GetEditorDesc(EDITOR_DESC* pDesc)
		{
			// The base call must come first: it fills minValue and maxValue, which the integer
			// form then reads back.
			base.GetEditorDesc(pDesc);
			if (integral)
			{
				pDesc->type = (sbyte)EDITOR_TYPE.etNUMBER;
				pDesc->minLong = (long)pDesc->minValue;
				pDesc->maxLong = (long)pDesc->maxValue;
			}
		}
	}
}
