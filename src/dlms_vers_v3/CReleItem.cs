/*
 * Defines the relay configuration item as four groups. They cover the relay control drive, the
 * relay mode, two interface modes that share one OBIS object, and six event settings with on/off
 * choices. Every parameter runs CheckReleАvailability before it is read or executed, and each
 * group repeats the relay name column 6002.
 */
using System;
using TPO;
using TPO.Config;
using dlms_vers_v1;
using dlms_vers;

namespace dlms_vers_v3
{
    unsafe class CReleItem : ConfigItem
    {
        public CReleItem(int idItem)
        {
            Init(idItem, 10704, true);

            ConfigParametr param;
            ConfigParametr param2;

            ConfigGroup gr = new ConfigGroup(10635);
            AddGroup(gr);

            gr.AddValue(6002); // наименование реле


            // Caption 10636 sends 1 and caption 10637 sends 2. The dropdown has no entry for 0.
            DropDownEditor releDriveEditor = new DropDownEditor();
            releDriveEditor.AddItem(10636, 1);
            releDriveEditor.AddItem(10637, 2);
            int releDriveEdit = AddEditor(releDriveEditor);


            // Read and written as an unsigned8 value of a class 1 object through ReleParameters.
            param = new ConfigParametr( 10635, ParameterAccessType.ReadWrite, -1, "0.0.135.170.4.255");
            param.OnBeforeExecute += ReleParameters.CheckReleАvailability;
            param.OnBeforeRead += ReleParameters.CheckReleАvailability;
            param.OnRead += ReleParameters.IC1Unsigned8ReadValue;
            param.OnWrite += ReleParameters.IC1Unsigned8WriteValue;
            param.AddEditor(releDriveEdit);
            gr.AddParametr(param);



            ConfigGroup gr2 = new ConfigGroup(10705);
            AddGroup(gr2);

            gr2.AddValue(6002); // наименование реле

            // статус реле срез (прогр)
            DropDownEditor releModeEditor = new DropDownEditor();
            // Captions 10760 to 10766 map to the modes 0 to 6.
            for (int i = 0; i < 7; ++i)
            {
                releModeEditor.AddItem(i + 10760,i);
            }
            int releModeEdit = AddEditor(releModeEditor);

            // Unlike the drive parameter, the mode parameters pass 0 rather than -1 as the third
            // constructor argument.
            param2 = new ConfigParametr(10711,  ParameterAccessType.ReadWrite, 0, "0.0.96.3.10.255");
            param2.OnBeforeExecute += ReleParameters.CheckReleАvailability;
            param2.OnBeforeRead += ReleParameters.CheckReleАvailability;
            param2.OnRead += ReleParameters.ReadReleModeValueExp;
            param2.OnWrite += ReleParameters.WriteReleModeValueExp;
            param2.AddEditor(releModeEdit);
            gr2.AddParametr(param2);

            // статус реле интерфейсы
            ConfigGroup gr3 = new ConfigGroup(10698);
            AddGroup(gr3);

           
            DropDownEditor releM1ModeEditor = new DropDownEditor();
            // Captions 10701 to 10703 map to the values 0 to 2.
            for (int i = 0; i < 3; ++i)
            {
                releM1ModeEditor.AddItem(i + 10701, i);
            }

            int releM1ModeEdit = AddEditor(releM1ModeEditor);

            DropDownEditor releM2ModeEditor = new DropDownEditor();
            // Captions 10712 to 10714 map to the values 0 to 2.
            for (int i = 0; i < 3; ++i)
            {
                releM2ModeEditor.AddItem(i + 10712, i);
            }

            int releM2ModeEdit = AddEditor(releM2ModeEditor);

            gr3.AddValue(6002); // наименование реле

            // This parameter and the next use the same OBIS object and the same read and write
            // handlers. They differ only in caption id and dropdown.
            param = new ConfigParametr(10699, ParameterAccessType.ReadWrite, 0, "0.0.96.3.10.255");
            param.OnBeforeExecute += ReleParameters.CheckReleАvailability;
            param.OnBeforeRead += ReleParameters.CheckReleАvailability;
            param.OnRead += ReleParameters.ReadReleModeValue2;
            param.OnWrite += ReleParameters.WriteReleModeValue2;
            param.AddEditor(releM1ModeEdit);
            gr3.AddParametr(param);

            param2 = new ConfigParametr(10700, ParameterAccessType.ReadWrite, 0, "0.0.96.3.10.255");
            param2.OnBeforeExecute += ReleParameters.CheckReleАvailability;
            param2.OnBeforeRead += ReleParameters.CheckReleАvailability;
            param2.OnRead += ReleParameters.ReadReleModeValue2;
            param2.OnWrite += ReleParameters.WriteReleModeValue2;
            param2.AddEditor(releM2ModeEdit);
            gr3.AddParametr(param2);
            

            // события вкл. выкл.

            ConfigGroup gr1 = new ConfigGroup(10608);
            AddGroup(gr1);

            gr1.AddValue(10630);
            gr1.AddValue(10631);

            //Для отображения текста сообщений
            DropDownEditor eventDruve = new DropDownEditor();
            eventDruve.AddItem(10603, 0);
            eventDruve.AddItem(10604, 1);
            int eventDruveEdit = AddEditor(eventDruve);

            String[] msgRele = 
            {
  
                "0.0.17.0.0.255",
                "0.0.17.0.1.255",
                "0.0.17.0.2.255",
                "0.0.17.0.3.255",
                "0.0.17.0.4.255",
                "0.0.17.0.5.255"
            };        
            // Parameter ids 10609 to 10614 use msgRele[0..5] in order. Each gets the dropdown
            // twice, giving two values to match the column captions 10630 and 10631.
            for (int i = 0; i < 6; ++i)
            {
                param = new ConfigParametr(i + 10609, ParameterAccessType.ReadWrite, -1,msgRele[i]);
                param.OnBeforeExecute += ReleParameters.CheckReleАvailability;
                param.OnBeforeRead += ReleParameters.CheckReleАvailability;
                param.OnRead += ReleParameters.ReadEventsValues;
                param.OnWrite += ReleParameters.WriteEventsValue;
                param.AddEditor(eventDruveEdit);
                param.AddEditor(eventDruveEdit);
                gr1.AddParametr(param);
            }
        }
    }
}
