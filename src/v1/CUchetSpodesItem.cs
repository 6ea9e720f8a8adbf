/*
 * Builds a configuration item with two groups: three two-choice parameters handled by
 * CCDUserParametr, and a single billing parameter named BILNG handled by CBILNGParametr.
 * InitGeneral registers each list editor on the item before it creates the parameter that uses the
 * editor's id. It adds the first group before building the billing list and its group. The
 * constructor disposes the item if any step throws.
 */
namespace v1
{
	internal unsafe class CUchetSpodesItem : global::TPO.Config.ConfigItem
	{
		public CUchetSpodesItem(int idItem)
		{
			bool initialized = false;
			try
			{
				base.Init(idItem, 950, true);
				this.InitGeneral();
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

		private void InitGeneral()
		{
			// Each of the three lists maps two consecutive captions to values 0 and 1 (952/953,
			// 955/956, 958/959); the loop counter i is reused for all three.
			global::TPO.Config.ListEditor userList = new global::TPO.Config.ListEditor();
			int i;
			for (i = 0; i < 2; i++)
			{
				userList.AddItem(952 + i, i);
			}
			int userEditorId = this.AddEditor(userList);
			global::TPO.Config.ListEditor secondList = new global::TPO.Config.ListEditor();
			for (i = 0; i < 2; i++)
			{
				secondList.AddItem(955 + i, i);
			}
			int secondEditorId = this.AddEditor(secondList);
			global::TPO.Config.ListEditor thirdList = new global::TPO.Config.ListEditor();
			for (i = 0; i < 2; i++)
			{
				thirdList.AddItem(958 + i, i);
			}
			int thirdEditorId = this.AddEditor(thirdList);
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(960);
			configGroup.AddValue(6002);
			// Parameters 951, 954 and 957 each sit one below the captions of the list they use,
			// and they are added to the group in that order after being wired.
			global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(951, 2, 0);
			configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.ReadValue);
			configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.WriteValue);
			configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CCDUserParametr.GetToReadParam);
			configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.SetReadValue);
			configParametr.AddEditor(userEditorId);
			global::TPO.Config.ConfigParametr configParametr2 = new global::TPO.Config.ConfigParametr(954, 2, 0);
			configParametr2.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.ReadValue);
			configParametr2.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.WriteValue);
			configParametr2.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CCDUserParametr.GetToReadParam);
			configParametr2.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.SetReadValue);
			configParametr2.AddEditor(secondEditorId);
			global::TPO.Config.ConfigParametr configParametr3 = new global::TPO.Config.ConfigParametr(957, 2, 0);
			configParametr3.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.ReadValue);
			configParametr3.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.WriteValue);
			configParametr3.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CCDUserParametr.GetToReadParam);
			configParametr3.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CCDUserParametr.SetReadValue);
			configParametr3.AddEditor(thirdEditorId);
			configGroup.AddParametr(configParametr);
			configGroup.AddParametr(configParametr2);
			configGroup.AddParametr(configParametr3);
			base.AddGroup(configGroup);
			global::TPO.Config.ListEditor billingList = new global::TPO.Config.ListEditor();
			billingList.AddItem(2082, 0L);
			// Value 0 is caption 2082; the loop then maps captions 32503 to 32529 to values 2 to
			// 28 (32503 minus 32501 is 2), so value 1 has no entry.
			int billingCaption = 32503;
			uint billingCount = 27u;
			do
			{
				billingList.AddItem(billingCaption, billingCaption - 32501);
				billingCaption++;
				billingCount -= 1u;
			}
			while (billingCount > 0u);
			// The billing editor id is passed into CreateGroupBILNG, which attaches it to that
			// group's only parameter.
			int eBILNG_ID = this.AddEditor(billingList);
			base.AddGroup(this.CreateGroupBILNG(eBILNG_ID));
		}

		private global::TPO.Config.ConfigGroup CreateGroupBILNG(int eBILNG_ID)
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(4301);
			configGroup.AddValue(6002);
			// The parameter reuses the group caption 4301 as its id and passes -1 as index.
			global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(4301, 2, -1, "BILNG", -1);
			configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CBILNGParametr.ReadValue);
			configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CBILNGParametr.WriteValue);
			configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::CBILNGParametr.GetToReadParam);
			configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::CBILNGParametr.SetReadValue);
			configParametr.AddEditor(eBILNG_ID);
			configGroup.AddParametr(configParametr);
			return configGroup;
		}
	}
}
