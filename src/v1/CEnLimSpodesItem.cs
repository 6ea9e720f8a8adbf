/*
 * Builds the configuration item for the writable energy limits. InitBuff adds a group of three LEN
 * parameters handled by CDoubleParametr and a separate group with one PERCE byte handled by
 * CHexParametr. The constructor disposes the base item if Init or InitBuff throws.
 */
namespace v1
{
	// Лимиты энергии счётчика SPODES: один (записываемый) набор LEN01..LEN03 и процент PERCE
	internal unsafe class CEnLimSpodesItem : global::TPO.Config.ConfigItem
	{
		public CEnLimSpodesItem(int idItem)
		{
			// Set only after InitBuff completes. Otherwise finally releases the base item that
			// Init already set up.
			bool initialized = false;
			try
			{
				base.Init(idItem, (int)CONF_ID.CF_LIMIT_E, true);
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
			// All three LEN parameters share this editor, which accepts 0 to 9999.999 shown with
			// three decimals.
			int lenEditorId = this.AddEditor(new global::TPO.Config.NumberEditor(0.0, 9999.999, "F3"));
			global::TPO.Config.ConfigGroup lenGroup = new global::TPO.Config.ConfigGroup((int)CAPTION.ELC);
			lenGroup.isOneBefore = true;
			lenGroup.isStopByGroup = true;
			lenGroup.AddValue((int)FormData.HLIMITE);
			int paramId = (int)COMAND.stLEN;
			// The do/while runs exactly three times, with paramId going from stLEN to stLEN + 2.
			uint count = 3u;
			do
			{
				// The name is the offset plus 1, written as two hex digits. For example, paramId =
				// stLEN + 2 gives "LEN03".
				global::TPO.Config.ConfigParametr configParametr = new global::TPO.Config.ConfigParametr(paramId, 2, -1, string.Format("LEN{0:X2}", paramId - (int)COMAND.stLEN + 1), -1);
				configParametr.isTag = true;
				configParametr.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CDoubleParametr.ReadValue);
				configParametr.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CDoubleParametr.WriteValue);
				configParametr.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CDoubleParametr.GetToReadParam);
				configParametr.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CDoubleParametr.SetReadValue);
				configParametr.AddEditor(lenEditorId);
				lenGroup.AddParametr(configParametr);
				paramId++;
				count -= 1u;
			}
			while (count > 0u);
			base.AddGroup(lenGroup);

			// PERCE is limited to 0..255 and sits in its own group, which has neither isOneBefore
			// nor isStopByGroup set.
			int byteEditorId = this.AddEditor(new global::TPO.Config.NumbLimitEditor(0L, 255L));
			global::TPO.Config.ConfigGroup perceGroup = new global::TPO.Config.ConfigGroup((int)CAPTION.PERCE);
			perceGroup.AddValue((int)FormData.HLIMITE);
			global::TPO.Config.ConfigParametr perce = new global::TPO.Config.ConfigParametr((int)COMAND.PERCE, 2, -1, "PERCE", -1);
			perce.OnRead += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.ReadValue);
			perce.OnWrite += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.WriteValue);
			perce.OnGetToRead += new global::TPO.Config.ConfigParametr.GetToReadValueHandler(global::v1.CHexParametr.GetToReadParam);
			perce.OnSetReadData += new global::TPO.Config.ConfigParametr.ExecuteValueHandler(global::v1.CHexParametr.SetReadValue);
			perce.AddEditor(byteEditorId);
			perceGroup.AddParametr(perce);
			base.AddGroup(perceGroup);
		}
	}
}
