/*
 * Declares two meter classes, Ce307Iec and Ce207Iec, with identical bodies. Each fills its own
 * TPO_Meter with six info entries, one technological configuration item and a v0 time object.
 * Their state, command, data, function and journal sections are empty. The classes share no code,
 * so a change made to one must be copied to the other to keep them alike. Unlike Ce208Iec, the
 * serial, version and model info items here are built with two constructor arguments.
 */
using TPO;
using Information = TPO.Information;

namespace v3
{
    /// <summary>
    /// Each instance owns a separate TPO_Meter. No state is shared with Ce207Iec.
    /// </summary>
    internal class Ce307Iec : IMeter
    {
        #region IMeter Members
        /// <summary>
        /// Created with the object and replaceable through the setter.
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
            // серийный номер счетчика
            TPO.Information.InfoItem infoItemFWver = new Information.InfoItem(2501, "SNUMB()");
            // This variable holds the serial-number item 2501, filled by GetSnumbPart.
            infoItemFWver.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetSnumbPart);
            Meter.Info.AddInfoItem(infoItemFWver);

            //-- дата программирования 
            TPO.Information.InfoItem infoItemFWdate;
            infoItemFWdate = new Information.InfoItem(2500, "FWDAT()", "");
            // The date, firmware ID and checksum items all use the simple handler with an empty
            // third argument.
            infoItemFWdate.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWdate);

            //-- версия и контрольная сумма прошивки 
            TPO.Information.InfoItem infoItemFWidfw;
            infoItemFWidfw = new Information.InfoItem(4000, "ID_FW()", "");
            infoItemFWidfw.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWidfw);

            //-- Контрольная сумма прошивки 
            TPO.Information.InfoItem infoItemFWCS;
            infoItemFWCS = new Information.InfoItem(4001, "SCSD_()", "");
            infoItemFWCS.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWCS);  
            
            //---------------------------------------
            {
                //-- версия ПО
                TPO.Information.InfoItem infoItem1 = new Information.InfoItem(2502, "SNUMB()");
                // Sends the same "SNUMB()" request as item 2501 but attaches GetTechPart, so it
                // shows a different value from the same kind of reply.
                infoItem1.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetTechPart);
                Meter.Info.AddInfoItem(infoItem1);
            }

            {
                //-- модель счетчика
                TPO.Information.InfoItem infoItem = new Information.InfoItem(7949, "MODEL()");
                // The model is read through the InfoMODELSPODES handler, not the IEC model handler
                // that Ce208Iec uses.
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoMODELSPODES.SetReadValue);
                Meter.Info.AddInfoItem(infoItem);
            }
        }

        #endregion

        #region Состояния

        /// <summary>
        /// Empty sections add nothing to Meter but must exist because IMeter requires them.
        /// </summary>
        public virtual void CreateStateSection()
        {
        }

        #endregion

        #region Конфигурации

        public virtual void CreateConfigSection()
        {
            // Ce207Iec adds this same item with the same ID.
            Meter.AddItem(new v1.TechnolSpodes307Item(151));
        }

        #endregion

        #region Команды

        public virtual void CreateCommandSection()
        {
        }

        #endregion

        #region Данные

        public virtual void CreateDataSection()
        {


        }

        #endregion

        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            // The time object comes from v0.TimeDLMSv1, not an IEC-specific time class.
            Meter.Time = new v0.TimeDLMSv1();
        }

        public virtual void CreateJournalSection()
        {
        }

        #endregion
    }
    /// <summary>
    /// Declared without an access modifier, which makes a top-level class internal like Ce307Iec.
    /// Its body matches Ce307Iec line for line.
    /// </summary>
    class Ce207Iec : IMeter
    {
        #region IMeter Members
        /// <summary>
        /// Its own TPO_Meter instance, separate from any Ce307Iec instance.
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
            // серийный номер счетчика
            TPO.Information.InfoItem infoItemFWver = new Information.InfoItem(2501, "SNUMB()");
            // Serial number through GetSnumbPart, as in Ce307Iec.
            infoItemFWver.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetSnumbPart);
            Meter.Info.AddInfoItem(infoItemFWver);

            //-- дата программирования 
            TPO.Information.InfoItem infoItemFWdate;
            infoItemFWdate = new Information.InfoItem(2500, "FWDAT()", "");
            // Firmware date read with the simple handler.
            infoItemFWdate.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWdate);

            //-- версия и контрольная сумма прошивки 
            TPO.Information.InfoItem infoItemFWidfw;
            infoItemFWidfw = new Information.InfoItem(4000, "ID_FW()", "");
            // Firmware ID read with the simple handler.
            infoItemFWidfw.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWidfw);

            //-- Контрольная сумма прошивки 
            TPO.Information.InfoItem infoItemFWCS;
            infoItemFWCS = new Information.InfoItem(4001, "SCSD_()", "");
            // Firmware checksum read with the simple handler.
            infoItemFWCS.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(TPO.Information.InfoItem.OnSetReadValueSimple);
            Meter.Info.AddInfoItem(infoItemFWCS);  
            
            //---------------------------------------
            {
                //-- версия ПО
                TPO.Information.InfoItem infoItem1 = new Information.InfoItem(2502, "SNUMB()");
                // Same request string as item 2501, with a different handler.
                infoItem1.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoSnumb.GetTechPart);
                Meter.Info.AddInfoItem(infoItem1);
            }

            {
                //-- модель счетчика
                TPO.Information.InfoItem infoItem = new Information.InfoItem(7949, "MODEL()");
                // Same model handler as Ce307Iec.
                infoItem.OnSetReadValue += new TPO.Information.InfoItem.SetReadInfoValueHandler(v1.InfoMODELSPODES.SetReadValue);
                Meter.Info.AddInfoItem(infoItem);
            }
        }

        #endregion

        #region Состояния

        public virtual void CreateStateSection()
        {
        }

        #endregion

        #region Конфигурации

        public virtual void CreateConfigSection()
        {
            // Same technological item and ID as Ce307Iec.
            Meter.AddItem(new v1.TechnolSpodes307Item(151));
        }

        #endregion

        #region Команды

        public virtual void CreateCommandSection()
        {
        }

        #endregion

        #region Данные

        public virtual void CreateDataSection()
        {


        }

        #endregion

        public virtual void CreateFuncSection()
        {
        }

        public virtual void CreateTimeSection()
        {
            // Same time class as Ce307Iec.
            Meter.Time = new v0.TimeDLMSv1();
        }

        public virtual void CreateJournalSection()
        {
        }

        #endregion
    }
}
