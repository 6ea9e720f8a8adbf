/*
 * Builds the data item for a set of readings and routes each read either to a group read or to
 * per-parameter reads. CreateItem registers seven channels and three handlers. GetData40 adapts
 * the CData40 path to GetData and stamps every entry with the device time. GetData picks the
 * reading mode from dll.IsGroupRead on each call. AddGroupParam queues a parameter for a group
 * read only when some requested entry matches its channel ID.
 */
using System;
using System.Collections.Generic;
using TPO.Data;
using GroupIecOld;
using static ce308.Prot;
using v1;

namespace v2 {
    internal partial class ReadData208IecQual {
        public ReadData208IecQual() { }
        public unsafe TPO.Data.DataItem CreateItem(int id, int captID)
        {
            TPO.Data.DataItem dataItem = new TPO.Data.DataItem(id, captID, true);
            dataItem.InitDataItem(isCurrent: false, isFact: false, valueType: 0, periodType: 6, 1);
            dataItem.AddTarif(6002);

            // Channels 9373..9379 are added in order; three of them pass 10 as a fourth argument
            // and four leave it out.
            dataItem.AddMC(new TPO.Data.DataMC(9373, 3, 26));
            dataItem.AddMC(new TPO.Data.DataMC(9374, 3, 33));
            dataItem.AddMC(new TPO.Data.DataMC(9375, 3, 57, 10));
            dataItem.AddMC(new TPO.Data.DataMC(9376, 3, 22));
            dataItem.AddMC(new TPO.Data.DataMC(9377, 3, 40));
            dataItem.AddMC(new TPO.Data.DataMC(9378, 3, 14, 10));
            dataItem.AddMC(new TPO.Data.DataMC(9379, 3, 6, 10));

            dataItem.OnGetData   += new GetDataItemEventHandler(GetData);
            dataItem.OnGetDataLastIndex  += new GetDataLastIndexEventHandler(GetDataLastIndexOne);
            dataItem.OnGetData40 += new GetDataItem40EventHandler(GetData40);
            return dataItem;
        }

        private uint GetDataLastIndexOne()
        {
            return 1;
        }

        private unsafe void GetData40(SESSION Session, List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            int num1, num2;
            List<CData> datas1 = new List<CData>();
            num2 = 0;
            if (0 < datas.Count)
            {
                do
                {
                    // An empty input skips the loop because of the Count guard, and GetData then
                    // receives an empty list.
                    datas1.Add(new CData((DATA*)datas[num2].pdata));
                    num2 = num2 + 1;
                }
                while (num2 < datas.Count);
            }
            GetData(Session, datas1, pProcessCallBack, IsOpenSes);
            // The device time is read after the values, and this one time is written to every
            // entry.
            DateTime dateTimeAs303 = ReadDataTools.GetDateTimeAs303(Session);
            num1 = 0;
            if (0 < datas.Count)
            {
                do
                {
                    datas[num1].DT = dateTimeAs303;
                    num1 = num1 + 1;
                }
                while (num1 < datas.Count);
            }
        }
        private unsafe void GetData(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            // The mode is checked on every call, so changing dll.IsGroupRead changes how existing
            // items read.
            if (dll.IsGroupRead) GetDataGroup(Session, datas, pProcessCallBack, IsOpenSes);
            else GetDataNormal(Session, datas, pProcessCallBack, IsOpenSes);
        }
        private unsafe void AddGroupParam(string paramName, int mcid, int maxlength, int lpack, ref OldGroupReading read, List<CData> datas)
        {
            // minMC and maxMC are static fields of ReadDataTools that the FindMCIDbyInterval
            // predicate reads. They must therefore be set right before FindAll, and here both are
            // set to mcid.
            ReadDataTools.minMC = mcid;
            ReadDataTools.maxMC = mcid;
            // When no entry matches, nothing is queued and read stays as it was. Otherwise the
            // length passed is maxlength + 6.
            if (datas.FindAll(ReadDataTools.FindMCIDbyInterval).Count != 0)
                read.AddToList(paramName, maxlength + 6);
        }
    }
}
