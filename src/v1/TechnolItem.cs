/*
 * Builds a configuration item of two groups. The first holds a single QUART value handled by
 * CDoubleParametr; the second holds six coefficients, LGAIN through ROFFS, handled by
 * TechCoefParametr, each edited as three numeric fields. InitGeneral registers its editors with
 * the item before creating the groups that reference their IDs. CreateACSESSGroup builds a
 * separate four-parameter group from editor IDs supplied by its caller.
 */
using System.Windows.Forms;
using TPO.TPOComponents;
using TPO;
using TPO.Config;

namespace v1
{
	class TechnolItem : ConfigItem
	{
		public TechnolItem(int idItem)
		{
			// bDestroyBase is set only after InitGeneral returns, so a throw there disposes the
			// base item.
			bool bDestroyBase = false;
			try
			{
				base.Init(idItem, 7600, true);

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
			ConfigParametr temp;
			ConfigGroup group;
			int i;

            CheckEditor cbQUART = new CheckEditor();
            base.AddEditor(cbQUART);

			XComboBoxEditor cbON = new XComboBoxEditor();
			// The bound evaluates to 8, giving items 7981 to 7988 with values 0 to 7.
			for (i = 0; i < (7981 + 8) - 7981; i++)
			   cbON.AddItem(7981 + i, i);
            base.AddEditor(cbON);


			XComboBoxEditor cbPHI = new XComboBoxEditor();
            for (i = 0; i < (7961 + 4) - 7961; i++)
                cbPHI.AddItem(7961 + i, 1);
            base.AddEditor(cbPHI);


			XComboBoxEditor cbformula = new XComboBoxEditor();
			// Two items each here and for cbREVERSE (7959/7960 and 7965/7966), with values 0 and
			// 1.
			for (i = 0; i < (7959 + 2) - 7959; i++)
			   cbformula.AddItem(7959 + i, i);
			base.AddEditor(cbformula);


			XComboBoxEditor cbREVERSE = new XComboBoxEditor();
			for (i = 0; i < (7965 + 2) - 7965; i++)
				cbREVERSE.AddItem(7965 + i, i);
            base.AddEditor(cbREVERSE);

            XNumericBuff neR850 = new XNumericBuff(0, 10000, "F3");
            int tempNED = base.AddEditor(neR850);

            XNumericBuff neR860 = new XNumericBuff(0, 100000, "F3");
            int neR860_ID = base.AddEditor(neR860);

            group = new ConfigGroup(7626);
			group.AddValue(6002);
			// QUART is edited through tempNED, the 0 to 10000 F3 editor, with byte 0 and third
			// argument 1.
			temp = new ConfigParametr(7626, (byte)0, 1, "QUART", -1);
			temp.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.ReadValue);
			temp.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.WriteValue);
			temp.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleParametr.GetToReadParam);
			temp.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.SetReadValue);
			temp.AddEditor(tempNED);

			group.AddParametr(temp);
			AddGroup(group);

			group = new ConfigGroup(7627);
			// The three values 0x4BB to 0x4BD (1211 to 1213) line up with the three neR860 editors
			// that each coefficient parameter receives.
			group.AddValue(0x4BB);
			group.AddValue(0x4BC);
			group.AddValue(0x4BD);

			string[] IdParam = { "LGAIN", "UGAIN", "IGAIN", "LPHI_", "LOFFS", "ROFFS" };
			// IdParam[i] pairs with ID 7620 + i, so i = 3 gives 7623 LPHI_; all six use byte 0 and
			// TechCoefParametr.
			for (i = 0; i < 6; i++)
			{
				temp = new ConfigParametr(7620 + i, (byte)0, -1, IdParam[i], -1);
				temp.OnRead += new ConfigParametr.ExecuteValueHandler(TechCoefParametr.ReadValue);
				temp.OnWrite += new ConfigParametr.ExecuteValueHandler(TechCoefParametr.WriteValue);
				temp.OnGetToRead += new ConfigParametr.GetToReadValueHandler(TechCoefParametr.GetToReadParam);
				temp.OnSetReadData += new ConfigParametr.ExecuteValueHandler(TechCoefParametr.SetReadValue);
				temp.AddEditor(neR860_ID);
				temp.AddEditor(neR860_ID);
				temp.AddEditor(neR860_ID);
				group.AddParametr(temp);
			}

			AddGroup(group);
		}

		/// <summary>
		/// Builds group 0x1005 with four parameters in this order: IDPAS, ADLMS and two PSW0
		/// entries. Every editor ID comes from the caller.
		/// </summary>
		private unsafe ConfigGroup CreateACSESSGroup(int eIDPAS_ID, int ePSW_ID, int eADLMS_ID, int ePSW_User_ID)
		{
			ConfigParametr param;
			ConfigParametr param1;
			ConfigParametr param2;
			ConfigParametr param3;

			ConfigGroup group = new ConfigGroup(0x1005);
			group.AddValue(6002);

			param3 = new ConfigParametr(0x1006, (byte)2, -1, "IDPAS", -1);

			param3.OnWrite += new ConfigParametr.ExecuteValueHandler(CStringParametr.WriteValue);
			param3.OnRead += new ConfigParametr.ExecuteValueHandler(CStringParametr.ReadValue);
            param3.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CStringParametr.GetToReadParam);
			param3.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CStringParametr.SetReadValue);
			param3.AddEditor(eIDPAS_ID);
			group.AddParametr(param3);
			// ADLMS goes through CHexParametr, the same handler the HVOLT and LVOLT limits use.
			param2 = new ConfigParametr(0x1009, (byte)2, -1, "ADLMS", -1);
			param2.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
			param2.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
			param2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHexParametr.GetToReadParam);
			param2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
			param2.AddEditor(eADLMS_ID);
			group.AddParametr(param2);
			// The two PSW0 parameters differ only in index (1 or 2) and in their editor. Both read
			// through CStringParametr but write through CPSWParametr.
			param1 = new ConfigParametr(0x1007, (byte)2, -1, "PSW0", 1);
			param1.AddEditor(ePSW_ID);
			param1.OnRead += new ConfigParametr.ExecuteValueHandler(CStringParametr.ReadValue);
			param1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CStringParametr.GetToReadParam);
			param1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CStringParametr.SetReadValue);
			param1.OnWrite += new ConfigParametr.ExecuteValueHandler(CPSWParametr.WriteValue);
            group.AddParametr(param1);
			param = new ConfigParametr(0x1008, (byte)2, -1, "PSW0", 2);
			param.AddEditor(ePSW_User_ID);
			param.OnRead += new ConfigParametr.ExecuteValueHandler(CStringParametr.ReadValue);
			param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CStringParametr.GetToReadParam);
			param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CStringParametr.SetReadValue);
			param.OnWrite += new ConfigParametr.ExecuteValueHandler(CPSWParametr.WriteValue);
            
			group.AddParametr(param);
			
			return group;
		}
	}
}
