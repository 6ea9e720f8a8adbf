/*
 * Reads the information items the host asks for over one IEC session, in one of three ways: a
 * request per item, one F-request for all items, or an older GROUP(...) request. Each way writes
 * the caption ids into the host's structures, fills the text buffers in request order, and leaves
 * an empty string where no value was read.
 */
using System;
using System.Collections.Generic;
using static ce308.Prot;

namespace TPO.Information
{
    partial class Info
    {
        /// <summary>
        /// Пункты информации, запрошенные хостом (по ItemID структур INFO_DESC)
        /// </summary>
        unsafe List<InfoItem> GetRequested(INFO_DESC* pInfo, uint Count)
        {
            List<InfoItem> items = new List<InfoItem>();
            for (uint i = 0; i < Count; i++)
            {
                // ItemID is used directly as an index into ConfigItemList.
                items.Add(ConfigItemList[pInfo[i].ItemID]);
                // The caption id goes back into the host's own structure.
                pInfo[i].CaptionID = items[(int)i].GetCaptionID();
            }
            return items;
        }

        /// <summary>
        /// Каждый пункт читается своим запросом
        /// </summary>
        unsafe void GetInformationNormal(SESSION Session, INFO_DESC* pInfo, uint Count, void* pProcessCallBack)
        {
            List<InfoItem> items = GetRequested(pInfo, Count);
            dll.OpenSesWhithIdentif(Session, true);
            // Clearing drops values from earlier reads, so an item cannot pick up a stale value.
            dll.groupValues.Clear();
            for (int i = 0; i < items.Count; i++)
                items[i].GetInfo(Session, pInfo[i].pText);
            dll.CloseSes();
        }

        /// <summary>
        /// Пункты читаются групповыми запросами F, значения раздаются пунктам
        /// </summary>
        unsafe void GetInformationGroup(SESSION Session, INFO_DESC* pInfo, uint Count, void* pProcessCallBack)
        {
            List<InfoItem> items = GetRequested(pInfo, Count);
            dll.OpenSesWhithIdentif(Session, true);
            List<string> commands = new List<string>();
            foreach (InfoItem item in items)
            {
                string cmd;
                item.GetReadParam(&cmd);
                commands.Add(cmd);
            }
            // One F-request for all items; SetReadParam then looks each value up in
            // dll.groupValues by parameter name.
            dll.ReadFastWithERR(Session, commands);
            for (int i = 0; i < items.Count; i++)
            {
                if (!items[i].SetReadParam(pInfo[i].pText))
                    *pInfo[i].pText = '\0';
            }
            dll.CloseSes();
        }

        /// <summary>
        /// Старое групповое чтение: запрос GROUP(...) из групповых запросов пунктов
        /// </summary>
        unsafe void GetInformationGroupOld(SESSION Session, INFO_DESC* pInfo, uint Count, void* pProcessCallBack)
        {
            List<InfoItem> items = GetRequested(pInfo, Count);
            dll.OpenSesWhithIdentif(Session, true);
            dll.groupValues.Clear();
            string request = "";
            foreach (InfoItem item in items)
            {
                string cmd = item.GetGroupReadCommand();
                // Repeated or already contained commands are left out: two items with "ABC()" give
                // the request GROUP(ABC()).
                if (!string.IsNullOrEmpty(cmd) && !request.Contains(cmd))
                    request += cmd;
            }
            if (request.Length > 0)
                dll.GroupReadIecOld(Session, string.Format("GROUP({0})", request));
            for (int i = 0; i < items.Count; i++)
            {
                string cmd = items[i].GetGroupReadCommand();
                if (string.IsNullOrEmpty(cmd))
                {
                    // An item with no group command is read by its own request.
                    items[i].GetInfo(Session, pInfo[i].pText);
                    continue;
                }
                string value = dll.GroupValuesIECOld.GetValues(InfoItem.ParamName(cmd), 0);
                string readCmd;
                items[i].GetReadParam(&readCmd);
                // The group value is copied under the name of the item's read command, so
                // SetReadParam finds it as after an F-read.
                dll.groupValues[InfoItem.ParamName(readCmd)] = new string[] { value };
                if (!items[i].SetReadParam(pInfo[i].pText))
                    *pInfo[i].pText = '\0';
            }
            dll.CloseSes();
        }
    }
}
