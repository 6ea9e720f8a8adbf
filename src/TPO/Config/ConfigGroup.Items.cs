/*
 * Return a group's parameter, or a value column's caption id, by index.
 */
namespace TPO.Config
{
	internal partial class ConfigGroup
	{
		public ConfigParametr GetParametr(int ParameterID)
		{
			return ParametrList[ParameterID];
		}

		public unsafe void GetValueDesc(int ValueID, int* pCaptionID)
		{
			*pCaptionID = ValuesList[ValueID];
		}
	}
}
