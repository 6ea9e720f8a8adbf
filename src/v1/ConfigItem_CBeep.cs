using System;
using System.Collections.Generic;
using TPO.Config;

namespace v1
{
    /// <summary>
    /// Read-command handler shared by BEEPP and BEEPD. The stored value at index 0 for the given
    /// config, group and parameter decides the result: 1 leaves the list empty, and any other value
    /// gives the single command TIMBP().
    /// </summary>
    class CBeepParametr
    {
        /// <summary>
        /// список команд чтения данных для для выделенных параметров с учетом конфигурации
        /// <br>для программирования на "-" или нет передпишется команды BEEPP выключить сигнализацию бипером и CDWIN отобразить сообщение на ЖКИ "-BEEP-"</br>
        /// </summary>
        /// <param name="sender">объект</param>
        /// <param name="Session">Сессия</param>
        /// <param name="ConfigID">Уникальный идентификатор группы параметров</param>
        /// <param name="GroupID">индентификатор группы параметров конфигурации</param>
        /// <param name="ParameterID">ИД параметра</param>
        /// <param name="cValueList">указатель на список предудущих параметров в наборе устройств </param>
        /// <param name="pProcessCallBack">Указатель на опрератор вывода сообщений</param>
        /// <returns></returns>
        public static unsafe List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID,
                        int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<String> lsToRead = new List<String>();
            ConfigValue* cv = (ConfigValue*)TPO.Config.ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (cv->Value == 1)
                return lsToRead;
            lsToRead.Add("TIMBP()");
            return lsToRead;
        }
    }
    /// <summary>
    /// Same rule as CBeepParametr, but used by BEEPC: a stored value of 1 gives an empty list,
    /// otherwise the only command is CDWIN().
    /// </summary>
    class CBeepClrParametr
    {
        /// <summary>
        /// список команд чтения данных для для выделенных параметров с учетом конфигурации
        /// <br>для программирования на "-" или нет передпишется команды BEEPP выключить сигнализацию бипером и CDWIN отобразить сообщение на ЖКИ "-BEEP-"</br>
        /// </summary>
        /// <param name="sender">объект</param>
        /// <param name="Session">Сессия</param>
        /// <param name="ConfigID">Уникальный идентификатор группы параметров</param>
        /// <param name="GroupID">индентификатор группы параметров конфигурации</param>
        /// <param name="ParameterID">ИД параметра</param>
        /// <param name="cValueList">указатель на список предудущих параметров в наборе устройств </param>
        /// <param name="pProcessCallBack">Указатель на опрератор вывода сообщений</param>
        /// <returns></returns>
        public static unsafe List<String> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID,
                        int GroupID, int ParameterID, Dictionary<String, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<String> lsToRead = new List<String>();
            ConfigValue* cv = (ConfigValue*)TPO.Config.ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (cv->Value == 1)
                return lsToRead;
            lsToRead.Add("CDWIN()");
            return lsToRead;
        }
    }
    unsafe class CBeepItem : ConfigItem
    {
        public CBeepItem(int idItem)
        {
            // If Init or InitGeneral throws, the partly initialized item is disposed before the
            // caller sees the original exception.
            try
            {
                Init(idItem, (int)CONF_ID.CF_BEEP, true);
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

            ListEditor editTime = new ListEditor();
            // Five choices, where caption BPT0+i is shown for stored value i (0..4), so the
            // captions BPT0 to BPT0+4 must be consecutive.
            for (int i = 0; i < 5; i++)
                editTime.AddItem((int)TARIF_CAPTION.BPT0 + i, i);
            int EditorBYTE = AddEditor(editTime);

            // Byte editor with bounds 0 and 63, attached to BEEPD.
            ByteEditor be = new ByteEditor(0, 63);
            int EditorDay = AddEditor(be);

            ListEditor CheckVkl = new ListEditor();
            // Two choices: BPOFF for 0 and the caption right after it for 1.
            for (int i = 0; i < 2; i++)
                CheckVkl.AddItem((int)TARIF_CAPTION.BPOFF + i, i);
            int EditorCheckVKL = AddEditor(CheckVkl);

            ConfigGroup conf_BEEPP = new ConfigGroup((int)CAPTION.BEEPP);
            conf_BEEPP.AddValue((int)FormData.TMDENR);
            ConfigParametr cpBEEPP = new ConfigParametr((int)COMAND.BEEPP, TPO.ParamTypes.TBYTE, 0);

            cpBEEPP.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            cpBEEPP.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            // BEEPP and BEEPD both use CBeepParametr, so each asks for the same TIMBP() command
            // unless its own stored value is 1.
            cpBEEPP.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CBeepParametr.GetToReadParam);
            cpBEEPP.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            cpBEEPP.AddEditor(EditorBYTE);


            ConfigParametr cpBEEPD = new ConfigParametr((int)COMAND.BEEPD, TPO.ParamTypes.TBYTE, 0);
            cpBEEPD.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            cpBEEPD.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            cpBEEPD.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CBeepParametr.GetToReadParam);
            cpBEEPD.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            cpBEEPD.AddEditor(EditorDay);

            conf_BEEPP.AddParametr(cpBEEPP);
            conf_BEEPP.AddParametr(cpBEEPD);
            AddGroup(conf_BEEPP);

            ConfigGroup conf_BEEPC = new ConfigGroup((int)CAPTION.BEEPC);
            conf_BEEPC.AddValue((int)FormData.TMDENR);

            ConfigParametr cpBEEPC = new ConfigParametr((int)COMAND.BEEPC, TPO.ParamTypes.TBYTE, 0);

            cpBEEPC.OnRead += new ConfigParametr.ExecuteValueHandler(CHexParametr.ReadValue);
            cpBEEPC.OnWrite += new ConfigParametr.ExecuteValueHandler(CHexParametr.WriteValue);
            // BEEPC uses CBeepClrParametr instead, so it asks for CDWIN() rather than TIMBP().
            cpBEEPC.OnGetToRead += new ConfigParametr.GetToReadValueHandler(CBeepClrParametr.GetToReadParam);
            cpBEEPC.OnSetReadData += new ConfigParametr.ExecuteValueHandler(CHexParametr.SetReadValue);
            cpBEEPC.AddEditor(EditorCheckVKL);
            conf_BEEPC.AddParametr(cpBEEPC);
            AddGroup(conf_BEEPC);

        }



    }
}
