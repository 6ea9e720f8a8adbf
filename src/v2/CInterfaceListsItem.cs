/*
 * Builds a configuration item with a read-access group of 12 list parameters and a write-access
 * group of 5. Every parameter is edited through a three-entry list editor with values 0, 1 and 2.
 * The constructor marks the item as OldGroup and adds the read group before the write group.
 * Reading, writing and the pre-write check of every parameter go to CCondiParametr handlers: the R
 * variants for the read group, all named "LISTR", and the W variants for the write group, with an
 * empty name.
 */
using TPO.Config;

namespace v2
{
    unsafe class CInterfaceListsItem : ConfigItem
	{
		public CInterfaceListsItem(int ID)
		{ 
			Init(ID, 3502, true);
            this.OldGroup = true;
			this.AddAccessReadGroup();
            this.AddAccessWriteGroup();
		}

        private void AddAccessWriteGroup()
        {
            ConfigGroup CI_GetInterface = new ConfigGroup(2671);
            this.AddGroup(CI_GetInterface);
            CI_GetInterface.AddValue(2674);
            // Captions 2741, 2740 and 2742 map to values 0, 1 and 2; each group gets its own
            // editor instance with the same items.
            ListEditor ciCondAccessW = new ListEditor();
            ciCondAccessW.AddItem(2741, 0);
            ciCondAccessW.AddItem(2740, 1);
            ciCondAccessW.AddItem(2742, 2);
            int ciCondAccessEditId = this.AddEditor(ciCondAccessW);
            for (int j = 0; j < 5; j++)
            {
                // Parameters 2675 to 2679, with an empty name, read and written by the W handlers.
                ConfigParametr CI_GetInterface_   = new ConfigParametr(2675  + j, (byte) 2, 2, "");
                CI_GetInterface_.OnRead         += new ConfigParametr.ExecuteValueHandler(CCondiParametr.ReadListWValue);
                CI_GetInterface_.OnWrite        += new ConfigParametr.ExecuteValueHandler(CCondiParametr.WriteListWValue);
                CI_GetInterface_.OnBeforeExecute+= new ConfigParametr.ExecuteValueHandler(CCondiParametr.BeforeWriteList);
                CI_GetInterface_.AddEditor(ciCondAccessEditId);
                CI_GetInterface.AddParametr(CI_GetInterface_);
            }
        }
        
        private void AddAccessReadGroup()
        {
            ConfigGroup CI_GetInterface = new ConfigGroup(2670);
            this.AddGroup(CI_GetInterface);
            CI_GetInterface.AddValue(2673);
            ListEditor ciCondAccessR = new ListEditor();
            ciCondAccessR.AddItem(2741, 0);
            ciCondAccessR.AddItem(2740, 1);
            ciCondAccessR.AddItem(2742, 2);
            int ciCondAccessEditId = this.AddEditor(ciCondAccessR);
            for (int j = 0; j < 12; j++)
            {
                // Parameters 2650 to 2661, all named "LISTR", read and written by the R handlers.
                ConfigParametr CI_GetInterface_     = new ConfigParametr(2650 + j, (byte) 2, 1, "LISTR");
                CI_GetInterface_.OnRead         += new ConfigParametr.ExecuteValueHandler(CCondiParametr.ReadListRValue);
                CI_GetInterface_.OnWrite        += new ConfigParametr.ExecuteValueHandler(CCondiParametr.WriteListRValue);
                CI_GetInterface_.OnBeforeExecute+= new ConfigParametr.ExecuteValueHandler(CCondiParametr.BeforeWriteList);
                CI_GetInterface_.AddEditor(ciCondAccessEditId);
                CI_GetInterface.AddParametr(CI_GetInterface_);
            }
        }
	};
};
