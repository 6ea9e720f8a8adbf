/*
 * Checks reading the information items from the meter, and the helpers that split a serial number
 * and describe a model code.
 */
using System.Runtime.InteropServices;
using Xunit;

public unsafe class InfoTests
{
	[Fact]
	public void InfoReadsEachItemFromTheMeter()
	{
		SESSION session = Meter.Session();
		int count;
		Module1.GetInfoCount(0, &count);
		// Each entry gets its index as ItemID and its own text buffer from Meter.Buffer before
		// GetInformation fills them.
		INFO_DESC* info = stackalloc INFO_DESC[count];
		for (int i = 0; i < count; i++)
		{
			info[i].ItemID = i;
			info[i].pText = Meter.Buffer();
		}
		Assert.Equal(0, Module1.GetInformation(session, 0, info, (uint)count, null));
		Assert.Equal(2501, info[1].CaptionID);
		Assert.Equal("109012345", new string(info[1].pText));
		Assert.Equal("stand-in", new string(info[0].pText));
	}

	[Fact]
	public void SerialNumberSplitsOnlyInTheStandardFormat()
	{
		// Only the first form is split, giving its last nine characters; the other two strings
		// come back whole, and GetTechPart gives caption 10638 for the third string and the whole
		// string for the first.
		Assert.Equal("109012345", v1.InfoSnumb.GetSnumbPart("011075109012345"));
		Assert.Equal("012345678", v1.InfoSnumb.GetSnumbPart("012345678"));
		Assert.Equal("011075089012345", v1.InfoSnumb.GetSnumbPart("011075089012345"));
		Assert.Equal(TPO.Tools.GetCaption(10638), v1.InfoSnumb.GetTechPart("011075089012345"));
		Assert.Equal("011075109012345", v1.InfoSnumb.GetTechPart("011075109012345"));
	}

	[Fact]
	public void ModelBitsGiveTheModelAndItsOptions()
	{
		string text = v1.InfoItemDlmsModelIec.GetModelCe208iecCaption("A3");
		Assert.Equal("(A3) " + Meter.Caption(0x1F2D + 3) + "; " + Meter.Caption(0x1F1E) + "; " + Meter.Caption(0x1F24), text);
	}
}
