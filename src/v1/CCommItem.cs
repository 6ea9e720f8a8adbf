/*
 * Builds the configuration item for one port, chosen by the numberPort passed to the constructor.
 * InitProt first registers each editor on the item and keeps the IDs that AddEditor returns. It
 * then builds four groups in order: port settings through CCommPortGroup.Create, four CCDPParametr
 * parameters, one SIZ parameter and fifteen CHIDParametr parameters. Every group's parameters take
 * numberPort as their last constructor argument, and the CDP and hidden groups each use a two-item
 * combo editor.
 */
using System.Windows.Forms;
using TPO.TPOComponents;
using TPO;
using TPO.Config;

namespace v1
{
    partial class CCommItem : ConfigItem
    {
		private int numberPort;
		public CCommItem(int idItem, int numberPort, int captionID)
        {
            bool bDestroyBase = false;
            try
            {
                base.Init(idItem, captionID, true);
				// Must be set before InitProt runs, because InitProt and the group builders read
				// numberPort both for the cbproto item count and for each parameter's index.
				this.numberPort = numberPort;

				this.InitProt();
            
                bDestroyBase = true;
            }
            finally
            {
                if (!bDestroyBase)
                    base.Dispose(true);
            }
        }

		private ConfigGroup CreatePortGroup(int index, int captionID, int ePort_ID, int eInterval_ID, int eSpeed_ID, int eNumber_ID, int eExtra_ID)
		{
			return CCommPortGroup.Create(index, captionID, ePort_ID, eInterval_ID, eSpeed_ID, eNumber_ID, eExtra_ID);
		}

		private unsafe ConfigGroup CreateCDPGroup(int index, int eCDP_ID)
		{//ñîçäàíèå ãðóïïû CDP
			ConfigParametr param;

			ConfigGroup group = new ConfigGroup(0x1026);
			group.AddValue(6002);
			// Creates four parameters with IDs 0x1036 to 0x1039. All of them share the
			// CCDPParametr handlers, the same editor and the port number as index.
			for (int i = 0; i < 4; i++)
			{
				param = new ConfigParametr(i + 0x1036, (byte)2, 1, "", index);
				param.OnRead += new ConfigParametr.ExecuteValueHandler(CCDPParametr.ReadValue);
				param.OnWrite += new ConfigParametr.ExecuteValueHandler(CCDPParametr.WriteValue);
				param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CCDPParametr.GetToReadParam);
				param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CCDPParametr.SetReadValue);
				param.AddEditor(eCDP_ID);
				group.AddParametr(param);
			}
			return group;
		}


		private void InitProt()
		{//íàñòðîéêà êîì ïîðòîâ
			int i;

			XNumericBuff neport = new XNumericBuff(2L, 120L);
			XComboBoxEditor cbproto = new XComboBoxEditor();

			// For port 3, cbproto gets ten items (values 0 to 9); every other port gets only the
			// first seven (values 0 to 6). Item IDs start at 0x104A in both cases.
			if (this.numberPort != 3)
			{
				for (i = 0; i < 7; i++)
					cbproto.AddItem(i + 0x104A, i);
			}
			else
			{
				for (i = 0; i < 10; i++)
					cbproto.AddItem(i + 0x104A, i);
			}



			int neport_ID = base.AddEditor(neport);        
	        int cbproto_ID = base.AddEditor(cbproto);


			XNumericBuff nedit = new XNumericBuff(0, 0xC8L);
			int editor =base.AddEditor(nedit);
			
			XComboBoxEditor cbbaud = new XComboBoxEditor();
			cbbaud.AddItem(0xAB5, 0L);
			cbbaud.AddItem(0xAB4, 1L);
			int cbbaud_ID = base.AddEditor(cbbaud);

			XComboBoxEditor cbstop = new XComboBoxEditor();
			// Loops over 0x102C to 0x102E, giving three items whose values are 1, 2 and 3 rather
			// than starting at 0.
			for (i = 0x102C; i < 0x102F; i++)
				cbstop.AddItem(i, i - 0x102BL);
			int cbstop_ID = base.AddEditor(cbstop);

			XComboBoxEditor cbparitet = new XComboBoxEditor();
			cbparitet.AddItem(0x1060, 0L);
			cbparitet.AddItem(0x1061, 1L);
			int cbparitet_ID = base.AddEditor(cbparitet);

			XNumericBuff nedit1 = new XNumericBuff(0x50L, 0xea60L);
			int nedit1_ID = base.AddEditor(nedit1);

			XComboBoxEditor cbhid = new XComboBoxEditor();
			cbhid.AddItem(0xCF9, 0L);
			cbhid.AddItem(0xCFA, 1L);
			int cbhid_ID = base.AddEditor(cbhid);

			XComboBoxEditor cbval = new XComboBoxEditor();
			for (i = 0; i < 10; i++)
				cbval.AddItem(i + 0x104A, i);
			base.AddEditor(cbval);

			// Arguments are positional: cbstop_ID lands in ePort_ID, neport_ID in eInterval_ID,
			// cbproto_ID in eSpeed_ID, editor in eNumber_ID and cbbaud_ID in eExtra_ID. Any
			// reordering here changes which editor CCommPortGroup.Create attaches to each setting.
			base.AddGroup(CreatePortGroup(numberPort, 0x1018, cbstop_ID, 
				neport_ID, cbproto_ID, editor, cbbaud_ID));
			base.AddGroup(CreateCDPGroup(numberPort, cbbaud_ID));		
			base.AddGroup(CreateSIZGroup(cbparitet_ID, nedit1_ID));//ñîçäàíèå ãðóïïû ÑÈÇ
			base.AddGroup(CreateHIDDENGroup(numberPort, cbhid_ID));

		}

		

		private unsafe ConfigGroup CreateSIZGroup(int eSIZCheck_ID, int eSIZ_ID)
		{//ñîçäàíèå ãðóïïû ÑÈÇ
			ConfigParametr param;

			ConfigGroup group = new ConfigGroup(0x1027);
			group.AddValue(0x105E);
			group.AddValue(0x105F);


			int tempValue = this.numberPort;
			// A single SIZ parameter carries both editors, eSIZCheck_ID first and eSIZ_ID second;
			// InitProt passes the two-item cbparitet combo and the nedit1 numeric editor.
			param = new ConfigParametr(0x1028, (byte)2, -1, "SIZ", tempValue);
			param.OnRead += new ConfigParametr.ExecuteValueHandler(CSIZParametr.ReadValue);
			param.OnWrite += new ConfigParametr.ExecuteValueHandler(CSIZParametr.WriteValue);
			param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CSIZParametr.GetToReadParam);
			param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CSIZParametr.SetReadValue);

			param.AddEditor(eSIZCheck_ID);
			param.AddEditor(eSIZ_ID);

			group.AddParametr(param);
			return group;
		}

		private unsafe ConfigGroup CreateHIDDENGroup(int index, int eHID_ID)
		{
			ConfigParametr param;
			
			ConfigGroup group = new ConfigGroup(0xCFE);
			group.AddValue(0xCFB);


			// Creates fifteen parameters with IDs 0xCE4 to 0xCF2, each bound to CHIDParametr and
			// to the single two-item editor passed in.
			for (int i = 0; i < 15; i++)
			{
				param = new ConfigParametr(i + 0xCE4, (byte)2, 0, "", index);
				param.OnRead += new ConfigParametr.ExecuteValueHandler(CHIDParametr.ReadValue);
				param.OnWrite += new ConfigParametr.ExecuteValueHandler(CHIDParametr.WriteValue);
				param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHIDParametr.GetToReadParam);
				param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHIDParametr.SetReadValue);
				param.AddEditor(eHID_ID);
				group.AddParametr(param);

			}
			return group;
		}

    }

}
