/*
 * Covers the shared configuration framework: value keys built and matched by ConfigSection, reads
 * with the protocol's group-read setting on, and the editor descriptions the driver gives for
 * values. Editor asks the driver for the editor id of one value and then for that editor's
 * description. The last test gathers one description per editor type over several items and checks
 * each type's limits or item count.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TPO.Config;
using Xunit;

public unsafe class ConfigFrameworkTests
{
	[Fact]
	public void ValueKeysMatchWithWildcards()
	{
		string key = ConfigSection.MakeKeyValue(12, 3, 4, 5);
		Assert.Equal("12,3,4,5", key);
		// An argument of -1 matches any part of the key, so only the given parts are compared:
		// 12,3 matches "12,3,4,5" and 12,2 does not.
		Assert.True(ConfigSection.IsKeyValueContane(key, 12, 3, -1, -1));
		Assert.True(ConfigSection.IsKeyValueContane(key, -1, -1, 4, 5));
		Assert.False(ConfigSection.IsKeyValueContane(key, 12, 2, -1, -1));
	}

	// the host's protocol setting (stand-in protocol DLL): 1 - group read
	[DllImport(Meter.StandIn)]
	static extern int SetSetting(int id, int value);

	[Fact]
	public void GroupReadGivesWhatTheDefaultReadGives()
	{
		SESSION session = Meter.Session();
		// Setting 0 set to 1 turns group read on; the finally block sets it back to 0 so the tests
		// after this one read the default way.
		SetSetting(0, 1);
		try
		{
			Assert.Equal(6000, Config.Find(Config.Read(session, 10, 44), 0, 0, 0).Value);
			VALUE[] seasons = Config.Read(session, 1, 173);
			Assert.Equal(4, Config.Find(seasons, 0, 1, 1).pDateTime->Month);
			Assert.Equal(3, Config.Find(seasons, 0, 1, 2).Value);
			VALUE[] control = Config.Read(session, 1, 155);
			Assert.Equal(0, Config.Find(control, 0, 1, 0).Value);
			Assert.Equal(1, Config.Find(control, 1, 1, 0).Value);
		}
		finally
		{
			SetSetting(0, 0);
		}
	}

	static EDITOR_DESC Editor(int device, int item, int group, int param, int value, out int editor)
	{
		int id;
		Module1.GetValueEditor(device, item, group, param, value, &id);
		DATETIME* limits = stackalloc DATETIME[2];
		// The driver writes the limits through the two DATETIME pointers and the mask through the
		// buffer, so both must point at memory before GetEditorDesc is called.
		EDITOR_DESC desc = new EDITOR_DESC { minLimit = &limits[0], maxLimit = &limits[1], maskFormat = Meter.Buffer() };
		Module1.GetEditorDesc(device, item, id, &desc);
		editor = id;
		// For editor type 5 the limits come as dates, so their years are copied into minValue and
		// maxValue; the test then expects 2000 and 2099.
		if (desc.type == 5)
		{
			desc.minValue = limits[0].Year;
			desc.maxValue = limits[1].Year;
		}
		return desc;
	}

	[Fact]
	public void EachEditorKindDescribesItself()
	{
		int id;
		var kinds = new Dictionary<int, EDITOR_DESC>();
		int listItem = 0, listEditor = 0;
		foreach (int item in new[] { 113, 112, 171 })
			foreach (VALUE value in Config.Values(1, item))
			{
				EDITOR_DESC desc = Editor(1, item, value.GroupID, value.ParameterID, value.ValueID, out id);
				// A later value of the same type overwrites an earlier one, so one description per
				// type is kept; for type 1 the item and editor id are also remembered for the
				// lookup at the end.
				kinds[desc.type] = desc;
				if (desc.type == 1)
				{
					listItem = item;
					listEditor = id;
				}
			}
		// The type 2 entry is set from device 9, item 50, replacing any type 2 found in the loop.
		kinds[2] = Editor(9, 50, 1, 0, 0, out id);
		Assert.True(kinds[1].itemCount > 0);
		Assert.True(kinds[10].itemCount > 0);
		Assert.True(kinds[3].minLong <= kinds[3].maxLong);
		Assert.True(kinds[4].minValue <= kinds[4].maxValue);
		Assert.Equal(2000, kinds[5].minValue);
		Assert.Equal(2099, kinds[5].maxValue);
		Assert.True(kinds[2].maxLength > 0);
		EDITOR_ITEM_DESC first;
		// Asks for entry 0 of the list editor found above; a captionID other than 0 shows the list
		// describes its first entry.
		Module1.GetEditorItemDesc(1, listItem, listEditor, 0, &first);
		Assert.NotEqual(0, first.captionID);
	}
}
