/*
 * Builds the configuration item for one relay, identified by the relay number given to the
 * constructor, as four groups: algorithm, mode, other settings and an event matrix. Each group
 * hooks CheckReleLoadАvailability to run before the group executes. Each parameter is wired to
 * static read, write and read-request handlers on other classes and carries the relay number as
 * its index or in paramIndex3. Editors are registered on the item while each group is built, and
 * parameters store only their returned ids. If any step throws, the constructor disposes the item.
 */
namespace v1
{
	internal unsafe class CReleLoadSpodesItem : global::TPO.Config.ConfigItem
	{
		public CReleLoadSpodesItem(int ID, int relNumber, int captionID)
		{
			bool initialized = false;
			try
			{
				// relNumb is set before any group builder runs because they all read it; the
				// groups are added in this order.
				this.relNumb = relNumber;
				base.Init(ID, captionID, true);
				base.AddGroup(this.CreateAlghoritmGroup());
				base.AddGroup(this.CreateReleModeGroup());
				base.AddGroup(this.CreateReleOtherSettings());
				base.AddGroup(this.CreateReleEventMatrixGroup());
				initialized = true;
			}
			finally
			{
				if (!initialized)
				{
					base.Dispose(true);
				}
			}
		}

		private global::TPO.Config.ConfigGroup CreateReleModeGroup()
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(3109);
			configGroup.AddValue(6002);
			configGroup.OnBeforeExecuteGroup += new global::TPO.Config.ConfigGroup.ExecuteGroupHandler(global::CRCO4SpodesParametr.CheckReleLoadАvailability);
			global::TPO.Config.ListEditor modeList = new global::TPO.Config.ListEditor();
			// Mode values are 0, 2 and 3; no entry carries 1.
			modeList.AddItem(3160, 0L);
			modeList.AddItem(3152, 2L);
			modeList.AddItem(3153, 3L);
			int modeEditorId = this.AddEditor(modeList);
			global::TPO.Config.FlagListEditor flagList = new global::TPO.Config.FlagListEditor();
			flagList.AddItem(3141, 1L);
			flagList.AddItem(3142, 1L);
			int flagEditorId = this.AddEditor(flagList);
			global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(3120, 2, 1, "", this.relNumb);
			configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.ReadValue);
			configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.WriteValue);
			configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CRCO4SpodesParametr.GetToReadParam);
			configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.SetReadValue);
			configParametr.AddEditor(modeEditorId);
			// The second parameter, id 3122, takes the flag editor while 3120 takes the mode list;
			// both use the relay number as index.
			global::TPO.Config.ConfigParametr configParametr2 = new global::TPO.Config.ConfigParametr(3122, 2, 1, "", this.relNumb);
			configParametr2.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.ReadValue);
			configParametr2.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.WriteValue);
			configParametr2.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CRCO4SpodesParametr.GetToReadParam);
			configParametr2.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.SetReadValue);
			configParametr2.AddEditor(flagEditorId);
			configGroup.AddParametr(configParametr);
			configGroup.AddParametr(configParametr2);
			return configGroup;
		}

		private global::TPO.Config.ConfigGroup CreateAlghoritmGroup()
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(10635);
			configGroup.OnBeforeExecuteGroup += new global::TPO.Config.ConfigGroup.ExecuteGroupHandler(global::CRCO4SpodesParametr.CheckReleLoadАvailability);
			configGroup.AddValue(6002);
			global::TPO.Config.ListEditor algorithmList = new global::TPO.Config.ListEditor();
			algorithmList.AddItem(10636, 0L);
			algorithmList.AddItem(10637, 1L);
			int algorithmEditorId = this.AddEditor(algorithmList);
			// The parameter reuses the group's caption id 10635 and offers values 0 and 1.
			global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(10635, 2, -1, "", this.relNumb);
			configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.ReadValue);
			configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.WriteValue);
			configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CRCO4SpodesParametr.GetToReadParam);
			configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCO4SpodesParametr.SetReadValue);
			configParametr.AddEditor(algorithmEditorId);
			configGroup.AddParametr(configParametr);
			return configGroup;
		}

		private global::TPO.Config.ConfigGroup CreateReleEventMatrixGroup()
		{
			// The event list editor is registered before the group exists, and every event
			// parameter shares it.
			global::TPO.Config.ListEditor eventList = new global::TPO.Config.ListEditor();
			eventList.AddItem(5508, 0L);
			eventList.AddItem(5507, 1L);
			int eventEditorId = this.AddEditor(eventList);
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(5519);
			configGroup.AddValue(5520);
			configGroup.OnBeforeExecuteGroup += new global::TPO.Config.ConfigGroup.ExecuteGroupHandler(global::CRCO4SpodesParametr.CheckReleLoadАvailability);
			// The loop visits indices 0 to 28 and skips 8 and 24 to 27, so it adds 24 parameters.
			int eventIndex = 0;
			while (eventIndex < 29)
			{
				if (eventIndex != 24 && eventIndex != 25 && eventIndex != 26 && eventIndex != 27)
				{
					int captionId = eventIndex + 5601;
					if (eventIndex != 8)
					{
						// The subtraction is cast to uint, so indices below 6 wrap to large
						// numbers and fail the test; only 6, 7, 9 and 10 pass and have their
						// captions moved up by 26, for example index 6 from 5607 to 5633.
						uint shiftedOffset = (uint)(eventIndex + 5601 - 5607);
						if (shiftedOffset <= 4u)
						{
							captionId = eventIndex + 5601 + 26;
						}
						// The name uses the index plus one in two digits, so index 0 becomes EVM01
						// and index 28 becomes EVM29; the event index and relay number travel in
						// paramIndex2 and paramIndex3.
						global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(captionId, 2, -1, string.Format("EVM{0:D2}", eventIndex + 5601 - 5600), -1);
						configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::EVMzz_RELE_ParametrSPODES.ReadValue);
						configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::EVMzz_RELE_ParametrSPODES.WriteValue);
						configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::EVMzz_RELE_ParametrSPODES.GetToReadParam);
						configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::EVMzz_RELE_ParametrSPODES.SetReadValue);
						configParametr.paramIndex2 = eventIndex;
						configParametr.paramIndex3 = this.relNumb;
						configParametr.AddEditor(eventEditorId);
						configGroup.AddParametr(configParametr);
					}
				}
				eventIndex++;
			}
			return configGroup;
		}

		private global::TPO.Config.ConfigGroup CreateReleOtherSettings()
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(3106);
			configGroup.AddValue(6002);
			configGroup.OnBeforeExecuteGroup += new global::TPO.Config.ConfigGroup.ExecuteGroupHandler(global::CRCO4SpodesParametr.CheckReleLoadАvailability);
			global::TPO.Config.ListEditor stateList = new global::TPO.Config.ListEditor();
			// Relay 3 gets a one-entry list offering only value 1; other relays also get value 0.
			if (this.relNumb != 3)
			{
				stateList.AddItem(3206, 0L);
			}
			stateList.AddItem(3207, 1L);
			int stateEditorId = this.AddEditor(stateList);
			// This parameter uses CRCT_1Parametr handlers, not the CRCO4SpodesParametr handlers
			// used by the mode and algorithm groups.
			global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(3202, 2, 1, "", this.relNumb);
			configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCT_1Parametr.ReadValue);
			configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCT_1Parametr.WriteValue);
			configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CRCT_1Parametr.GetToReadParam);
			configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRCT_1Parametr.SetReadValue);
			configParametr.AddEditor(stateEditorId);
			configGroup.AddParametr(configParametr);
			// RTP accepts 0 to 15 and uses the relay number as index.
			int rtpEditorId = this.AddEditor(new global::TPO.Config.NumbLimitEditor(0L, 15L));
			global::TPO.Config.ConfigParametr configParametr2 = new global::TPO.Config.ConfigParametr(3221, 2, -1, "", this.relNumb);
			configParametr2.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRTPParametrForLoadReley.ReadValue);
			configParametr2.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRTPParametrForLoadReley.WriteValue);
			configParametr2.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CRTPParametrForLoadReley.GetToReadParam);
			configParametr2.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CRTPParametrForLoadReley.SetReadValue);
			configParametr2.AddEditor(rtpEditorId);
			configGroup.AddParametr(configParametr2);
			int rtcEditorId = this.AddEditor(new global::TPO.Config.NumbLimitEditor(0L, 255L));
			// RTC and RTD each register their own 0 to 255 editor and use relNumb plus 1 as index,
			// unlike the other parameters in this group, which use relNumb itself.
			global::TPO.Config.ConfigParametr configParametr3 = new global::TPO.Config.ConfigParametr(3222, 2, -1, "RTC", this.relNumb + 1);
			configParametr3.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHexParametrWithIndex.ReadValue);
			configParametr3.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHexParametrWithIndex.WriteValue);
			configParametr3.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CHexParametrWithIndex.GetToReadParam);
			configParametr3.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHexParametrWithIndex.SetReadValue);
			configParametr3.AddEditor(rtcEditorId);
			configGroup.AddParametr(configParametr3);
			int rtdEditorId = this.AddEditor(new global::TPO.Config.NumbLimitEditor(0L, 255L));
			global::TPO.Config.ConfigParametr configParametr4 = new global::TPO.Config.ConfigParametr(3223, 2, -1, "RTD", this.relNumb + 1);
			configParametr4.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHexParametrWithIndex.ReadValue);
			configParametr4.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHexParametrWithIndex.WriteValue);
			configParametr4.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CHexParametrWithIndex.GetToReadParam);
			configParametr4.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHexParametrWithIndex.SetReadValue);
			configParametr4.AddEditor(rtdEditorId);
			configGroup.AddParametr(configParametr4);
			return configGroup;
		}

		private int relNumb;
	}
}
