/*
 * Builds the HCL configuration item from two groups of checkbox parameters that share one check
 * editor. The write group creates 34 parameters for slots 0..33, with their caption ids derived
 * from HCL1A and the slot kept in paramIndex1. The read group uses command ids from iHCL and skips
 * slot 20, so it holds 33 parameters. Both groups use the CHLCParametr handlers for read, write,
 * read-list and set-read.
 */
using TPO.Config;

namespace v1
{
    unsafe class CHCLItem : ConfigItem
    {
        public CHCLItem(int idItem)
        {
            try
            {
                Init(idItem, (int)CONF_ID.CF_HCL, true);
                InitGeneral();
            }
            catch
            {
                Dispose(true);
                throw;
            }
        }
        /// <summary>
        /// Инициализация
        /// </summary>
        void InitGeneral()
        {
            
            ConfigParametr cpHCL, c;
            int index;
            ConfigGroup cpHCLgroup;
            int checkEditorID;

            // This one check editor is attached to all 67 parameters of both groups.
            CheckEditor checkEdit = new CheckEditor();
            checkEditorID = AddEditor(checkEdit);
            ConfigGroup cpHCLWrite = new ConfigGroup((int)CAPTION.HCLW);
            cpHCLWrite.AddValue((int)TARIF_CAPTION.HCL);
            // Caption ids advance with the index from HCL1A, except that index 7 takes HCL1B. For
            // example, index 6 gets HCL1A+6, index 7 gets HCL1B and index 8 gets HCL1A+8.
            for (index = 0; index < 34; index++)
            {
                int captionID = index + (int)CAPTION.HCL1A;
                if (index == 7)
                    captionID = (int)CAPTION.HCL1B;
                cpHCL = new ConfigParametr(captionID, TPO.ParamTypes.TBYTE, 1, "HCL", 2);
                // Every parameter here shares the name HCL, so the slot number in paramIndex1 is
                // what sets each one apart besides its id.
                cpHCL.paramIndex1 = index;
                cpHCL.OnRead += new ConfigParametr.ExecuteValueHandler(CHLCParametr.ReadValue);
                cpHCL.OnWrite += new ConfigParametr.ExecuteValueHandler(CHLCParametr.WriteValue);
                cpHCL.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHLCParametr.GetToReadParam);
                cpHCL.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHLCParametr.SetReadValue);
                cpHCL.AddEditor(checkEditorID);
                cpHCLWrite.AddParametr(cpHCL);

            }
            AddGroup(cpHCLWrite);

            cpHCLgroup = new ConfigGroup((int)CAPTION.HCLR);
            cpHCLgroup.AddValue((int)TARIF_CAPTION.HCL);
            for (index = 0; index < 34; index++)
            {
                // Slot 20 is left out, so the read group has 33 parameters and its ids jump from
                // iHCL+19 to iHCL+21.
                if (index == 20) continue;
                // Unlike the write group, ids come from the iHCL command range, paramIndex1 is not
                // set, and the third and fifth constructor arguments are 0 and 1 instead of 1 and
                // 2.
                c = new ConfigParametr(index + (int)COMAND.iHCL, TPO.ParamTypes.TBYTE, 0, "HCL", 1);
                c.OnRead += new ConfigParametr.ExecuteValueHandler(CHLCParametr.ReadValue);
                c.OnWrite += new ConfigParametr.ExecuteValueHandler(CHLCParametr.WriteValue);
                c.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CHLCParametr.GetToReadParam);
                c.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHLCParametr.SetReadValue);
                c.AddEditor(checkEditorID);

                cpHCLgroup.AddParametr(c);
            }

            AddGroup(cpHCLgroup);
        }
    }
}
