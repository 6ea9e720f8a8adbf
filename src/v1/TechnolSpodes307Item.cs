/*
 * Builds a configuration item that shares its editors and its QUART and coefficient groups with
 * TechnolSpodesItem but supplies its own access group. The constructor initialises the item and
 * calls TechnolSpodesItem.InitGeneral, which adds the editors first and then calls
 * CreateACSESSGroup with their IDs. The access group holds the identifier, handled as text by
 * CStringParametr, and two passwords, PSW01() and PSW02(), handled by CPSWParametr.
 */
using TPO.Config;

namespace v1
{
	unsafe partial class TechnolSpodes307Item : TPO.Config.ConfigItem
	{
		public TechnolSpodes307Item(int idItem)
		{
			this.Init(idItem, 7600, true);
			this.InitGeneral();
		}

		// Редакторы и группы пункта - как у TechnolSpodesItem
		private void InitGeneral()
		{
			// The editors must exist before CreateACSESSGroup runs, since it receives their IDs.
			TechnolSpodesItem.InitGeneral(this, CreateACSESSGroup);
		}

		private ConfigGroup CreateACSESSGroup(int eIDPAS_ID, int ePSW_ID, int eADLMS_ID, int ePSW_User_ID)
		{
			ConfigGroup aCSES = new ConfigGroup(4101);
			aCSES.AddValue(6002);
			// paramIndex0 -1 makes CStringParametr read "IDPAS()" and write with an empty address.
			ConfigParametr IDPAS = new ConfigParametr(4102, (byte)2, -1, "IDPAS", -1);
                 IDPAS.OnWrite          += new ConfigParametr.ExecuteValueHandler(CStringParametr.WriteValue);
                 IDPAS.OnRead           += new ConfigParametr.ExecuteValueHandler(CStringParametr.ReadValue);
                 IDPAS.OnGetToRead      += new ConfigParametr.GetToReadValueHandler(CStringParametr.GetToReadParam);
                 IDPAS.OnSetReadData    += new ConfigParametr.ExecuteValueHandler( CStringParametr.SetReadValue );

			IDPAS.AddEditor(eIDPAS_ID);
			aCSES.AddParametr(IDPAS);
			// Index 1 with name "PSW0" gives the command "PSW01()" and uses the editor ePSW_ID.
			ConfigParametr PSW_INDEX0 = new ConfigParametr(4103, (byte)2, -1, "PSW0", 1);
                 PSW_INDEX0.AddEditor(ePSW_ID);
                 PSW_INDEX0.OnRead          += new ConfigParametr.ExecuteValueHandler(CPSWParametr.ReadValue);
                 PSW_INDEX0.OnGetToRead     += new ConfigParametr.GetToReadValueHandler(CPSWParametr.GetToReadParam);
                 PSW_INDEX0.OnSetReadData   += new ConfigParametr.ExecuteValueHandler( CPSWParametr.SetReadValue );
				 PSW_INDEX0.OnWrite         += new ConfigParametr.ExecuteValueHandler(CPSWParametr.WriteValue);

			aCSES.AddParametr(PSW_INDEX0);
			// Index 2 gives "PSW02()" and uses the separate editor ePSW_User_ID.
			ConfigParametr PSW_INDEX1 = new ConfigParametr(4104, (byte)2, -1, "PSW0", 2);
                 PSW_INDEX1.AddEditor(ePSW_User_ID);
                 PSW_INDEX1.OnRead          += new ConfigParametr.ExecuteValueHandler(CPSWParametr.ReadValue);
                 PSW_INDEX1.OnGetToRead     += new ConfigParametr.GetToReadValueHandler(CPSWParametr.GetToReadParam);
                 PSW_INDEX1.OnSetReadData   += new ConfigParametr.ExecuteValueHandler(CPSWParametr.SetReadValue);
				 PSW_INDEX1.OnWrite         += new ConfigParametr.ExecuteValueHandler(CPSWParametr.WriteValue);
			
			aCSES.AddParametr(PSW_INDEX1);
			return aCSES;
		}
	};
};
