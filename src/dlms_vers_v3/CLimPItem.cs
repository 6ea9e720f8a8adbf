/*
 * Defines the configuration item for interface and threshold settings. It has three groups: a main
 * group of four parameters for the 0.0.17.0.x.255 objects, a threshold group of six parameters
 * with two integer fields each, and a measurement group with one register shown to one decimal
 * place. Editors are registered on the item first, and parameters refer to them by the index
 * AddEditor returns.
 */
using System;
using TPO.Config;
using dlms_vers_v1;


namespace dlms_vers_v3
{
    unsafe class CLimUItem : ConfigItem
    {
        public CLimUItem(int idItem)
        {
            Init(idItem, 10655, true);

            ConfigParametr param;
            ConfigGroup gr;
            String[] strArray = new String[]{

                    "0.0.17.0.0.255" , "0.0.17.0.1.255", 
                    "0.0.17.0.2.255" ,"0.0.17.0.3.255" ,
                    "0.0.17.0.4.255" ,"0.0.17.0.5.255"
                };

            // Parameter i of the main group uses entry i, so the objects come in the order .0, .5,
            // .1, .2 rather than in numeric order.
            String[] strPortArray = new String[] { 
                    
                    "0.0.17.0.0.255" , "0.0.17.0.5.255", 
                    "0.0.17.0.1.255" ,"0.0.17.0.2.255"   
                };



            ConfigParametr paramNap;
            ConfigGroup gr3;

            DoubleUpDownEditor mask = new DoubleUpDownEditor(0, 0x7fffffff, "F2");
            AddEditor(mask);

            // The integer range is 0 to 0x7fffffff, that is, 0 to 2147483647.
            IntegerEditor editor = new IntegerEditor(0, 0x7fffffff);
            int integer = AddEditor(editor);

            // Used only by the two read-only parameters, which are shown as unsigned values from 0
            // to 20.
            UnsignedEditor editor1 = new UnsignedEditor(0, 20);
            int opSwitch = AddEditor(editor1);

            ////////////////////////--------------------------Главная группа--------------
            gr = new ConfigGroup(10641);
            AddGroup(gr);

            gr.AddValue(6002);

            
            // Captions run from 10642 to 10645. Parameters 0 and 1 can be read and written as
            // integers through the normal-value handlers. Parameters 2 and 3 are read-only, read
            // as strings and get no write handler.
            for (int i = 0; i < 4; ++i)
            {
                
                ParameterAccessType onParam;

                if (i > 1)
                {
                    onParam = ParameterAccessType.ReadOnly;
                }
                else
                {
                    onParam = ParameterAccessType.ReadWrite;
                }

                param = new ConfigParametr( i + 10642, onParam, -1, strPortArray[i] );
                if (i < 1)
                {
                    param.AddEditor(integer);
                    param.OnRead += LimPParam.ReadNormalValue;
                    param.OnWrite += LimPParam.WriteNormalValue;
                }
                else
                {
                    if (i < 2)
                    {
                        param.AddEditor(integer);
                        param.OnRead += LimPParam.ReadNormalValue;
                        param.OnWrite += LimPParam.WriteNormalValue;
                    }

                    else
                    {
                        param.OnRead += LimPParam.ReadNormalValueString;
                        param.AddEditor(opSwitch); 
                    }

                }

                gr.AddParametr(param);
            }



            ////////////////////////--------------------------Группа пороговых значений--------------
            ConfigGroup gr1 = new ConfigGroup(10646);
            AddGroup(gr1);

            gr1.AddValue(10647);
            gr1.AddValue(10648);


            // Parameter ids run from 10720 to 10725 over strArray[0..5]. Each parameter gets the
            // integer editor twice, which gives two values per parameter to match the two column
            // captions 10647 and 10648.
            for (int i = 0; i < 6; ++i)
            {
                paramNap = new ConfigParametr(i + 10720, ParameterAccessType.ReadWrite, -1, strArray[i]);
                paramNap.OnRead += LimPParam.ReadThresholdValue;
                paramNap.OnWrite += LimPParam.WriteThresholdValue;
                paramNap.AddEditor(integer);
                paramNap.AddEditor(integer);
                gr1.AddParametr(paramNap);
            }


            ////////////////////////--------------------------Группа параметров измерений-------------


            DoubleUpDownEditor mask1 = new DoubleUpDownEditor(0, 0x7fffffff, "F1");
            int editor1_1 = AddEditor(mask1);

            gr3 = new ConfigGroup(10686);
            AddGroup(gr3);

            gr3.AddValue(6002);

            // The parameter id is the same as its group caption. The register is read and written
            // through the class 3 handlers.
            param = new ConfigParametr(10686, ParameterAccessType.ReadWrite, -1, "1.0.131.35.0.255");
            param.OnRead += IC3Parametr.ReadValue;
            param.OnWrite += IC3Parametr.WriteValue;
            param.AddEditor(editor1_1);
            gr3.AddParametr(param);

        }
         
    }

}
