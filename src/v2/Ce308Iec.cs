/*
 * Describes a second meter type, Ce308Iec, through the same IMeter section methods and TPO_Meter
 * item tree as the DLMS type, but with its own item classes and ids. Its info items reuse handlers
 * from namespace v1, so that code has to be built alongside it. Nodes come from AddTreeItem and
 * their indexes are kept for the AddItem calls that follow. Every journal and state item goes to
 * parent -1.
 */
using TPO;
using TPO.Information;
using TPO.Config;

namespace v2
{
    /// <summary>
    /// Like the DLMS type, it keeps its own TPO_Meter, and the section methods add only to
    /// whichever meter Meter currently returns.
    /// </summary>
    class Ce308Iec : IMeter
    {
        TPO_Meter _meter = new TPO_Meter();
        public virtual TPO_Meter Meter
        {
            get { return _meter; }
            set { _meter = value; }
        }

        public virtual void CreateInfoSection()
        {
            // OldGroup is set before any item is added, so it is already set when AddInfoItem
            // first runs.
            this.Meter.Info.OldGroup = true;
            InfoItem li0;
            // Both serial-number items request SNUMB() with 5003() as the third argument. They
            // differ only in the v1.InfoSnumb handler applied.
            li0 = new InfoItem(2501, "SNUMB()", "5003()");
            li0.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetSnumbPart);
            this.Meter.Info.AddInfoItem(li0);

            InfoItem li1;
            li1 = new InfoItem(2502, "SNUMB()", "5003()");
            li1.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetTechPart);
            this.Meter.Info.AddInfoItem(li1);

            InfoItem li2;
            // The model is read from COMPL() through the v1 IEC caption handler, whereas the DLMS
            // type reads MODEL().
            li2 = new InfoItem(7949, "COMPL()");
            li2.OnSetReadValue += new InfoItem.SetReadInfoValueHandler(v1.InfoItemDlmsModelIec.GetModelCaption);
            this.Meter.Info.AddInfoItem(li2);

            InfoItem li3;
            li3 = new InfoItem(2503, "IDENT()", "5002()");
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
        }

        public virtual void CreateStateSection()
        {
            // All state items are top-level. Their ids are decimal except 0x385, which is written
            // in hex.
            Meter.AddItem(StateItemStat.GetItem(900), -1);
            Meter.AddItem(StateDatesItem.GetItem(911), -1);
            Meter.AddItem(StateTarifCheckItem.GetItem(0x385), -1);
            Meter.AddItem(CurrentStateItem.GetItem(10000), -1);
            Meter.AddItem(StateVectItem.GetItem(10001), -1);
        }
       
        public virtual void CreateConfigSection()
        {
            Meter.AddItem(new CDTItem(100, 3620), -1);
            Meter.AddItem(new CTarifItem(101), -1);
            Meter.AddItem(new CFCItem(157), -1);
            Meter.AddItem(new CTAVERItem(124), -1);

            #region Параметры превышений
            // All five limit items share the one node created here.
            int jLim = Meter.AddTreeItem(1062, true, -1, SectionType.CONFIG);
            Meter.AddItem(new CReleItem(134), jLim);
            Meter.AddItem(new CLimUIItem(131), jLim);
            Meter.AddItem(new CLimPItem(133), jLim);
            Meter.AddItem(new CLimEItem(132), jLim);
            Meter.AddItem(new CROKItem(144), jLim);
            #endregion

            #region Параметры обмена
            int jInterfs = Meter.AddTreeItem(4100, true, -1, SectionType.CONFIG);

            Meter.AddItem(new CInterfaceItem(163), jInterfs);
            Meter.AddItem(new CInterfaceListsItem(164), jInterfs);
            Meter.AddItem(new CInterfaceListGenReadItem(165), jInterfs);
            Meter.AddItem(new CGsmItem(166), jInterfs);
            #endregion

            #region Настройка журналов
            int jJournals = Meter.AddTreeItem(5471, true, -1, SectionType.CONFIG);

            Meter.AddItem(new CJkiItem(146), jJournals);
            Meter.AddItem(new CJkiLists(147), jJournals);
            // CTecnolItem goes to parent -1 even though it sits in the journal settings region.
            Meter.AddItem(new CTecnolItem(151), -1);
            #endregion
        }

        public virtual void CreateCommandSection()
        {
            // These command factories take no ids. This first item is added at the top level
            // before the two nodes are created.
            Meter.AddItem(CommandDirectItem.GetCortiItem(), -1);
            int jFunctionControl1 = Meter.AddTreeItem(5160, true, -1, SectionType.COMMAND);
            int jFunctionControl4 = Meter.AddTreeItem(1250, true, -1, SectionType.COMMAND);
            #region Команды включения и отключения нагрузки
            // The three null-command items all go under node 5160.
            Meter.AddItem(NullCommands.GetNullItem(), jFunctionControl1);
            Meter.AddItem(NullCommands.GetNullCancelItem(), jFunctionControl1);
            Meter.AddItem(NullCommands.GetNullBlockItem(), jFunctionControl1);
            #endregion

            #region Команда включения кнопки прямого доступа
            Meter.AddItem(CommandDirectItem.GetDirectButtonItem(), jFunctionControl4);
            #endregion

            #region Команды включения и отключения нагрузки
            Meter.AddItem(CommandDirectItem.GetDirectTimeItem(), jFunctionControl4);
            #endregion
            Meter.AddItem(CommandDirectItem.GetToDLMSItem(), -1);
        }

        /// <summary>
        /// The readers are locals, created per call and not kept afterwards, unlike the fields in
        /// the DLMS type.
        /// </summary>
        public virtual void CreateDataSection()
        {
            DataCurrent readCurrData = new DataCurrent();
            DataArhiv readArhiv = new DataArhiv();
            DataQual readQual = new DataQual();

            int jCurrent = Meter.AddTreeItem(8200, true, -1, SectionType.DATA);
            int jArhiv = Meter.AddTreeItem(8201, true, -1, SectionType.DATA);
            int jQual = Meter.AddTreeItem(8203, true, -1, SectionType.DATA);
            int jProfile = Meter.AddTreeItem(8202, true, -1, SectionType.DATA);

            #region -------------------Срезы профилей + энергия с начала эксплуатации------------
            // This is the only item placed directly under the current-data node apart from the
            // register reads that follow.
            Meter.AddItem(readCurrData.CreateItem(0x08, 8204), jCurrent);
            #endregion

            #region Данные с регистров
            // The register reads reuse DataArhiv but go under the current-data node. Code 0x16
            // repeats the 0x05/0x04 arguments of 0x0C with the final flag true, and CreateItemMax
            // takes only a code and an id.
            Meter.AddItem(readArhiv.CreateItem(0x09, 8208, 0x04, 0x03, false), jCurrent);
            Meter.AddItem(readArhiv.CreateItem(0x0B, 8207, 0x04, 0x04, false), jCurrent);
            Meter.AddItem(readArhiv.CreateItem(0x0A, 8214, 0x05, 0x03, false), jCurrent);
            Meter.AddItem(readArhiv.CreateItem(0x0C, 8213, 0x05, 0x04, false), jCurrent);
            Meter.AddItem(readArhiv.CreateItemMax(0x0F, 8206), jCurrent);
            Meter.AddItem(readArhiv.CreateItem(0x16, 8210, 0x05, 0x04, true), jCurrent);
            #endregion

            #region Профили мощности
            // Two profile variants, 0x12 and 0x13, go under the archive node.
            Meter.AddItem(readArhiv.CreateItemProfile(0x12, 8209), jArhiv);
            Meter.AddItem(readArhiv.CreateItemProfile25(0x13, 8218), jArhiv);
            #endregion

            #region Параметры качества электроэнергии
            Meter.AddItem(readQual.CreateItem(0x10, 8205), jQual);
            #endregion

            #region Мгновенная и участочная мощность
            // The remaining current-data items all go under node 8202, held in jProfile, including
            // 0x1C, which sits between the regions.
            Meter.AddItem(readCurrData.CreateItemECM(0x17, 8215), jProfile);
            Meter.AddItem(readCurrData.CreateItemECD(0x18, 8216), jProfile);
            Meter.AddItem(readCurrData.CreateItemEAVE(0x1A, 8217), jProfile);
            Meter.AddItem(readCurrData.CreateItemPAVE(0x1B, 8219), jProfile);
            #endregion
            Meter.AddItem(readCurrData.CreateItemCMax(0x1C, 8220), jProfile);
            #region Коэффициент мощности
            Meter.AddItem(readCurrData.CreateItemAPC(0x19, 8212), jProfile);
            Meter.AddItem(readCurrData.CreateItemEN3(0x1D, 8211), jProfile);
            #endregion
        }

        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            // Time handling uses TimeIecDlms in place of the DLMS type's TimeDLMSv1, again
            // replaced on every call.
            this.Meter.Time = new TimeIecDlms();
        }

        public virtual void CreateJournalSection()
        {
            // Journal codes run from 0x00 to 0x09 in order, each created by a JJournalsDlmsV1IEC
            // factory.
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalDenia(0x0), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalCorti(0x01), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalWrite(0x02), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalPhase(0x03), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalJover(0x04), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalStat(0x05), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalElock(0x06), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalElock2(0x07), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalRele(0x08), -1);
            Meter.AddItem(JJournalsDlmsV1IEC.CreateJournalIover(0x09), -1);
        }
    }
}
