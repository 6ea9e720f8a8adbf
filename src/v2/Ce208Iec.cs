/*
 * Builds one meter description by filling a TPO_Meter through the IMeter section methods. It adds
 * info entries, state items, top-level configuration items, commands, data items grouped under
 * three data tree nodes, a time object and three journals. Every section method writes into the
 * same Meter object and keeps no other state, so calling a method twice adds its items twice. The
 * integer arguments passed to constructors and factories are forwarded unchanged.
 */
using TPO; 
using Information = TPO.Information;

namespace v2
{
    class Ce208Iec : TPO.IMeter
    {
        #region IMeter Members
        /// <summary>
        /// Created together with the meter object and replaceable through the setter. Section
        /// methods write into whichever instance the property returns when they run.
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
            // Set before any info item of this meter is added.
            Meter.Info.OldGroup = true;

            TPO.Information.InfoItem infoItem;
            TPO.Information.InfoItem infoItem1;
            TPO.Information.InfoItem infoItemFWver;
            
            // Uses the generic OnSetReadValueSimple handler. The serial and version items below
            // attach specific handlers instead.
            infoItemFWver = new Information.InfoItem(9000, "VINFO()", "");
            infoItemFWver.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWver);

            {

                //-- серийный номер счетчика
                infoItem1 = new Information.InfoItem(2501, "SNUMB()", "5003()");
                // Items 2501 and 2502 send the same "SNUMB()" and "5003()" strings. They differ
                // only in ID and in the handler attached, GetSnumbPart here and GetTechPart below.
                infoItem1.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetSnumbPart);
                Meter.Info.AddInfoItem(infoItem1);
            }

            {
                //-- модель счетчика, расположена по адрессу 0.2.0.
                infoItem = new Information.InfoItem(9341, "MODEL()");
                // The model caption comes from a handler in the v1 namespace, shared with other
                // meter classes.
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoItemDlmsModelIec.GetModelCe208iecCaption);
                Meter.Info.AddInfoItem(infoItem);
            }

            {
                //-- версия ПО, расположена по адрессу 0.2.1.
                infoItem = new Information.InfoItem(2502, "SNUMB()", "5003()");
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetTechPart);
                Meter.Info.AddInfoItem(infoItem);
            }

        }

        #endregion

        #region Состояния

        public virtual void CreateStateSection()
        {


            // Состояние счетчика
            Meter.AddItem(StateItemCE208iecSTAT.GetItem(900));

            // Регистрация
            Meter.AddItem(StateItemCE208iecRegistr.GetItem(912));
            // Added at top level of the state section, not under a tree node.
            Meter.AddItem(StateDates208IecItem.GetItem(911));

            //-- отображение мгновенных значений
            Meter.AddItem(CurrentState208IecItem.GetItem(10000));

            //-- журнал включения выключения питания
            Meter.AddItem(StateItemCE208iecRegistr.GetElPlItem(904));
        }

        #endregion

        #region Конфигурации

        public virtual void CreateConfigSection()
        {
            // Дата/время
            Meter.AddItem(new CDateTimeCe208Item(100, 3620));

            // Тариф
            Meter.AddItem(new CTarif208Item(101));

            // Лимиты

            Meter.AddItem(new CReleLimitsItem(131));

            // Протокол обмена
            Meter.AddItem(new C208ProtocolItem(102));
            Meter.AddItem(new C208JkiItem(145));
        }

        #endregion

        #region Команды

        public virtual void CreateCommandSection()
        {
            // Выход из полного разрыва цепи СРК
            Meter.AddItem(Commands208Iec.GetCortiItem());

            // Обнуление накапливаемой энергии
            Meter.AddItem(Commands208Iec.GetEnclearItem());

            // Сброс статуса разряда батареи
            Meter.AddItem(Commands208Iec.GetBatItem());

            //Печать щепись счетчика
            Meter.AddItem(Commands208Iec.GetSTAMPItem());

            // Реле потребителя
            Meter.AddItem(Commands208Iec.GetReleItem());

        }

        #endregion

        #region Данные

        public virtual void CreateDataSection()
        {
            // These hold the handles returned by AddTreeItem. Each handle is then passed as the
            // parent group of data items.
            int treeGroup1, treeGroup2, treeGroup3;
            // A single archive reader produces four items, told apart only by their arguments.
            ReadDatace208IecArchiv data;


            //-- мгновенные напряжения
            ReadDataCe208IecCurrent data1;
            ReadData208IecQual data2;
            //------------------
            // Текущие данные

            treeGroup1 = Meter.AddTreeItem(8200, true, -1, TPO.SectionType.DATA);

            //------------------
            // Работы по КЭ

            treeGroup2 = Meter.AddTreeItem(8201, true, -1, TPO.SectionType.DATA);

            //-------------------
            // Квартал и годик

            treeGroup3 = Meter.AddTreeItem(8203, true, -1, TPO.SectionType.DATA);


            // The readers are created after the tree nodes exist, so the handles above are ready
            // when items are added.
            data1 = new ReadDataCe208IecCurrent();

            data2 = new ReadData208IecQual();
            data = new ReadDatace208IecArchiv();

            Meter.AddItem(data1.CreateItem(8, 9360), treeGroup1);
            // The four archive items cover every pairing of 5 or 4 in the third argument with 4 or
            // 3 in the fourth, and all pass false.
            Meter.AddItem(data.CreateItem(12, 9361, 5, 4, false), treeGroup1);

            Meter.AddItem(data.CreateItem(10, 9362, 5, 3, false), treeGroup1);

            Meter.AddItem(data.CreateItem(11, 9363, 4, 4, false), treeGroup1);

            Meter.AddItem(data.CreateItem(9, 9364, 4, 3, false), treeGroup1);

            // The month and day items come from the same current-values reader as item 8.
            Meter.AddItem(data1.CreateItemCurrentMonth(23, 9365), treeGroup1);
            Meter.AddItem(data1.CreateItemCurrentDay(24, 9366), treeGroup1);


            // The quality item is added before the profile items, yet goes to the third tree node
            // while the profiles go to the second.
            Meter.AddItem(data2.CreateItem(16, 9369), treeGroup3);

            // Both profile items come from the archive reader, not the current-values reader.
            Meter.AddItem(data.CreateItemProfile(18, 9367), treeGroup2);
            Meter.AddItem(data.CreateItemProfile25(19, 9368), treeGroup2);

        }

        #endregion
        /// <summary>
        /// Left empty but still required by IMeter, because InitMeter calls every section method.
        /// </summary>
        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            // Each call installs a new time object and replaces any earlier one.
            Meter.Time = new Ce208IecTime();
        }

        public virtual void CreateJournalSection()
        {

            // Journals get indices 0, 1 and 2 and no tree group.
            Meter.AddItem(JJournals208IEC.CreateJournalLogU(0));
            Meter.AddItem(JJournals208IEC.CreateJournalLogProgr(1));
            Meter.AddItem(JJournals208IEC.CreateJournalDKVZ(2));
        }
        #endregion
    }
}
