/*
 * Sets up a configuration item with two groups of numeric parameters, eight named CTE and two
 * named CEN. InitBuff registers two number editors first and hands their ids to the group
 * builders. The builders hook each parameter to static read, write and pre-execution handlers. The
 * constructor disposes the item if building throws.
 */
namespace v1
{
	internal unsafe class CPaySpodesItem : global::TPO.Config.ConfigItem
	{
		public CPaySpodesItem(int idItem)
		{
			bool initialized = false;
			try
			{
				base.Init(idItem, 896, true);
				this.InitBuff();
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

		public void InitBuff()
		{
			// CTE values range from 0 to 1,000,000 shown with three decimals; CEN values range
			// from 0 to 10,000,000 with two.
			int cteEditorId = this.AddEditor(new global::TPO.Config.NumberEditor(0.0, 1000000.0, "F3"));
			int cenEditorId = this.AddEditor(new global::TPO.Config.NumberEditor(0.0, 10000000.0, "F2"));
			// Both groups are built with groupID 0; the third argument sets paramIndex3 to 0 for
			// every CTE parameter and to 1 for every CEN parameter.
			base.AddGroup(this.CreateGroupCTE(0, cteEditorId, 0, 4312));
			base.AddGroup(this.CreateGroupCEN(0, cenEditorId, 1, 4313));
		}

		public global::TPO.Config.ConfigGroup CreateGroupCTE(int groupID, int eCTE_ID, int id, int captionID)
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(captionID);
			configGroup.AddValue(6002);
			// groupID 0 gives type 2 and extra index -1; any other groupID gives type 0 and extra
			// index 1.
			int paramType = (groupID == 0) ? 2 : 0;
			int extraIndex = (groupID != 0) ? 1 : -1;
			int paramId = 1201;
			uint count = 8u;
			do
			{
				// Ids 1201 to 1208 get indices 1 to 8 (paramId minus 1200), and each passes the
				// value 1000 and shares the one editor.
				global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(paramId, (byte)paramType, -1, "CTE", paramId - 1200, extraIndex, 1000, false);
				configParametr.paramIndex3 = id;
				configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.ReadValue);
				configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.WriteValue);
				configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(CDoubleDecConfigParametrWithIndex.GetToReadParam);
				configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.SetReadValue);
				configParametr.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.BeforWriteValue);
				configParametr.AddEditor(eCTE_ID);
				configGroup.AddParametr(configParametr);
				paramId++;
				count -= 1u;
			}
			while (count > 0u);
			return configGroup;
		}

		public global::TPO.Config.ConfigGroup CreateGroupCEN(int groupID, int eCTE_ID, int id, int captionID)
		{
			global::TPO.Config.ConfigGroup configGroup = new global::TPO.Config.ConfigGroup(captionID);
			configGroup.AddValue(6002);
			int paramType = (groupID == 0) ? 2 : 0;
			int extraIndex = (groupID != 0) ? 1 : -1;
			// Two parameters, ids 4317 and 4318 with indices 1 and 2, pass 100 where the CTE group
			// passes 1000.
			int paramId = 4317;
			uint count = 2u;
			do
			{
				global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(paramId, (byte)paramType, -1, "CEN", paramId - 4316, extraIndex, 100, false);
				configParametr.paramIndex3 = id;
				configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.ReadValue);
				configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.WriteValue);
				configParametr.OnBeforeExecute += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(CMDENR_Parametr.BeforWriteValue);
				configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(CDoubleDecConfigParametrWithIndex.GetToReadParam);
				configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(CDoubleDecConfigParametrWithIndex.SetReadValue);
				configParametr.AddEditor(eCTE_ID);
				configGroup.AddParametr(configParametr);
				paramId++;
				count -= 1u;
			}
			while (count > 0u);
			return configGroup;
		}
	}
}
