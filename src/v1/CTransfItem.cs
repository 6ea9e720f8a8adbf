/*
 * Builds the transformation item with one group of two real-valued parameters, FSC01 and FSC02,
 * which share a 1..10000 number editor. Both are handled by СFSCParametr, including its range
 * check registered as OnBeforeExecute. Group 0 gives writable parameters with bare commands; other
 * groups give read-only parameters with index 1.
 */
using System.Windows.Forms;
using TPO.Config;

namespace v1
{
    class CTransfItem : ConfigItem
    {
        /// <summary>
        /// Must be assigned before InitDop, because CreateTransfItem reads it.
        /// </summary>
        int group;
        public CTransfItem(int idItem, int group)
            : base()
        {
            // If construction fails part way, the finally block disposes the item and the
            // exception propagates.
            bool ok = false;
            try
            {
                Init(idItem, (int)TPOCaptionEnum.TPOCaption_TransfItem, true);
                this.group = group;
                InitDop();
                ok = true;
            }
            finally
            {
                if (!ok)
                {
                    Dispose(true);
                }
            }
        }

        unsafe private ConfigGroup CreateTransfItem(int eFC_ID)
        {
            ConfigParametr parCheck2;
            ConfigParametr parCheck1;

            ConfigGroup gr = new ConfigGroup((int)TPOCaptionEnum.TPOCaption_TransfItem);
            gr.AddValue((int)TPOCaptionEnum.TPOCaptionControl);
            gr.isOneBefore = true;

            // -1 makes СFSCParametr send FSC01(), and 1 makes it send FSC01(1).
            int iNum1 = group == 0 ? -1 : 1;
            int flag1 = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : (int)(TPOParametrFlags.Read);

            parCheck1 = new ConfigParametr((int)TPOEnumParam.TPOParam_FSC01, (byte)flag1, -1, "FSC01", iNum1);
            parCheck1.OnRead += new ConfigParametr.ExecuteValueHandler(СFSCParametr.ReadValue);
            parCheck1.OnWrite += new ConfigParametr.ExecuteValueHandler(СFSCParametr.WriteValue);
            parCheck1.OnGetToRead += new ConfigParametr.GetToReadValueHandler(СFSCParametr.GetToReadParam);
            parCheck1.OnSetReadData += new ConfigParametr.ExecuteValueHandler(СFSCParametr.SetReadValue);
            parCheck1.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(СFSCParametr.BeforWriteValue);
            parCheck1.AddEditor(eFC_ID);
            gr.AddParametr(parCheck1);

            int iNum2 = group == 0 ? -1 : 1;
            int flag2 = group == 0 ? (int)(TPOParametrFlags.WriteAndOnReady) : (int)(TPOParametrFlags.Read);

            parCheck2 = new ConfigParametr((int)TPOEnumParam.TPOParam_FSC02, (byte)flag2, -1, "FSC02", iNum2);
            parCheck2.OnRead += new ConfigParametr.ExecuteValueHandler(СFSCParametr.ReadValue);
            parCheck2.OnWrite += new ConfigParametr.ExecuteValueHandler(СFSCParametr.WriteValue);
            parCheck2.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(СFSCParametr.BeforWriteValue);
            parCheck2.OnGetToRead += new ConfigParametr.GetToReadValueHandler(СFSCParametr.GetToReadParam);
            parCheck2.OnSetReadData += new ConfigParametr.ExecuteValueHandler(СFSCParametr.SetReadValue);
            parCheck2.AddEditor(eFC_ID);
            gr.AddParametr(parCheck2);

            return gr;
        }
        private void InitDop()
        {
            int id;
            // The editor range of 1 to 10000, with three decimals, matches the bounds that
            // СFSCParametr.BeforWriteValue checks.
            NumberEditor e = new NumberEditor(1, 10000, "F3");
            id = AddEditor(e);
            AddGroup(CreateTransfItem(id));
        }

    }
}
