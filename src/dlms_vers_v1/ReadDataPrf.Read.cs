using System;
using System.Collections.Generic;
using TPO;
using TPO.Data;
using dlms_vers;
using static dlms_vers.Prot;

namespace dlms_vers_v1
{
    // Профиль мощности DLMS v1 1.0.99.1.0.255 (ReadDataDLMS): период - атрибут 4, столбцы (атрибут 3) - часы, статус
    // записи 0.0.96.10.1.255 (GetDLMSState) и до шести каналов; канал MC k - k-й столбец значений. Буфер читается по
    // номерам записей (SetSelectParam): записи идут через taver минут, последняя (атрибут 7 - их число) кончается на
    // границе интервала до часов счётчика, так что запись времени t - не раньше записи N - (последняя - t) / taver.
    partial class ReadDataPrf
    {
        // taver, мин; столбцы профиля: OBIS и тип величины (profObis, profConfigfVal)
        unsafe void ReadTaverDLMS(SESSION Session, bool* IsOpenSes, bool needClose)
        {
            bool read = ReadDataDLMS.ReadProfileInfo(Session, IsOpenSes);
            List<ReadDataDLMS.Column> columns = ReadDataDLMS.ProfileColumns;
            taver = ReadDataDLMS.ProfilePeriod;
            for (int i = 0; i < profObis.Length; i++)
            {
                profObis[i] = i < columns.Count ? columns[i].Obis : "";
                profConfigfVal[i] = i < columns.Count ? (byte)ReadDataDLMS.PQType(columns[i]) : (byte)0;
            }
            if (read && needClose && *IsOpenSes)
            {
                dll.dlms_CloseSession(Session);
                *IsOpenSes = false;
                Module1.DlmsSessionOpen = false;
            }
        }

        unsafe void GetProfMCInfo(object sender, SESSION Session, bool* IsOpenSes, MC_INFO* pDesc)
        {
            ReadTaverDLMS(Session, IsOpenSes, false);
            List<int> values = ReadDataDLMS.ValueColumns(ReadDataDLMS.ProfileColumns);
            pDesc->PQGroup = 3;
            pDesc->PQType = pDesc->MC < values.Count ? profConfigfVal[values[pDesc->MC]] : 0;
            pDesc->PQMSU = pDesc->MC < values.Count ? ReadDataDLMS.PQMSU(ReadDataDLMS.ProfileColumns[values[pDesc->MC]]) : 0;
        }

        unsafe void GetProfDataDLMS(SESSION Session, List<CData> datas, void* pProcessCallBack, bool* IsOpenSes)
        {
            List<CData> empty = datas.FindAll(ReadDataDLMS.IsEmpty);
            if (empty.Count == 0)
                return;
            ReadTaverDLMS(Session, IsOpenSes, false);
            if (taver <= 0)
                return;
            ReadDataDLMS.OpenSes(Session, IsOpenSes);
            DateTime DTcurr = ReadDataTools.GetCurrentDTTime(Session);
            DateTime last = Tools.GetDay(DTcurr).AddMinutes((int)(DTcurr - Tools.GetDay(DTcurr)).TotalMinutes / taver * taver);

            DateTime first = DateTime.MaxValue;
            for (int i = 0; i < empty.Count; i++)
            {
                if (empty[i].DT < first)
                    first = empty[i].DT;
            }
            if (first > last)
                return;

            int entries = ReadDataDLMS.EntriesInUse(Session, ReadDataDLMS.Profile);
            int from = entries - (int)((last - first).TotalMinutes / taver);
            SelAccessParams sel = new SelAccessParams();
            SetSelectParam(&sel, from < 1 ? 1 : from, 0, 0);
            List<VARVALUE_CS> rows = ReadDataDLMS.ReadRows(Session, ReadDataDLMS.Profile, &sel);
            ReadDataDLMS.SetProfileRows(Session, ReadDataDLMS.ProfileColumns, rows, empty, 0, GetDLMSState);
        }
    }
}
