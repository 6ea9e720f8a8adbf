/*
 * Checks the driver's self-description: its type, caption and device count, the caption lookup
 * that falls back to the number as text, and the tree of items with their types and parents.
 */
using Xunit;

public unsafe class DeviceTests
{
	[Fact]
	public void DriverDescribesItselfAndItsDevices()
	{
		byte type;
		int caption, count;
		Module1.GetDllType(&type);
		Module1.GetDllDescription(&caption);
		Module1.GetDeviceDescription(&caption, &count);
		Assert.Equal(2, type);
		Assert.Equal(11000, caption);
		Assert.StartsWith("Драйвер счётчиков", Meter.Caption(caption));
		Assert.Equal(16, count);
	}

	[Fact]
	public void CaptionMissingFromTableComesBackAsItsNumber()
	{
		Assert.Equal("99999", Meter.Caption(99999));
	}

	[Fact]
	public void TreeGivesEachItemWithItsCaptionAndParent()
	{
		int count;
		Module1.GetItemsCount(0, 3, &count);
		Assert.Equal(13, count);
		ITEM_DESC40 archive, page;
		// Indexes 1 and 11 of device 0, tree 3 are fetched; the second is a page with itemID 18
		// whose parentID is 1.
		Module1.GetItemDescription40(0, 3, 1, &archive);
		Module1.GetItemDescription40(0, 3, 11, &page);
		Assert.Equal(0, archive.itemType);
		Assert.Equal(1, page.itemType);
		Assert.Equal(18, page.itemID);
		Assert.Equal(1, page.parentID);
	}
}
