/*
 * Describes one meter by filling its TPO_Meter with a nested layout. It adds info items, state
 * items under three tree nodes, a deep configuration tree, relay and prepayment command trees,
 * data items in three data groups, and journals grouped by kind. AddTreeItem returns a handle that
 * later calls pass as the parent, so each node must be created before any item or child node that
 * names it. Calls without a group place an item at top level. The data section passes literal
 * group numbers 0, 1 and 2 instead of stored handles.
 */
using TPO;
using Information = TPO.Information;

namespace v3
{
    internal class Ce308Spodes : IMeter
    {
        #region IMeter Members
        /// <summary>
        /// Created with the object and replaceable through the setter. All section methods write
        /// into the current instance.
        /// </summary>
        private TPO.TPO_Meter _meter = new TPO.TPO_Meter();
        
        public virtual TPO.TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        #region Информация

        public virtual void CreateInfoSection()
        {
            // infoItem is reused for several items. Each one is passed to AddInfoItem before the
            // variable is reassigned, so every item is registered.
            TPO.Information.InfoItem infoItem;
            TPO.Information.InfoItem infoItem1;
            {
                //-- номер счетчика

                infoItem = new Information.InfoItem(2501, "SNUMB()");
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetSnumbPart);
                Meter.Info.AddInfoItem(infoItem);
            }



            //-- версия и контрольная сумма прошивки 
            TPO.Information.InfoItem infoItemFWver;
            // The firmware ID and checksum items use the generic simple handler with an empty
            // third argument.
            infoItemFWver = new Information.InfoItem(4000, "ID_FW()", "");
            infoItemFWver.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWver);  
            
            //-- Контрольная сумма прошивки 
            TPO.Information.InfoItem infoItemFWCS;
            infoItemFWCS = new Information.InfoItem(4001, "SCSD_()", "");
            infoItemFWCS.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWCS);  
            



            {
                //-- Версия ПО

                infoItem = new Information.InfoItem(2502, "SNUMB()");
                // Shares the "SNUMB()" request with item 2501 but takes its value through
                // GetTechPart.
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetTechPart);
                Meter.Info.AddInfoItem(infoItem);
            }

            {
                //-- модель счетчика

                infoItem = new Information.InfoItem(7949, "MODEL()");
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoMODELSPODES.SetReadValue);
                Meter.Info.AddInfoItem(infoItem);
            }



            {
                //-- номер абонента

                infoItem = new Information.InfoItem(5374, "SUBSC()");
                // The subscriber number has its own handler in v1.
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.Info_SUBSC.SetReadValue);
                Meter.Info.AddInfoItem(infoItem);
            }




            {
                //-- Дата программирования

                infoItem = new Information.InfoItem(2504, "FWDAT()");
                // Items 2504 and 2505 both send "FWDAT()" and differ only in the handler: one sets
                // the birthday value and the other the last write value.
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoFW_DAT_SPODES.SetReadBirthdayValue);
                Meter.Info.AddInfoItem(infoItem);
            }
            {
                //-- Дата корректировки

                infoItem = new Information.InfoItem(2505, "FWDAT()");
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoFW_DAT_SPODES.SetReadLastWriteVPOValue);
                Meter.Info.AddInfoItem(infoItem);
            }

            {
                //-- Постоянная счетчика



                infoItem1 = new Information.InfoItem(2506, "CONST()", "");
                // infoItem1 is used only for this item, which reads its value with the simple
                // handler.
                infoItem1.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
                Meter.Info.AddInfoItem(infoItem1);
            }
        }

        #endregion


        #region Состояния

        public virtual void CreateStateSection()
        {
            //-- Контроль работы

            int treeItem = Meter.AddTreeItem(405, true, -1, TPO.SectionType.STATE);
            // These four items go under the node created with 405 through its returned handle.
            Meter.AddItem(v0.StateItemDlmsV1StateSPODES.GetItem(900), treeItem);
            Meter.AddItem(v0.StateItemDlmsV1Tarif.GetItem(901), treeItem);
            Meter.AddItem(v0.StateItemDlmsV1ReleSpodes.GetItem(903), treeItem);
            Meter.AddItem(v0.StateItemDlmsV1Elpl.GetItem(904), treeItem);

            //-- Регистрация

            int treeItem1 = Meter.AddTreeItem(900, true, -1, TPO.SectionType.STATE);
            // The next three items go under the second state node.
            Meter.AddItem(v0.StateItemDlmsV1Event.GetItem(905), treeItem1);
            Meter.AddItem(v0.StateItemDlmsV1Cnt.GetItem(906), treeItem1);
            Meter.AddItem(v0.StateItemDlmsV1Ene.GetItem(907), treeItem1);
            // Added without a tree handle, unlike the three items just before it, so it lands at
            // top level.
            Meter.AddItem(v0.StateItemDlmsV1Pur.GetItem(908));


            //-- ПКЭ

            int treeItem2 = Meter.AddTreeItem(4566, true, -1, TPO.SectionType.STATE);
            // Both quality-related state items go under the third node.
            Meter.AddItem(v0.StateItemDlmsV1Pke.GetItem(909), treeItem2);
            Meter.AddItem(v0.StateItemPkeVolta.GetItem(914), treeItem2);


            // Symon, Date and Vect are added without a tree handle. Date uses the GetItemSpodes
            // factory instead of GetItem.
            Meter.AddItem(v0.StateItemDlmsV1Symon.GetItem(910));
            Meter.AddItem(v0.StateItemDlmsV1Date.GetItemSpodes(911));

            Meter.AddItem(v0.StateItemDlmsV1Vect.GetItem(10001));
        }
        #endregion

        #region Конфигурации

        public virtual void CreateConfigSection()
        {
            // Дата/время

            Meter.AddItem(new v1.CDTItem(100, 3620));
            // Учет

            Meter.AddItem(new v1.CUchetSpodesItem(157));



            // Группа "дополнительные тарифы" - тарификация по темпераруре.
            int itemGroupTarif1 = Meter.AddTreeItem(2170, true, -1, TPO.SectionType.CONFIG);
            // The extra-tariff item sits in group 2170. The main tariff node below is created as a
            // child of that same group.
            Meter.AddItem(new v1.CDopTarifItem(4320, 122, 0), itemGroupTarif1);


            // Тариф

            int igTarif = Meter.AddTreeItem(885, true, itemGroupTarif1, TPO.SectionType.CONFIG);

            // igTarif was created with itemGroupTarif1 as parent, so the whole tariff subtree is
            // nested inside the extra-tariff group.
            Meter.AddItem(new v1.CActivateTarifItem(171), igTarif);

            // Two child nodes of igTarif, created before the items that use them.
            int itemGroupSS = Meter.AddTreeItem(887, true, igTarif, TPO.SectionType.CONFIG);

            int itemGroupWin = Meter.AddTreeItem(888, true, igTarif, TPO.SectionType.CONFIG);

            // Each group gets a Grf and a Sesons item: index 0 with IDs 172 and 173 for the first
            // group, index 1 with IDs 175 and 176 for the second.
            Meter.AddItem(new v1.CGrfItem(172, 0), itemGroupSS);
            Meter.AddItem(new v1.CSesonsItem(173, 0), itemGroupSS);
            Meter.AddItem(new v1.CGrfItem(175, 1), itemGroupWin);
            Meter.AddItem(new v1.CSesonsItem(176, 1), itemGroupWin);


            // Attached directly to igTarif, beside the two child nodes rather than inside one.
            Meter.AddItem(new v1.CExdaySpodesItem(177, 1), igTarif);

            // Строение профиля

            Meter.AddItem(new v1.CPrfItem(124, 0));

            // События

            Meter.AddItem(new v1.CEventItem(5500, 125, 0));

            // Пределы 

            int itemGroup1 = Meter.AddTreeItem(5182, true, -1, TPO.SectionType.CONFIG);

            // The three items here, and the nested energy group, all hang off limits node 5182.
            Meter.AddItem(new v1.CControlGenSpodesItem(155), itemGroup1);
            Meter.AddItem(new v1.CLimZoneSpodesItem(137), itemGroup1);
            Meter.AddItem(new v1.CMigLimItem(141), itemGroup1);

            // Группа "Ограничения по энергии"
            int itemGroupLimitEnergy =
            Meter.AddTreeItem(894, true, itemGroup1, TPO.SectionType.CONFIG);

            // These three items go into group 894, which was created with itemGroup1 as parent.
            Meter.AddItem(new v1.CEnLimSpodesItem(144), itemGroupLimitEnergy);
            Meter.AddItem(new v1.CPaySpodesItem(152), itemGroupLimitEnergy);
            Meter.AddItem(new v1.CMinLimItem(143), itemGroupLimitEnergy);

            // Goes back to itemGroup1, not into the nested energy group.
            Meter.AddItem(new v1.CVoltaCtrlItem(153), itemGroup1);

            // No tree handle, so it is added at top level of the configuration section.
            Meter.AddItem(new v1.CPKEItemSpds(127));

            //-- Реле



            int itemRele1 = Meter.AddTreeItem(3100, true, -1, TPO.SectionType.CONFIG);

            // Relay indices run 0 to 3 with labels 3101 to 3104, but the IDs are 131, 133, 132,
            // 134, not in index order. The last relay uses a separate load item class.
            Meter.AddItem(new v1.CReleSpodesItem(131, 0, 3101), itemRele1);
            Meter.AddItem(new v1.CReleSpodesItem(133, 1, 3102), itemRele1);
            Meter.AddItem(new v1.CReleSpodesItem(132, 2, 3103), itemRele1);
            Meter.AddItem(new v1.CReleLoadSpodesItem(134, 3, 3104), itemRele1);


            //-- Протокол обмена

            int itemGroupProtocols =
            Meter.AddTreeItem(4100, true, -1, TPO.SectionType.CONFIG);

            // One general protocol item, then three channel items numbered 1 to 3 with IDs 164 to
            // 166.
            Meter.AddItem(new v1.CProtocolGeneralSpodesItem(135), itemGroupProtocols);
            Meter.AddItem(new v1.CCommSpodesItem(164, 1, 4122), itemGroupProtocols);
            Meter.AddItem(new v1.CCommSpodesItem(165, 2, 4123), itemGroupProtocols);
            Meter.AddItem(new v1.CCommSpodesItem(166, 3, 4128), itemGroupProtocols);

            // Node 5471 holds the two items below.
            int itemTeck = Meter.AddTreeItem(5471, true, -1, TPO.SectionType.CONFIG);

            Meter.AddItem(new v1.CWINItemSpds(147), itemTeck);
            Meter.AddItem(new v1.CJkiSpdsItem(146), itemTeck);

            // Added at top level. It uses TechnolSpodesItem, whereas Ce307Iec adds
            // TechnolSpodes307Item with the same ID.
            Meter.AddItem(new v1.TechnolSpodesItem(151));





        }
        #endregion

        #region Команды
        public virtual void CreateCommandSection()
        {
            // The three relay sub-nodes are created under root 3100 before any command is added to
            // them.
            int releTypeNode, releMgnNode, releButton;
            int itemTreeCurrent = Meter.AddTreeItem(3100, true, -1, TPO.SectionType.COMMAND);

            releTypeNode = Meter.AddTreeItem(3134, true, itemTreeCurrent, TPO.SectionType.COMMAND);
            releMgnNode = Meter.AddTreeItem(3136, true, itemTreeCurrent, TPO.SectionType.COMMAND);
            releButton = Meter.AddTreeItem(3115, true, itemTreeCurrent, TPO.SectionType.COMMAND);

            // itemTreeCurrent is reused here: after the relay sub-nodes exist it is pointed at
            // node 5100, which later receives the ELPL commands.
            itemTreeCurrent = Meter.AddTreeItem(5100, true, -1, TPO.SectionType.COMMAND);
            int pukTree = Meter.AddTreeItem(5375, true, -1, TPO.SectionType.COMMAND);
            int cut = Meter.AddTreeItem(5160, true, -1, TPO.SectionType.COMMAND);

            //-- 3101
            Meter.AddItem(v1.ReleSpodesCommandItem.CreateItem(406, 3101, 1), releTypeNode);
            // Relay commands use IDs 406 to 409 with labels 3101 to 3104 for relays 1 to 4, the
            // same labels as the relay config items.
            Meter.AddItem(v1.ReleSpodesCommandItem.CreateItem(407, 3102, 2), releTypeNode);
            Meter.AddItem(v1.ReleSpodesCommandItem.CreateItem(408, 3103, 3), releTypeNode);
            Meter.AddItem(v1.ReleSpodesCommandItem.CreateItem(409, 3104, 4), releTypeNode);


            //-- реле магнитного воздействия
            Meter.AddItem(v1.CMDRSpodesCommandItem.CreateItem(430, 3101, 1), releMgnNode);
            // These IDs are not in relay order: relay 2 gets 432 and relay 3 gets 431.
            Meter.AddItem(v1.CMDRSpodesCommandItem.CreateItem(432, 3102, 2), releMgnNode);
            Meter.AddItem(v1.CMDRSpodesCommandItem.CreateItem(431, 3103, 3), releMgnNode);
            Meter.AddItem(v1.CMDRSpodesCommandItem.CreateItem(433, 3104, 4), releMgnNode);

            //--реле кнопка
            Meter.AddItem(v1.ReleBtnSpodesCommandItem.CreateItem(417, 3101, 1), releButton);
            // As above, relay 2 gets 419 and relay 3 gets 418.
            Meter.AddItem(v1.ReleBtnSpodesCommandItem.CreateItem(419, 3102, 2), releButton);
            Meter.AddItem(v1.ReleBtnSpodesCommandItem.CreateItem(418, 3103, 3), releButton);
            Meter.AddItem(v1.ReleBtnSpodesCommandItem.CreateItem(420, 3104, 4), releButton);

            //---
            Meter.AddItem(v1.ELPLCommandItem.CreateItem(415, 5101, 5105, 1), itemTreeCurrent);
            // Both ELPL commands go under node 5100 through the reused itemTreeCurrent.
            Meter.AddItem(v1.ELPLCommandItem.CreateItem(416, 5102, 5106, 2), itemTreeCurrent);
            // No tree handle, so it is added at top level of the command section.
            Meter.AddItem(v1.SUBSCCommandItem.CreateItem(426, 5379));

            

            //-- кут и откл. предоплаты
            Meter.AddItem(v1.CDUSECommandItem.CreatePrepeadItem(421, 5155, true), cut);
            // The prepay and prepay-cancel items both pass true and go under node 5160.
            Meter.AddItem(v1.CDUSECommandItem.CreatePrepeadCancelItem(422, 5156, true), cut);

            // SimpleCommandItem sends the literal command string it is given. Its first two
            // numbers are the item and label IDs.
            Meter.AddItem(v1.SimpleCommandItem.CreateItem(423, 5151, "CMDCT(8)"), cut);


            //-- предоплата
            Meter.AddItem(v1.PRPAYCommandItem.CreateItem(424, 5368), pukTree);
            // Placed under node 5375 with the PRPAY command.
            Meter.AddItem(v1.SimpleCommandItem.CreateItem(425, 5153, "CMDCT(20)"), pukTree);

            //-- ЛИМ и МЛИМ
            Meter.AddItem(v1.SimpleCommandItem.CreateItem(427, 5150, "CMDCT(4)"));
            // Added at top level, like the preceding simple command.
            Meter.AddItem(v1.SimpleCommandItem.CreateItem(428, 5152, "CMDCT(10)"));
            // Both counter commands come from CNTCommandItem through separate factories. They are
            // added at top level.
            Meter.AddItem(v1.CNTCommandItem.CreateCnt1Item(434, 7592));

            Meter.AddItem(v1.CNTCommandItem.CreateCnt2Item(435, 7593));
            // This factory takes only an item ID, with no label ID.
            Meter.AddItem(v1.CNTCommandItem.CreateClearPKEItem(439));



            // The fixed string argument is passed unchanged to the factory.
            Meter.AddItem(v1.CloseDirectCommandItem.CreateItem(438, 7594, "!!!!"));//!! Закрытие прямого канала


        }
        #endregion

        #region Данные
        /// <summary>
        /// Builds the reader objects first, then the three data tree nodes, then adds items to
        /// groups 0, 1 and 2.
        /// </summary>
        public virtual void CreateDataSection()
        {
            //-- квартал

            v1.ReadDataQual qual = new v1.ReadDataQual();

            //------------------
            // Создаем профиль
            //------------------

            v1.ReadDataPaver rdProfile;

            //-------------------
            // Текущие показания
            //-------------------

            v1.ReadDataCurrent current = new v1.ReadDataCurrent();


            // The profile reader is created after the current-values reader. Its only use below is
            // the SPODES profile item in group 2.
            rdProfile = new v1.ReadDataPaver();


            //-------------------
            // Архивы
            //------------------

            v1.ReadDataArhiv archiv = new v1.ReadDataArhiv();


            //-------------------
            // Максимумы
            //--------------------
            v1.ReadDataMax maxs = new v1.ReadDataMax();

            //------------------
            // Качество энергии
            //-------------------
            v1.ReadDataPrf profiles = new v1.ReadDataPrf();


            // Текущие показания

            Meter.AddTreeItem(1310, true, -1, TPO.SectionType.DATA);
            // The handles returned here are not stored. The AddItem calls below pass literal group
            // numbers 0, 1 and 2, so those numbers must stay in step with the nodes created here.
            Meter.AddTreeItem(1311, true, -1, TPO.SectionType.DATA);
            Meter.AddTreeItem(1312, true, -1, TPO.SectionType.DATA);

            // Group 2 gets the quality and profile items. Current, archive and maximum items go to
            // group 0.
            Meter.AddItem(qual.CreateItem(16), 2);

            Meter.AddItem(rdProfile.CreateSpodesItem(17), 2);
            Meter.AddItem(current.CreateItem(8, 1307), 0);

            // The six archive items cover every pairing of 4 or 5 in the third argument with 3, 4
            // or 5 in the fourth, and all pass true.
            Meter.AddItem(archiv.CreateItem(9, 1301, 4, 3, true), 0);
            Meter.AddItem(archiv.CreateItem(11, 1300, 4, 4, true), 0);
            Meter.AddItem(archiv.CreateItem(13, 1304, 4, 5, true), 0);
            Meter.AddItem(archiv.CreateItem(10, 1303, 5, 3, true), 0);
            Meter.AddItem(archiv.CreateItem(12, 1302, 5, 4, true), 0);
            Meter.AddItem(archiv.CreateItem(14, 1305, 5, 5, true), 0);


            // Both profile items go to group 1 and pass true.
            Meter.AddItem(profiles.CreateItem(18, 7910, true), 1);
            Meter.AddItem(profiles.CreateItemProfil25(19, 7920, true), 1);

            // The maximum item joins the current and archive items in group 0.
            Meter.AddItem(maxs.CreateItemSPODES(15, 1306), 0);
            // A second item from the same quality reader, also placed in group 2.
            Meter.AddItem(qual.CreateQualityItem(30), 2);
        }

        #endregion

        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            // Each call installs a new time object and replaces any earlier one.
            Meter.Time = new v0.TimeDLMSv1();
        }

        public virtual void CreateJournalSection()
        {
            // igQuality is declared outside the blocks because the quality journals at the end of
            // this method also need it.
            int treeItem;
            int igQuality;

            {
                // igEvents is scoped to this block. The journals below receive it as their parent
                // group.
                int igEvents = Meter.AddTreeItem(4908, true, -1, TPO.SectionType.JOURNAL);

                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalKONTROL_W_Spds(501), igEvents);
                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalKONTROL_STAT(503), igEvents);
                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalSwGrpCfg(521), igEvents);
            }

            {
                int igTimes = Meter.AddTreeItem(4902, true, -1, TPO.SectionType.JOURNAL);

                // The two time-related journals go under node 4902.
                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalWriteTime(504), igTimes);
                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalTimeSync(505), igTimes);
            }

            {
                treeItem = Meter.AddTreeItem(4905, true, -1, TPO.SectionType.JOURNAL);

                // The two relay journals go under node 4905.
                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalWriteRele(507), treeItem);
                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalReleState(508), treeItem);
            }

            {
                igQuality = Meter.AddTreeItem(5700, true, -1, TPO.SectionType.JOURNAL);

                // The first two quality journals are added here. Five more join the same node at
                // the end of the method.
                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalTimeQualWRBufSpds(510), igQuality);
                Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalTimeQualState(511), igQuality);
            }


            // These journals have no tree handle and are added at top level.
            Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalWriteSpodes(513));
            Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalSwGrpTar(520));

            Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalClearRetro(517));
            Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalSelfTest(516));
            Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalStatBattery(518));
            Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalExistMagnet(519));
            Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalElPl(512));
            Meter.AddItem(v1.JJournalsDlmsV1.CreateJournalPSW(522));



            // The cache journal comes from JournalCashSpodes, not JJournalsDlmsV1, and is added
            // without a group.
            Meter.AddItem(JournalCashSpodes.GetJournal(525));


            // Added to igQuality after the ungrouped journals, so the quality node ends with seven
            // journals from two factory classes.
            Meter.AddItem(JournalsQualityNewGost.CreateJournalDiffU_308(526), igQuality);
            Meter.AddItem(JournalsQualityNewGost.CreateJournalUpU(527), igQuality);
            Meter.AddItem(JournalsQualityNewGost.CreateJournalBreakU(528), igQuality);
            Meter.AddItem(JournalsQualityNewGost.CreateJournalMonthsViolationTime(529), igQuality);
            Meter.AddItem(JournalsQualityNewGost.CreateJournalMonthsViolationCount(530), igQuality);
        }
        #endregion
    }
}
