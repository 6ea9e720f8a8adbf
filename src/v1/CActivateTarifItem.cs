/*
 * Builds a configuration item with one group holding a single DATPR parameter whose reads, writes
 * and read requests go through CDataActivParameter. The constructor first registers a dd.MM.yy
 * date editor and a three-choice combo editor (values 0, 1 and 2) with the item. It then passes
 * the returned editor IDs into CreateGroupActiv, which attaches them to the parameter, combo first
 * and date second. If any step throws, the finally block disposes the partly built item.
 */
using System.Windows.Forms;
using TPO;
using TPO.Config;

namespace v1
{
    class CActivateTarifItem : ConfigItem
    {
        public CActivateTarifItem(int ID)
        {
            // Stays false until every step succeeds, so a throw from Init, the editors or the
            // group makes the finally block dispose the base item; on success nothing is disposed.
            bool bDestroyBase = false;
            try
            {
                this.Init(ID, 0x87E, true);

                DateTimeEditor dataTimeEdit = new DateTimeEditor("dd.MM.yy");
                int eTime = base.AddEditor(dataTimeEdit);

                XComboBoxEditor checkOn = new XComboBoxEditor();
                checkOn.AddItem(0x121B, 0L);
                checkOn.AddItem(0x121C, 1L);
                checkOn.AddItem(0x121D, 2L);
                int eSWITCH_ID = AddEditor(checkOn);

                this.AddGroup(this.CreateGroupActiv(eTime, eSWITCH_ID));
                bDestroyBase = true;
            }
            finally
            {
                if (!bDestroyBase)
                    base.Dispose(true);
            }
        }

        public unsafe ConfigGroup CreateGroupActiv(int EditorTime, int activEditor_ID)
        {
            ConfigParametr param;

            ConfigGroup group = new ConfigGroup(0x87F);
            group.AddValue(0x121A);
            group.AddValue(0x1C3);
            param = new ConfigParametr(0x1219, (byte)2, 2, "DATPR", -1);
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValue);
            param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
            param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);
            param.AddEditor(activEditor_ID);
            param.AddEditor(EditorTime);
            group.AddParametr(param);
            return group;
        }

		public unsafe ConfigGroup CreateGroupActivRead(int EditorTime) 
		{
			ConfigParametr param;

			ConfigGroup group = new ConfigGroup(0x880);
			group.AddValue(0x1C3);
			// Differs from CreateGroupActiv in three ways: the byte argument is 0 instead of 2,
			// the index is 1 instead of -1, and the parameter carries only the date editor.
			param = new ConfigParametr(0x880, (byte)0, 2, "DATPR", 1);
			param.OnRead += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.ReadValue);
			param.OnWrite += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.WriteValue);
			param.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CDataActivParameter.GetToReadParam);
			param.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CDataActivParameter.SetReadValue);
			param.AddEditor(EditorTime);
			group.AddParametr(param);
			return group;
		}
    }
}
