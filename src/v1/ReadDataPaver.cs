/*
 * Builds the operating-time item with capture id 7930, tariff 6002 and one channel with parameter
 * number 57. It also attaches handlers for data, info, channel description, last index and
 * 40-format reads. The two builders differ only in the info handler, which asks the meter for the
 * current tariff with TAVER(1) or with TAVER().
 */
using System;
using static ce308.Prot;
using TPO.Data;
using TPO;

namespace v1
{
    partial class ReadDataPaver
    {
        public ReadDataPaver()
        {
        }

        //Время работы
        public unsafe DataItem CreateItem(int id)
        {
            DataItem item = new DataItem(id, 7930, true);
            item.InitDataItem(false, false, 7, 1, 30);

            item.AddTarif(6002);
            item.AddMC(new DataMC(7930, 3, 57, 10, false));

            item.OnGetData += new GetDataItemEventHandler(GetPOVEPData);
            item.OnGetDataInfo += new GetDataInfoEventHandler(GePAVERDataInfo);

            // MCList[0] is the channel just added, and its description handler reports the same
            // type 3, number 57 and length 10.
            item.MCList[0].OnGetMCInfo += new GetMCInfoEventHandler(GetPAVERMCInfo);

            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            item.OnGetData40 += new GetDataItem40EventHandler(GetPAVERData40);

            return item;
        }


        public unsafe DataItem CreateSpodesItem(int id)
        {
            DataItem item = new DataItem(id, 7930, true);
            item.InitDataItem(false, false, 7, 1, 30);

            item.AddTarif(6002);
            item.AddMC(new DataMC(7930, 3, 57, 10, false));

            item.OnGetData += new GetDataItemEventHandler(GetPOVEPData);
            item.OnGetDataInfo += new GetDataInfoEventHandler(GePAVERSpodesDataInfo);

            item.MCList[0].OnGetMCInfo += new GetMCInfoEventHandler(GetPAVERMCInfo);

            item.OnGetDataLastIndex += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            item.OnGetData40 += new GetDataItem40EventHandler(GetPAVERData40);

            return item;
        }

        /// <summary>
        /// One record per read.
        /// </summary>
        private uint GetDataLastIndexOne()
        {
            return 1;
        }



        /// <summary>
        /// Opens an identified session if none is open, reads the current tariff as hex, then
        /// closes the session. The close runs whenever the flag is true, so a session already open
        /// on entry is also closed and the flag is left false.
        /// </summary>
        private unsafe void GePAVERDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
        {
            if (*IsOpenSes == false)
            {
                ce308.Prot.dll.OpenSesWhithIdentif(Session, true);
                *IsOpenSes = true;
            }
            ce308.Prot.dll.Read("TAVER(1)");
            int curtarif = Int32.Parse(dll.valuesArr[0], System.Globalization.NumberStyles.HexNumber);
            if (*IsOpenSes)
            {
                ce308.Prot.dll.CloseSes();
                *IsOpenSes = false;
            }
            // Only the first DATA_INFO entry is filled: mask 1, the tariff narrowed to short, and
            // partition 7.
            pDataInfo[0].InfoMask = 1;
            pDataInfo[0].Tarif = (short)curtarif;
            pDataInfo[0].Partition = 7;
        }


        private unsafe void GetPAVERMCInfo(object sender, SESSION Session, bool* IsOpenSes, MC_INFO* pDesc)
        {
            pDesc->ParamType = 3;
            pDesc->PNumber = 57;
            pDesc->ParamLen = 10;
        }

        /// <summary>
        /// Same sequence as GePAVERDataInfo, using the TAVER() request with no argument.
        /// </summary>
        private unsafe void GePAVERSpodesDataInfo(SESSION Session, DATA_INFO* pDataInfo, bool* IsOpenSes)
        {
            if (*IsOpenSes == false)
            {
                ce308.Prot.dll.OpenSesWhithIdentif(Session, true);
                *IsOpenSes = true;
            }
            ce308.Prot.dll.Read("TAVER()");
            int curtarif = Int32.Parse(dll.valuesArr[0], System.Globalization.NumberStyles.HexNumber);
            if (*IsOpenSes)
            {
                ce308.Prot.dll.CloseSes();
                *IsOpenSes = false;
            }
            pDataInfo[0].InfoMask = 1;
            pDataInfo[0].Tarif = (short)curtarif;
            pDataInfo[0].Partition = 7;
        }
    }    
}
