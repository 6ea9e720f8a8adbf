/*
 * Builds the tariff configuration item: InitTarif registers five editors and adds three groups in
 * order, a GRF group, a season group and a holiday group. The GRF group's 36 parameters use
 * captions 0x136..0x159, and the season and holiday groups pick among them through a list editor
 * built over those same captions. Each group builder gives every parameter as many editors as the
 * group has values, and every parameter also gets a BeforeWrite hook on OnBeforeExecute.
 */
using ce308;
using TPO;
using TPO.Config;

namespace v2
{
    class CTarifItem : ConfigItem
    {
        public CTarifItem(int ID)
        {
            bool flag1 = false;
            try
            {
                this.Init(ID, 0x87a, true);
                this.OldGroup = true;
                this.InitTarif();
                flag1 = true;
            }
            finally
            {
                if (!flag1)
                {
                    this.Dispose(true);
                }
            }
        }

        public unsafe ConfigGroup CreateGroupGRF(int CaptionID, int EditorTime, int EditorTarif)
        {
            ConfigParametr parametr1;
            int num2;
            ConfigGroup group1 = new ConfigGroup(CaptionID);
            // Twelve passes add 24 values in pairs: 0x320 then 0x335, 0x321 then 0x336, up to
            // 0x32b then 0x340.
            for (uint num1 = 0x335; num1 < 0x341; num1 += (uint) 1)
            {
                group1.AddValue((int) (num1 - 0x15));
                group1.AddValue((int) num1);
            }
            // 36 parameters, ids 0x136..0x159, each taking twelve time-and-tariff editor pairs, 24
            // editors in value order.
            for (num2 = 0; num2 < 0x24; num2++)
            {
                parametr1 = new ConfigParametr(num2 + 0x136, 2, -1, "");
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGrfParameter.ReadValue);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGrfParameter.WriteValue);
                parametr1.OnBeforeExecute += new TPO.Config.ConfigParametr.ExecuteValueHandler(CGrfParameter.BeforeWrite);
                for (uint num3 = 12; num3 > 0; num3--)
                {
                    parametr1.AddEditor(EditorTime);
                    parametr1.AddEditor(EditorTarif);
                }
                group1.AddParametr(parametr1);
            }
            return group1;
        }

        public unsafe ConfigGroup CreateGroupHoliday(int CaptionID, int check, int EditorTime, int EditorTarif, int priznak_ID)
        {
            ConfigParametr parametr1;
            ConfigGroup group1 = new ConfigGroup(CaptionID);
            group1.AddValue(0x1773);
            group1.AddValue(0x371);
            group1.AddValue(0x372);
            group1.AddValue(0x37a);
            // 32 parameters, all with id 0x15a and third argument 2; each takes the check, time,
            // tariff and flag editors in that order, one per group value.
            for (uint num1 = 0x20; num1 > 0; num1--)
            {
                parametr1 = new ConfigParametr(0x15a, 2, 2);
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CExdayParam.ReadValue);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CExdayParam.WriteValue);
                parametr1.OnBeforeExecute += new TPO.Config.ConfigParametr.ExecuteValueHandler(CExdayParam.BeforeWrite);
                parametr1.AddEditor(check);
                parametr1.AddEditor(EditorTime);
                parametr1.AddEditor(EditorTarif);
                parametr1.AddEditor(priznak_ID);
                group1.AddParametr(parametr1);
            }
            return group1;
        }

        public unsafe ConfigGroup CreateGroupSeson(int CaptionID, int check, int EditorDT, int EditorGrf)
        {
            int num1;
            ConfigParametr parametr1;
            ConfigGroup group1 = new ConfigGroup(CaptionID);
            group1.AddValue(0x1773);
            // Values are 0x1773 followed by 600..607, nine in all, matching the check editor, the
            // date editor and seven schedule editors of each parameter.
            for (num1 = 0; num1 < 8; num1++)
            {
                group1.AddValue(num1 + 600);
            }
            // Twelve parameters, all with id 0x15a and third argument 1.
            for (uint num2 = 12; num2 > 0; num2--)
            {
                parametr1 = new ConfigParametr(0x15a, 2, 1, "");
                parametr1.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(CSesParameter.ReadValue);
                parametr1.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(CSesParameter.WriteValue);
                parametr1.OnBeforeExecute += new TPO.Config.ConfigParametr.ExecuteValueHandler(CSesParameter.BeforeWrite);
                parametr1.AddEditor(check);
                parametr1.AddEditor(EditorDT);
                for (uint num3 = 7; num3 > 0; num3--)
                {
                    parametr1.AddEditor(EditorGrf);
                }
                group1.AddParametr(parametr1);
            }
            return group1;
        }

        public unsafe void InitTarif()
        {
            int num1;
            int num2;
            ListEditor r1;
            int num3, num4;
            ListEditor r2;
            CheckEditor editor1;
            DateTimeEditor editor2;
            int num5, num6;
            // HH:mm editor for GRF times; the five-entry list that follows maps captions 700..704
            // to 0..4 and serves as the GRF tariff editor.
            DateTimeEditor editor3 = new DateTimeEditor("HH:mm");
            num6 = this.AddEditor(editor3);
            r2 = new ListEditor();
            for (num1 = 0; num1 < 5; num1++)
            {
                r2.AddItem(num1 + 700, (uint) num1);
            }
            num5 = this.AddEditor(r2);
            editor2 = new DateTimeEditor("dd.MM");
            num4 = this.AddEditor(editor2);
            r1 = new ListEditor();
            r1.AddItem(700, 0L);
            // Entry 0 uses caption 700, then the 36 GRF captions follow with values 1..36: 0x136 =
            // 310 gives 310 - 309 = 1, and 0x159 = 345 gives 36.
            for (uint num7 = 0x136; num7 < 0x15a; num7 += (uint) 1)
            {
                r1.AddItem((int) num7, (long) ((ulong) (num7 - 309)));
            }
            num3 = this.AddEditor(r1);
            editor1 = new CheckEditor();
            num2 = this.AddEditor(editor1);
            this.AddGroup(this.CreateGroupGRF(0x373, num6, num5));
            this.AddGroup(this.CreateGroupSeson(0x374, num2, num4, num3));
            // The holiday group receives the dd.MM editor as its EditorTime and the check editor
            // twice, as check and as priznak_ID.
            this.AddGroup(this.CreateGroupHoliday(0x87d, num2, num4, num3, num2));
        }
    }
}
