/*
 * Declares the delegate signatures for fetching data by session: a last-index query, a data-info
 * query, item and MC reads into CData or CData40 lists, and an MC info query. All but the
 * last-index delegate return state through a bool* IsOpenSes.
 */
using System.Collections.Generic;

namespace TPO.Data
{
    public delegate uint GetDataLastIndexEventHandler();

    public unsafe delegate void GetDataInfoEventHandler(SESSION Session,
            DATA_INFO* pDataInfo, bool* IsOpenSes);

    public unsafe delegate void GetDataItemEventHandler(SESSION Session,
        List<CData> datas, void* pProcessCallBack, bool* IsOpenSes);

    public unsafe delegate void GetDataByMCEventHandler(SESSION Session,
            List<CData> datas, void* pProcessCallBack, bool* IsOpenSes);

    public unsafe delegate void GetData40ByMCEventHandler(SESSION Session,
        List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes);

    public unsafe delegate void GetDataItem40EventHandler(SESSION Session,
            List<CData40> datas, void* pProcessCallBack, bool* IsOpenSes);
    
    public unsafe delegate void GetMCInfoEventHandler(object sender, SESSION Session,
            bool* IsOpenSes, MC_INFO* pDesc);


}
