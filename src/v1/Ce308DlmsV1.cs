/*
 * Describes one meter type for the TPO framework. Ce308DlmsV1 fills the meter's info, state,
 * configuration, command, data, time and journal sections with item objects, each keyed by a
 * numeric id and hung either under a tree node made by AddTreeItem or at parent -1. Every index
 * returned by AddTreeItem is kept in a local and used as the parent argument of later AddItem or
 * AddTreeItem calls, so a node has to be created before its children. CHexParametr holds static
 * handlers for hex-valued parameters: GetToReadParam lists the command to request, ReadValue and
 * SetReadValue fetch the value through a shared Read, and WriteValue sends it back. Read adds
 * paramIndex3 to the value and WriteValue subtracts it, so the two stay inverse.
 */
using System;
using System.Collections.Generic;
using TPO;
using TPO.Information;
using TPO.Config;
using v0;

namespace v1
{
    /// <summary>
    /// Static handlers with one common signature. Each reaches its value through
    /// ConfigSection.GetValueFomDict using ConfigID, GroupID, ParameterID and index 0. From sender
    /// they read paramName as the command name, paramIndex0 as an optional index in the parentheses
    /// (zero or negative means none) and paramIndex3 as an offset that applies only when positive.
    /// </summary>
    class CHexParametr
    {
        /// <summary>
        /// Returns the command strings to request for this parameter. The list stays empty when the
        /// byte at offset 24 of the value block is 1. Otherwise it holds exactly one entry:
        /// paramIndex0 of 0 or -2 gives "NAME()", and paramIndex0 of 3 gives "NAME(3)". Keep this
        /// text in step with the string Read builds.
        /// </summary>
        public static unsafe List<string> GetToReadParam(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            List<string> rr = new List<string>();
            IntPtr cValueBlock = (IntPtr)ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            // The block is read as raw memory at a fixed offset rather than through VALUE, so it
            // depends on the block's byte layout.
            if (System.Runtime.InteropServices.Marshal.ReadByte(cValueBlock, 24) == 1)
                return rr;
            int i = sender.paramIndex0;
            if (i <= 0)
                rr.Add(string.Format("{0}()", sender.paramName));
            else
                rr.Add(string.Format("{0}({1})", sender.paramName, i));
            return rr;
        }

        // Значение hex "NAME()" / "NAME(i)"; paramIndex3 > 0 - смещение значения хоста относительно значения счетчика
        public static unsafe void ReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Same as SetReadValue except that Read receives isGroup false. Session and the
            // callback are not forwarded.
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, false);
        }

        public static unsafe void SetReadValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            // Passes isGroup true, which Read hands unchanged to IecParamTools.ReadScalar.
            Read(sender, ConfigID, GroupID, ParameterID, cValueList, true);
        }

        /// <summary>
        /// Writes the stored value back as hex. It returns without writing when the value is not
        /// marked used, and it marks an error when no name is configured. Otherwise it removes the
        /// offset and records whether the write failed. Example: a stored 110 with paramIndex3 of
        /// 10 sends Hex(100), and a later Read of 100 restores 110.
        /// </summary>
        public static unsafe void WriteValue(ConfigParametr sender, SESSION Session, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, void* pProcessCallBack)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (!IecParamTools.IsUsed(v))
                return;
            if (sender.paramName == "")
            {
                IecParamTools.SetError(v, true);
                return;
            }
            // The offset is applied only when positive, matching Read. With a zero or negative
            // paramIndex3 the value is sent unchanged.
            long value = v->Value - (sender.paramIndex3 > 0 ? sender.paramIndex3 : 0);
            // The address is empty when paramIndex0 is zero or negative, the same cutoff Read uses
            // to choose the NAME() form.
            string address = sender.paramIndex0 <= 0 ? "" : sender.paramIndex0.ToString();
            // SetError receives the negation of Write's result, so it gets false after a
            // successful write and true after a failed one.
            IecParamTools.SetError(v, !IecParamTools.Write(IecParamTools.WriteCmd(sender.paramName, address, IecParamTools.Hex(value))));
        }

        /// <summary>
        /// Shared body of ReadValue and SetReadValue. It has the same guards as WriteValue: it
        /// skips unused values and marks an error for an empty name.
        /// </summary>
        static unsafe void Read(ConfigParametr sender, int ConfigID, int GroupID, int ParameterID, Dictionary<string, IntPtr> cValueList, bool isGroup)
        {
            VALUE* v = ConfigSection.GetValueFomDict(cValueList, ConfigID, GroupID, ParameterID, 0);
            if (!IecParamTools.IsUsed(v))
                return;
            if (sender.paramName == "")
            {
                IecParamTools.SetError(v, true);
                return;
            }
            // This builds the same text as GetToReadParam, so the command listed for reading and
            // the one actually read agree.
            string cmd = sender.paramIndex0 <= 0 ? sender.paramName + "()" : string.Format("{0}({1})", sender.paramName, sender.paramIndex0);
            // ReadScalar receives the dictionary and ids rather than the pointer v, and v is
            // inspected afterwards for the outcome.
            IecParamTools.ReadScalar(cValueList, ConfigID, GroupID, ParameterID, cmd, IecParamTools.Fmt.Hex, 0, isGroup);
            // The offset is added only after an error-free read, so a failed read is not shifted.
            // Example: a meter value of 100 with paramIndex3 of 10 is stored as 110.
            if (v->Error == 0 && sender.paramIndex3 > 0)
                v->Value += sender.paramIndex3;
        }
    }
    /// <summary>
    /// Builds the item tree of this meter type. Every Create*Section method adds to the TPO_Meter
    /// returned by Meter, so all of them act on the instance most recently assigned through the
    /// setter.
    /// </summary>
    class Ce308DlmsV1 : IMeter
    {
        TPO_Meter _meter = new TPO_Meter();
       /// <summary>
       /// The property is virtual and settable, so the sections can be built into a meter object
       /// supplied from outside instead of the one created with the class.
       /// </summary>
       public virtual TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        /// <summary>
        /// The first two items both request SNUMB() and differ only in the InfoSnumb handler that
        /// turns the reply into a value. Items 2500, 4000 and 4001 use the three-argument
        /// constructor with an empty string and the plain OnSetReadValueSimple handler. SUBSC() has
        /// its own handler.
        /// </summary>
        public virtual void CreateInfoSection()
        {
            InfoItem li0;
            li0 = new InfoItem(2501, "SNUMB()");
            li0.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoSnumb.GetSnumbPart);
            this.Meter.Info.AddInfoItem(li0);

            InfoItem li1;
            li1 = new InfoItem(2502, "SNUMB()");
            li1.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoSnumb.GetTechPart);
            this.Meter.Info.AddInfoItem(li1);

            InfoItem li2;
            li2 = new InfoItem(7949, "MODEL()");
            li2.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoMODEL.SetReadValue);
            this.Meter.Info.AddInfoItem(li2);

            InfoItem li3;
            li3 = new InfoItem(2500, "FWDAT()", "");
            li3.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoItem.OnSetReadValueSimple);
            this.Meter.Info.AddInfoItem(li3);

            InfoItem li4;
                li4 = new InfoItem(4000, "ID_FW()", "");
                li4.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoItem.OnSetReadValueSimple);
                this.Meter.Info.AddInfoItem(li4);

            InfoItem li5;
                li5 = new InfoItem(4001, "SCSD_()", "");
                li5.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(InfoItem.OnSetReadValueSimple);
                this.Meter.Info.AddInfoItem(li5);

            InfoItem li6;
            li6 = new InfoItem(5374, "SUBSC()");
            li6.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(Info_SUBSC.SetReadValue);
            this.Meter.Info.AddInfoItem(li6);
        }


        /// <summary>
        /// Four top-level items come first, then one node holding three items, then four more
        /// top-level items.
        /// </summary>
        public virtual void CreateStateSection()
        {
            #region Первый уровень
            Meter.AddItem(StateItemDlmsV1State.GetItem(900), -1);
            Meter.AddItem(StateItemDlmsV1Rele.GetItem(903), -1);
            Meter.AddItem(StateItemDlmsV1Tarif.GetItem(901), -1);
            Meter.AddItem(StateItemDlmsV1Pur.GetItem(908), -1);
            #endregion

            #region Xranit
            // This node is created with id 900, the same id given to the StateItemDlmsV1State item
            // above.
            int jXranit = Meter.AddTreeItem(900, true, -1, SectionType.STATE);
            Meter.AddItem(StateItemDlmsV1Event.GetItem(905), jXranit);
            Meter.AddItem(StateItemDlmsV1Cnt.GetItem(906), jXranit);
            Meter.AddItem(StateItemDlmsV1Ene.GetItem(907), jXranit);
            #endregion

            Meter.AddItem(StateItemDlmsV1Elpl.GetItem(904), -1);
            Meter.AddItem(StateItemDlmsV1Pke.GetItem(909), -1);
            Meter.AddItem(StateItemDlmsV1Symon.GetItem(910), -1);
            Meter.AddItem(StateItemDlmsV1Date.GetItem(911), -1);
        }

        public virtual void CreateConfigSection()
        {
            #region Первый уровень
            // Date/time and accounting items sit at the top level, ahead of every configuration
            // node.
            Meter.AddItem(new CDTItem(100, 3620), -1);
            Meter.AddItem(new CUchetItem(157), -1);
            #endregion

            #region Tarif schedule
            // The schedule node holds one activation item and two sub-nodes, 887 and 888. The same
            // three item kinds go into each sub-node, with a second argument of 0 under 887 and 1
            // under 888.
            int jTarif1 = Meter.AddTreeItem(885, true, -1, SectionType.CONFIG);
            Meter.AddItem(new CActivateTarifItem(171), jTarif1);
            
                int jTarif11 = Meter.AddTreeItem(887, true, jTarif1, SectionType.CONFIG);
                int jTarif12 = Meter.AddTreeItem(888, true, jTarif1, SectionType.CONFIG);
                Meter.AddItem(new CGrfItem(172, 0), jTarif11);
                Meter.AddItem(new CSesonsItem(173, 0), jTarif11);
                Meter.AddItem(new CExdayItem(174, 0), jTarif11);
                Meter.AddItem(new CGrfItem(175, 1), jTarif12);
                Meter.AddItem(new CSesonsItem(176, 1), jTarif12);
                Meter.AddItem(new CExdayItem(177, 1), jTarif12);
            #endregion

            #region Tarifs & tarif params
            // Node ids 887 and 888 are reused here under a different parent. Each tariff parameter
            // appears twice, with ids ten apart (111/121, 112/122 and so on). The last argument is
            // 1 under node 887 and 0 under node 888, the opposite pairing to the schedule
            // sub-nodes above.
            int jTarif2 = Meter.AddTreeItem(4300, true, -1, SectionType.CONFIG);
            int jTarif21 = Meter.AddTreeItem(887, true, jTarif2, SectionType.CONFIG);
            int jTarif22 = Meter.AddTreeItem(888, true, jTarif2, SectionType.CONFIG);

            Meter.AddItem(new CActiveItem(111, 1), jTarif21);
            Meter.AddItem(new CActiveItem(121, 0), jTarif22);
            // CDopTarifItem and CEventItem take an extra leading id, 4320 and 5500, which both
            // copies share.
            Meter.AddItem(new CDopTarifItem(4320, 112, 1), jTarif21);
            Meter.AddItem(new CDopTarifItem(4320, 122, 0), jTarif22);
            Meter.AddItem(new CTransfItem(116, 1), jTarif21);
            Meter.AddItem(new CTransfItem(126, 0), jTarif22);

            Meter.AddItem(new CControlItem(113, 1), jTarif21);
            Meter.AddItem(new CControlItem(123, 0), jTarif22);
            Meter.AddItem(new CPKEItem(117, 1), jTarif21);
            Meter.AddItem(new CPKEItem(127, 0), jTarif22);
            Meter.AddItem(new CCENItem(118, 1), jTarif21);
            Meter.AddItem(new CCENItem(128, 0), jTarif22);

            Meter.AddItem(new CPrfItem(114, 1), jTarif21);
            Meter.AddItem(new CPrfItem(124, 0), jTarif22);
            Meter.AddItem(new CEventItem(5500, 115, 1), jTarif21);
            Meter.AddItem(new CEventItem(5500, 125, 0), jTarif22);
            #endregion

            #region Параметры реле
            int jRele = Meter.AddTreeItem(3100, true, -1, SectionType.CONFIG);

            // The second argument runs 0 to 3 in step with the third, 3101 to 3104, while the
            // first ids run 131, 133, 132, 134.
            Meter.AddItem(new CReleItemByIndex(131, 0,  3101), jRele);
            Meter.AddItem(new CReleItemByIndex(133, 1,  3102), jRele);
            Meter.AddItem(new CReleItemByIndex(132, 2,  3103), jRele);
            Meter.AddItem(new CReleItemByIndex(134, 3,  3104), jRele);
            #endregion

            #region Control de tarif unificaded
            int jControl = Meter.AddTreeItem(5182, true, -1, SectionType.CONFIG);
            // The general control item is added to the control node before its two sub-nodes are
            // created.
            Meter.AddItem(new CControlGenItem(155), jControl);
            
                int jLim = Meter.AddTreeItem(5181, true, jControl, SectionType.CONFIG);
                Meter.AddItem(new CLimZoneItem_(137, 1), jLim);
                Meter.AddItem(new CLimZoneItem_(138, 0), jLim);
            // Despite the indentation, CMigLimItem here and CVoltaCtrlItem below are attached to
            // jControl itself, not to the sub-nodes around them.
            Meter.AddItem(new CMigLimItem(141), jControl);

                int jLimits = Meter.AddTreeItem(894, true, jControl, SectionType.CONFIG);
                Meter.AddItem(new CEnLimItem(144), jLimits);
                Meter.AddItem(new CPayItem(152), jLimits);
                Meter.AddItem(new CMinLimItem(143), jLimits);
            Meter.AddItem(new CVoltaCtrlItem(153), jControl);

            #endregion

            #region Параметры обмена
            int jInterfs = Meter.AddTreeItem(4100, true, -1, SectionType.CONFIG);

            Meter.AddItem(new CProtocolGeneralItem(135), jInterfs);
            // The three interface items take a sequential second argument, 1 to 3, each with its
            // own third id.
            Meter.AddItem(new CCommItem(164, 1, 4122), jInterfs);
            Meter.AddItem(new CCommItem(165, 2, 4123), jInterfs);
            Meter.AddItem(new CCommItem(166, 3, 4128), jInterfs);
            #endregion

            #region Настройка журналов
            int jJournals = Meter.AddTreeItem(5471, true, -1, SectionType.CONFIG);

            Meter.AddItem(new CWINItem(147), jJournals);
            Meter.AddItem(new CJKIItem(146), jJournals);
            // These three items go to parent -1, outside the journal settings node, although they
            // sit in its region.
            Meter.AddItem(new CBeepItem(148), -1);
            Meter.AddItem(new CHCLItem(149), -1);
            Meter.AddItem(new TechnolItem(151), -1);
            #endregion
        }

        /// <summary>
        /// Creates all nodes first and keeps their indexes, then fills in the relay, load,
        /// settlement-mode, prepaid and manual commands beneath them or at the top level.
        /// </summary>
        public virtual void CreateCommandSection()
        {
            #region Активация реле
            // The relay node gets no items of its own, only three child nodes that receive the
            // per-relay commands below.
            int jRele = Meter.AddTreeItem(3100, true, -1, SectionType.COMMAND);

            int jTarification14 = Meter.AddTreeItem(3134, true, jRele, SectionType.COMMAND);
            int jTarification15 = Meter.AddTreeItem(3136, true, jRele, SectionType.COMMAND);
            int jTarification16 = Meter.AddTreeItem(3115, true, jRele, SectionType.COMMAND);
            #endregion

            #region Функции управления
            int juuFunction = Meter.AddTreeItem(5100, true, -1, SectionType.COMMAND);
            int jsetPrepaid = Meter.AddTreeItem(5375, true, -1, SectionType.COMMAND);
            int jsetPrepaidFunctions = Meter.AddTreeItem(5160, true, -1, SectionType.COMMAND);
            #endregion

            #region Управление реле
            // Each relay command family pairs the relay ids 3101 to 3104 with indexes 1 to 4,
            // whereas the configuration items use 0 to 3 for the same ids. The mode and button
            // families below repeat the swapped middle ids seen there (430/432/431/433,
            // 417/419/418/420).
            Meter.AddItem(ReleCommandItem.CreateItem(406, 3101, 1), jTarification14);
            Meter.AddItem(ReleCommandItem.CreateItem(407, 3102, 2), jTarification14);
            Meter.AddItem(ReleCommandItem.CreateItem(408, 3103, 3), jTarification14);
            Meter.AddItem(ReleCommandItem.CreateItem(409, 3104, 4), jTarification14);
            #endregion
            #region Комманда смена режима реле
            Meter.AddItem(CMDRCommandItem.CreateItem(430, 3101, 1), jTarification15);
            Meter.AddItem(CMDRCommandItem.CreateItem(432, 3102, 2), jTarification15);
            Meter.AddItem(CMDRCommandItem.CreateItem(431, 3103, 3), jTarification15);
            Meter.AddItem(CMDRCommandItem.CreateItem(433, 3104, 4), jTarification15);
            #endregion
            #region Комманды ручного отключения\включения реле
            Meter.AddItem(ReleBtnCommandItem.CreateItem(417, 3101, 1), jTarification16);
            Meter.AddItem(ReleBtnCommandItem.CreateItem(419, 3102, 2), jTarification16);
            Meter.AddItem(ReleBtnCommandItem.CreateItem(418, 3103, 3), jTarification16);
            Meter.AddItem(ReleBtnCommandItem.CreateItem(420, 3104, 4), jTarification16);
            #endregion
            #region Управление координатами подключения нагрузки
            // Each load command takes two ids and a sequence number, 1 or 2.
            Meter.AddItem(ELPLCommandItem.CreateItem(415, 5101, 5103, 1), juuFunction);
            Meter.AddItem(ELPLCommandItem.CreateItem(416, 5102, 5104, 2), juuFunction);
            #endregion

            #region Комманда смены режима расчётов
            Meter.AddItem(SUBSCCommandItem.CreateItem(437, 5379), -1);
            #endregion

            #region Предоплатные функции
            Meter.AddItem(CDUSECommandItem.CreatePrepeadItem(421, 5155, false), jsetPrepaidFunctions);
            Meter.AddItem(CDUSECommandItem.CreatePrepeadCancelItem(422, 5156, false), jsetPrepaidFunctions);
            // SimpleCommandItem takes the command text itself as its third argument. The CMDCT
            // items differ only in that argument and their two ids.
            Meter.AddItem(SimpleCommandItem.CreateItem(423, 5151, "CMDCT(8)"), jsetPrepaidFunctions);
            #endregion
            #region Предоплатный режим
            Meter.AddItem(PRPAYCommandItem.CreateItem(424, 5368), jsetPrepaid);
            Meter.AddItem(SimpleCommandItem.CreateItem(425, 5153, "CMDCT(20)"), jsetPrepaid);
            #endregion
            #region Команды ручного управления
            Meter.AddItem(SimpleCommandItem.CreateItem(427, 5150, "CMDCT(4)"), -1);
            Meter.AddItem(SimpleCommandItem.CreateItem(428, 5152, "CMDCT(10)"), -1);
            Meter.AddItem(SimpleCommandItem.CreateItem(429, 5154, "CMDCT(40)"), -1);
            #endregion
            #region Команды томселения
            Meter.AddItem(CNTCommandItem.CreateCnt1Item(434, 7592), -1);
            Meter.AddItem(CNTCommandItem.CreateCnt2Item(435, 7593), -1);
            // The third argument is passed through as given.
            Meter.AddItem(CloseDirectCommandItem.CreateItem(438, 7594, "!!!!"), -1);
            #endregion
            }
        /// <summary>
        /// Reader objects are kept as fields. They stay null until CreateDataSection runs, and each
        /// call replaces them with new instances.
        /// </summary>
        ReadDataQual readDataQual;
        ReadDataCurrent readCurrData;
        ReadDataPaver readPaverData;
        ReadDataArhiv readDataArhiv;
        ReadDataMax readDataMax;
        ReadDataPrf readDataPrf;

       public virtual void CreateDataSection()
        {
            readDataQual = new ReadDataQual();
            readCurrData = new ReadDataCurrent();
            readPaverData = new ReadDataPaver();
            readDataArhiv = new ReadDataArhiv();
            readDataMax = new ReadDataMax();
            readDataPrf = new ReadDataPrf();

            // Three data nodes are created up front; each later item names one of them as its
            // parent.
            int jCurrent = Meter.AddTreeItem(1310, true, -1, SectionType.DATA);
            int jArhiv = Meter.AddTreeItem(1311, true, -1, SectionType.DATA);
            int jQual = Meter.AddTreeItem(1312, true, -1, SectionType.DATA);

            #region -------------------Параметры качества электроэнергии----------------------
            Meter.AddItem(readDataQual.CreateItem(0x10), jQual);
            Meter.AddItem(readPaverData.CreateItem(0x11), jQual);
            #endregion

            #region -------------------Срезы профилей + энергия с начала эксплуатации------------
            Meter.AddItem(readCurrData.CreateItem(0x8, 1307), jCurrent);
            #endregion

            #region --------------------------Архивы энергиии------------------------
            // The archive items form a grid. Codes 0x09, 0x0B and 0x0D take 4 with 3, 4 and 5;
            // codes 0x0A, 0x0C and 0x0E take 5 with 3, 4 and 5. All of them pass false.
            Meter.AddItem(readDataArhiv.CreateItem(0x09, 1301, 4, 3, false), jArhiv);
            Meter.AddItem(readDataArhiv.CreateItem(0x0B, 1300, 4, 4, false), jArhiv);
            Meter.AddItem(readDataArhiv.CreateItem(0x0D, 1304, 4, 5, false), jArhiv);

            Meter.AddItem(readDataArhiv.CreateItem(0x0A, 1303, 5, 3, false), jArhiv);
            Meter.AddItem(readDataArhiv.CreateItem(0x0C, 1302, 5, 4, false), jArhiv);
            Meter.AddItem(readDataArhiv.CreateItem(0x0E, 1305, 5, 5, false), jArhiv);
            #endregion

            #region --------------------Глубина хранения ---------------------------

            // These two items use the literal 1 as their parent instead of a node index returned
            // by AddTreeItem.
            Meter.AddItem(readDataPrf.CreateItem(0x12, 7910, false), 1);
            Meter.AddItem(readDataPrf.CreateItemProfil25(0x13, 7920, false), 1);
            #endregion
            #region Максимумы мощности
            // The power maxima go under the archive node rather than a node of their own.
            Meter.AddItem(readDataMax.CreateItemSPODES(15, 1306), jArhiv);
            #endregion
        }


        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            // Each call replaces the meter's time handler with a new TimeDLMSv1.
            this.Meter.Time = new TimeDLMSv1();
        }

        /// <summary>
        /// Four nodes are created first so that their indexes exist when the journal items are
        /// added. Journals outside those groups go to parent -1.
        /// </summary>
        public virtual void CreateJournalSection()
        {
            #region Журнал событий контроля
            int jMTS1 = Meter.AddTreeItem(4908, true, -1, SectionType.JOURNAL);
            #endregion

            #region Журнал: изменения параметров счётчика
            int jConfig = Meter.AddTreeItem(4902, true, -1, SectionType.JOURNAL);
            #endregion
            #region Журналы: Реле отключения подключения 
            int jRele = Meter.AddTreeItem(4905, true, -1, SectionType.JOURNAL);
            #endregion
            #region Журналы качества
            int jQual = Meter.AddTreeItem(5700, true, -1, SectionType.JOURNAL);
            #endregion
            #region ----------Журнал событий контроля------------
            Meter.AddItem(JJournalsDlmsV1.CreateJournalKONTROL_W(501), jMTS1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalKONTROL_WB(502), jMTS1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalKONTROL_STAT(503), jMTS1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalSwGrpCfg(521), jMTS1);
            #endregion
            #region--------------------Журнал конфигурации---------------------
            Meter.AddItem(JJournalsDlmsV1.CreateJournalWriteTime(504), jConfig);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalTimeSync(505), jConfig);
            #endregion
            #region ---------Журнал реле-------------
            Meter.AddItem(JJournalsDlmsV1.CreateJournalWriteRele(507), jRele);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalReleState(508), jRele);
            #endregion
            #region Журнал качества электроэнергии
            Meter.AddItem(JJournalsDlmsV1.CreateJournalTimeQualWRBuf(510), jQual);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalTimeQualState(511), jQual);
            #endregion

            #region ---------Прочие журналы-------------
            Meter.AddItem(JJournalsDlmsV1.CreateJournalWrite(513), -1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalBuffWrite(514), -1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalSwGrpTar(520), -1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalClearRetro(517), -1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalSelfTest(516), -1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalStatBattery(518), -1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalExistMagnet(519), -1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalElPl(512), -1);
            Meter.AddItem(JJournalsDlmsV1.CreateJournalPSW(522), -1);
            // The last two journals come from JournalCashDlms rather than the JJournalsDlmsV1
            // factory.
            Meter.AddItem(JournalCashDlms.GetWiteJournal(524), -1);
            Meter.AddItem(JournalCashDlms.GetEventJournal(525), -1);
            #endregion
        }
    }
}
