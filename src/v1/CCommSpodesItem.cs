/*
 * Builds the configuration tree for one communication port. Editors are registered on the item
 * first, and the integer ids they return are then attached to parameters inside three groups: port
 * settings, CDP and SIZ. The port number given to the constructor decides how many entries the
 * speed list gets, and it is the index passed to the parameters of every group. Reading and
 * writing of values is delegated to static handler methods on other classes, which are hooked to
 * each parameter's events. A failure during construction disposes the half-built item.
 */
namespace v1
{
	internal unsafe partial class CCommSpodesItem : global::TPO.Config.ConfigItem
	{
		public CCommSpodesItem(int idItem, int numberPort, int captionID)
		{
			bool initialized = false;
			// numberPort must be assigned before InitProt, which reads it for the speed list and
			// the group indices; the flag makes the finally block dispose the item only when an
			// exception escaped.
			try
			{
				base.Init(idItem, captionID, true);
				this.numberPort = numberPort;
				this.InitProt();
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

		private global::TPO.Config.ConfigGroup CreatePortGroup(int index, int captionID, int ePort_ID, int eInterval_ID, int eSpeed_ID, int eNumber_ID, int eExtra_ID)
		{
			// Passes the editor ids in the order port, interval, speed, number, extra.
			return global::v1.CCommPortGroup.Create(index, captionID, ePort_ID, eInterval_ID, eSpeed_ID, eNumber_ID, eExtra_ID);
		}

		private global::TPO.Config.ConfigGroup CreateCDPGroup(int index, int eCDP_ID)
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(4134);
			configGroup.AddValue(6002);
			int item = 0;
			// Adds four parameters, ids 4150 to 4153, that share one CDP editor and the same port
			// index, so they differ only by id.
			do
			{
				global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(4150 + item, 2, 1, "", index);
				configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDPParametr.ReadValue);
				configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDPParametr.WriteValueSpds);
				configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CCDPParametr.GetToReadParam);
				configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDPParametr.SetReadValue);
				configParametr.AddEditor(eCDP_ID);
				configGroup.AddParametr(configParametr);
				item++;
			}
			while (item < 4);
			return configGroup;
		}

		private void InitProt()
		{
			// Editors are registered before any group is built because the groups only take the
			// integer ids that AddEditor returns.
			int eBD_ID_INTV = this.AddEditor(new global::TPO.Config.NumbLimitEditor(2L, 120L));
			global::TPO.Config.ListEditor speedList = new global::TPO.Config.ListEditor();
			// Port 3 gets ten speed entries (captions 4170 to 4179, values 0 to 9); any other port
			// gets seven, with values 0 to 6.
			int speedCount = (this.numberPort != 3) ? 7 : 10;
			for (int speed = 0; speed < speedCount; speed++)
			{
				speedList.AddItem(4170 + speed, speed);
			}
			int eBD_ID_SPEED = this.AddEditor(speedList);
			int eNPORT_ID = this.AddEditor(new global::TPO.Config.NumbLimitEditor(0L, 200L));
			global::TPO.Config.ListEditor cdpList = new global::TPO.Config.ListEditor();
			cdpList.AddItem(2741, 0L);
			cdpList.AddItem(2740, 1L);
			int eCDP_ID = this.AddEditor(cdpList);
			global::TPO.Config.ListEditor portList = new global::TPO.Config.ListEditor();
			int portCaption = 4140;
			uint portCount = 3u;
			// Port choices 1 to 3 come from captions 4140 to 4142 (4140 minus 4139 is 1), followed
			// by caption 4143 with value 0.
			do
			{
				portList.AddItem(portCaption, portCaption - 4139);
				portCaption++;
				portCount -= 1u;
			}
			while (portCount > 0u);
			portList.AddItem(4143, 0L);
			int eBDT_ID_PORT = this.AddEditor(portList);
			global::TPO.Config.ListEditor sizCheckList = new global::TPO.Config.ListEditor();
			sizCheckList.AddItem(4192, 0L);
			sizCheckList.AddItem(4193, 1L);
			int eSIZCheck_ID = this.AddEditor(sizCheckList);
			// SIZ values are limited to 80 through 60000 and are edited together with the check
			// list on one parameter in CreateSIZGroup.
			int eSIZ_ID = this.AddEditor(new global::TPO.Config.NumbLimitEditor(80L, 60000L));
			global::TPO.Config.ListEditor hiddenList = new global::TPO.Config.ListEditor();
			hiddenList.AddItem(3321, 0L);
			hiddenList.AddItem(3322, 1L);
			// The ids of this list and of the next ten-entry speed list are not kept, so no group
			// built here refers to them.
			this.AddEditor(hiddenList);
			global::TPO.Config.ListEditor fullSpeedList = new global::TPO.Config.ListEditor();
			for (int speed = 0; speed < 10; speed++)
			{
				fullSpeedList.AddItem(4170 + speed, speed);
			}
			this.AddEditor(fullSpeedList);
			int eRange_ID = this.AddEditor(new global::TPO.Config.NumbLimitEditor(16L, 16381L));
			// The range editor is passed in the slot that CreatePortGroup names eExtra_ID.
			base.AddGroup(this.CreatePortGroup(this.numberPort, 4120, eBDT_ID_PORT, eBD_ID_INTV, eBD_ID_SPEED, eNPORT_ID, eRange_ID));
			base.AddGroup(this.CreateCDPGroup(this.numberPort, eCDP_ID));
			base.AddGroup(this.CreateSIZGroup(eSIZCheck_ID, eSIZ_ID));
		}

		private global::TPO.Config.ConfigGroup CreateSIZGroup(int eSIZCheck_ID, int eSIZ_ID)
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(4135);
			configGroup.AddValue(4190);
			configGroup.AddValue(4191);
			// A single SIZ parameter indexed by numberPort carries two editors, the check list
			// first and then the numeric limit.
			global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(4136, 2, -1, "SIZ", this.numberPort);
			configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CSIZParametr.ReadValue);
			configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CSIZParametr.WriteValue);
			configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CSIZParametr.GetToReadParam);
			configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CSIZParametr.SetReadValue);
			configParametr.AddEditor(eSIZCheck_ID);
			configParametr.AddEditor(eSIZ_ID);
			configGroup.AddParametr(configParametr);
			return configGroup;
		}

		private global::TPO.Config.ConfigGroup CreateHIDDENGroup(int index, int eHID_ID)
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(3326);
			configGroup.AddValue(3323);
			int item = 0;
			do
			{
				// Builds fifteen parameters, ids 3300 to 3314, each with the given index and the
				// one editor passed in.
				global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(3300 + item, 2, 0, "", index);
				configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHIDParametr.ReadValue);
				configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHIDParametr.WriteValue);
				configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CHIDParametr.GetToReadParam);
				configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CHIDParametr.SetReadValue);
				configParametr.AddEditor(eHID_ID);
				configGroup.AddParametr(configParametr);
				item++;
			}
			while (item < 15);
			return configGroup;
		}

		private int numberPort;
	}
}
