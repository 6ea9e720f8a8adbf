/*
 * Serves caption texts and each section's item tree to the host. Caption text comes from
 * Tools.GetCaption and is cut to fit the host's buffer. Item counts and descriptions come from the
 * meter model picked by DeviceID.
 */
using TPO;

internal partial class Module1
{
	internal unsafe static int GetCaptionDescription(int CaptionID, char* pCaption, int Length)
	{
		string text = Tools.GetCaption(CaptionID);
		// Length includes room for one more char, so a caption of Length characters or more is cut
		// to Length - 1. For example, Length 5 turns "Voltage" into "Volt". A Length of 0 makes
		// Substring throw.
		if (text.Length >= Length)
		{
			text = text.Substring(0, Length - 1);
		}
		Tools.StrToWchar(text, pCaption);
		return 0;
	}

	internal unsafe static int GetItemsCount(int DeviceID, byte SectionType, int* pCount)
	{
		SupportMeters.GetMeter(DeviceID).Meter.GetItemsCount(SectionType, pCount);
		return 0;
	}

	internal unsafe static int GetItemDescription(int DeviceID, byte SectionType, int ItemID, ITEM_DESC* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.GetItemDescription(SectionType, ItemID, pDesc);
		return 0;
	}

	/// <summary>
	/// Same as GetItemDescription but fills the larger ITEM_DESC40 structure.
	/// </summary>
	internal unsafe static int GetItemDescription40(int DeviceID, byte SectionType, int ItemID, ITEM_DESC40* pDesc)
	{
		SupportMeters.GetMeter(DeviceID).Meter.GetItemDescription40(SectionType, ItemID, pDesc);
		return 0;
	}
}
