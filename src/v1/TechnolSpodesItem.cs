/*
 * Builds a configuration item with an access group, a QUART group and a group of six coefficients,
 * all wired to this namespace's parameter handler classes. InitGeneral is static and takes the
 * access-group builder as a delegate, so TechnolSpodes307Item reuses the same editors and groups.
 * It adds each editor to the item before the parameters that refer to its ID. Each parameter takes
 * its OnRead, OnWrite, OnGetToRead and OnSetReadData handlers from one class, so its name and
 * index decide the command it uses.
 */
using TPO.Config;

namespace v1
{
    unsafe partial class TechnolSpodesItem : ConfigItem
	{
		public TechnolSpodesItem(int idItem)
		{
			this.Init(idItem, 7600, true);
			this.InitGeneral();
		}

		// Редакторы и группы пункта: доступ (идентификатор, пароли), QUART и технологические коэффициенты по фазам
		private void InitGeneral()
		{
			// Passes this class's own CreateACSESSGroup as the builder.
			InitGeneral(this, CreateACSESSGroup);
		}

		// также у TechnolSpodes307Item
		internal static void InitGeneral(ConfigItem item, System.Func<int, int, int, int, ConfigGroup> createACSESSGroup)
		{
			// AddEditor returns the ID that parameters later pass to their own AddEditor to refer
			// to this editor.
			int eIDPAS_ID = item.AddEditor(new TPO.Config.TextEditor(0L, 17L));
			// The two password editors are separate instances with the same 0..8 limits, one per
			// password parameter.
			int ePSW_ID = item.AddEditor(new TPO.Config.CPasswordEditor(0L, 8L));
			int eADLMS_ID = item.AddEditor(new TPO.Config.NumbLimitEditor(0L, 0x3FFFL));
			int ePSW_User_ID = item.AddEditor(new TPO.Config.CPasswordEditor(0L, 8L));
			// The access group is added first, ahead of QUART and the coefficients.
			item.AddGroup(createACSESSGroup(eIDPAS_ID, ePSW_ID, eADLMS_ID, ePSW_User_ID));

			int eQUART_ID = item.AddEditor(new TPO.Config.NumberEditor(0.0, 10000.0, "F3"));
			ConfigGroup quart = new ConfigGroup(7626);
			quart.AddValue(6002);
			// paramIndex0 -1 makes CDoubleParametr read "QUART()" and write with an empty address.
			ConfigParametr QUART = new ConfigParametr(7626, (byte)2, 1, "QUART", -1);
			QUART.OnRead += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.ReadValue);
			QUART.OnWrite += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.WriteValue);
			QUART.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDoubleParametr.GetToReadParam);
			QUART.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDoubleParametr.SetReadValue);
			QUART.AddEditor(eQUART_ID);
			quart.AddParametr(QUART);
			item.AddGroup(quart);

			int eCoef_ID = item.AddEditor(new TPO.Config.NumberEditor(0.0, 100000.0, "F3"));
			ConfigGroup coef = new ConfigGroup(7627);
			// Three values, 0x4BB to 0x4BD, one for each field of a coefficient reply.
			coef.AddValue(0x4BB);
			coef.AddValue(0x4BC);
			coef.AddValue(0x4BD);
			string[] IdParam = { "LGAIN", "UGAIN", "IGAIN", "LPHI_", "LOFFS", "ROFFS" };
			for (int i = 0; i < IdParam.Length; i++)
			{
				// Parameters 7620 to 7625 read "LGAIN()" through "ROFFS()" via TechCoefParametr.
				ConfigParametr COEF = new ConfigParametr(7620 + i, (byte)2, -1, IdParam[i], -1);
				COEF.OnRead += new ConfigParametr.ExecuteValueHandler(TechCoefParametr.ReadValue);
				COEF.OnWrite += new ConfigParametr.ExecuteValueHandler(TechCoefParametr.WriteValue);
				COEF.OnGetToRead += new ConfigParametr.GetToReadValueHandler(TechCoefParametr.GetToReadParam);
				COEF.OnSetReadData += new ConfigParametr.ExecuteValueHandler(TechCoefParametr.SetReadValue);
				// One editor entry per value; all three use the same 0..100000 editor with three
				// decimals.
				COEF.AddEditor(eCoef_ID);
				COEF.AddEditor(eCoef_ID);
				COEF.AddEditor(eCoef_ID);
				coef.AddParametr(COEF);
			}
			item.AddGroup(coef);
		}

		/// <summary>
		/// Access group 4101 holds the identifier IDPAS as text, and the two passwords PSW01() and
		/// PSW02(), each with its own editor ID.
		/// </summary>
		private ConfigGroup CreateACSESSGroup(int eIDPAS_ID, int ePSW_ID, int eADLMS_ID, int ePSW_User_ID)
		{
			ConfigGroup aCSES = new ConfigGroup(4101);
			aCSES.AddValue(6002);
			ConfigParametr IDPAS = new ConfigParametr(4102, (byte)2, -1, "IDPAS", -1);
                 IDPAS.OnWrite          += new ConfigParametr.ExecuteValueHandler(CStringParametr.WriteValue);
                 IDPAS.OnRead           += new ConfigParametr.ExecuteValueHandler(CStringParametr.ReadValue);
                 IDPAS.OnGetToRead      += new ConfigParametr.GetToReadValueHandler(CStringParametr.GetToReadParam);
                 IDPAS.OnSetReadData    += new ConfigParametr.ExecuteValueHandler( CStringParametr.SetReadValue );

			IDPAS.AddEditor(eIDPAS_ID);
			aCSES.AddParametr(IDPAS);
			ConfigParametr PSW_INDEX0 = new ConfigParametr(4103, (byte)2, -1, "PSW0", 1);
                 PSW_INDEX0.AddEditor(ePSW_ID);
                 PSW_INDEX0.OnRead          += new ConfigParametr.ExecuteValueHandler(CPSWParametr.ReadValue);
                 PSW_INDEX0.OnGetToRead     += new ConfigParametr.GetToReadValueHandler(CPSWParametr.GetToReadParam);
                 PSW_INDEX0.OnSetReadData   += new ConfigParametr.ExecuteValueHandler( CPSWParametr.SetReadValue );
				 PSW_INDEX0.OnWrite         += new ConfigParametr.ExecuteValueHandler(CPSWParametr.WriteValue);

			aCSES.AddParametr(PSW_INDEX0);
			ConfigParametr PSW_INDEX1 = new ConfigParametr(4104, (byte)2, -1, "PSW0", 2);
                 PSW_INDEX1.AddEditor(ePSW_User_ID);
                 PSW_INDEX1.OnRead          += new ConfigParametr.ExecuteValueHandler(CPSWParametr.ReadValue);
                 PSW_INDEX1.OnGetToRead     += new ConfigParametr.GetToReadValueHandler(CPSWParametr.GetToReadParam);
                 PSW_INDEX1.OnSetReadData   += new ConfigParametr.ExecuteValueHandler( CPSWParametr.SetReadValue );
				 PSW_INDEX1.OnWrite         += new ConfigParametr.ExecuteValueHandler(CPSWParametr.WriteValue);
			
			aCSES.AddParametr(PSW_INDEX1);
			return aCSES;
		}
	};
};
