/*
 * Builds a configuration item with one group of three two-choice parameters. All three are routed
 * through CCDUserParametr, so their reads and writes go through the CDUSE() bit helpers. Each
 * parameter gets its own combo editor, registered on the item before the group is built.
 */
using System.Windows.Forms;
using TPO;
using TPO.Config;

namespace v1
{
	class CUchetItem : ConfigItem
	{
		public CUchetItem(int idItem)
		{
			bool bDestroyBase = false;
			try
			{
				base.Init(idItem, 950, true);

				InitGeneral();

				bDestroyBase = true;
			}
			finally
			{
				if (!bDestroyBase)
					base.Dispose(true);
			}
		}

		private unsafe void InitGeneral()
		{
			ConfigParametr temp, temp0, temp1;
			ConfigGroup group;
			int i;

			XComboBoxEditor cbView1 = new XComboBoxEditor();
			// The bound (952 + 2) - 952 evaluates to 2, giving items 952 and 953 with values 0 and
			// 1; the next two combos follow the same pattern starting from 955 and 958.
			for (i = 0; i < (952 + 2) - 952; i++ )
				cbView1.AddItem(952 + i, i);
			int cbView1_ID = base.AddEditor(cbView1);

			XComboBoxEditor cbView2 = new XComboBoxEditor();
			for (i = 0; i < (955 + 2) - 955; i++)
                cbView2.AddItem(955 + i, i);
			int cbView2_ID = base.AddEditor(cbView2);

			XComboBoxEditor cbView3 = new XComboBoxEditor();
			for (i = 0; i < (958 + 2) - 958; i++)
				cbView3.AddItem(958 + i, i);
			int cbView3_ID = base.AddEditor(cbView3);

			group = new ConfigGroup(960);
			
			group.AddValue(6002);
			// Parameter IDs 951, 954 and 957 each sit just before their combo's item IDs, and all
			// three share the CCDUserParametr handlers.
			temp = new ConfigParametr(951, (byte)2, 0);
			temp.OnRead += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.ReadValue);
			temp.OnWrite += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.WriteValue);
			temp.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CCDUserParametr.GetToReadParam);
			temp.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.SetReadValue);
			temp.AddEditor(cbView1_ID);
			temp1 = new ConfigParametr(954, (byte)2, 0);
			temp1.OnRead += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.ReadValue);
			temp1.OnWrite += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.WriteValue);
			temp1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CCDUserParametr.GetToReadParam);
			temp1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.SetReadValue);
			temp1.AddEditor(cbView2_ID);
			temp0 = new ConfigParametr(957, (byte)2, 0);
            temp0.OnRead += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.ReadValue);
            temp0.OnWrite += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.WriteValue);
            temp0.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CCDUserParametr.GetToReadParam);
            temp0.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CCDUserParametr.SetReadValue);
			temp0.AddEditor(cbView3_ID);

            // Added in ID order 951, 954, 957, which differs from the order of the variable names
            // temp, temp1, temp0.
            group.AddParametr(temp);
            group.AddParametr(temp1);
            group.AddParametr(temp0);
			AddGroup(group);
			
		}
	}
}
