/*
 * Builds one configuration item with a single group of 32 parameters, each carrying 16 pairs of a
 * time editor ("HH:mm") and a nine-entry list editor. The two editors are registered once on the
 * item, and every parameter refers to them by the indices AddEditor returned. tarificationNumb
 * picks the access type and the read handler: zero gives active access with ReadActivValue, and
 * any other value gives passive-read/active-write with ReadPasivValue. Write and before-execute
 * handlers are the same in both cases.
 */
using TPO;
using TPO.Config;

namespace dlms_vers_v1
{
    class CGrfItem : ConfigItem
    {
        int tarificationNumb;

        unsafe public CGrfItem(int ID, int tarificationNumb)
        {
            // bNoAbort becomes true only after the group is added, so an exception at any earlier
            // step leaves it false and the finally block disposes the partly built item.
            bool bNoAbort = false;
            try
            {
                this.tarificationNumb = tarificationNumb;

                Init(ID, 883, true);

                ConfigParametr confParam;

                int dateEditor, gridDatEditor;
                ConfigGroup confGroup;

                DateTimeEditor dateTimeEditor = new DateTimeEditor("HH:mm");
                dateEditor = AddEditor(dateTimeEditor);

                ListEditor wOwner;
                wOwner = new ListEditor();
                for (int i = 0; i < 9; i++)
                {
                    // The list maps caption IDs 700..708 to stored values 0..8.
                    wOwner.AddItem(i + 700, i);
                }
                gridDatEditor = AddEditor(wOwner);

                confGroup = new ConfigGroup(883);
                int valueDivide = 821;

                // Each pass adds two values, valueDivide - 21 and then valueDivide, before
                // incrementing: i=0 adds 800 and 821, and i=15 adds 815 and 836, so the group gets
                // 32 values in all.
                for (int i = 0; i < 16; i++)
                {
                    confGroup.AddValue( valueDivide - 21);
                    confGroup.AddValue(valueDivide++);
                   
                }

                for (int i = 0; i < 32; i++)
                {
                   
                    ParameterAccessType ParAccessType;
                    if (tarificationNumb != 0)
                    {
                        ParAccessType = ParameterAccessType.PASSIVE_READ_ACTIVE_WRITE; //Чтeниe пacсивныx
                    }
                    else
                    {
                        ParAccessType = ParameterAccessType.ACTIVE;  //Чтeниe aктивныx
                    }

                    confParam = new ConfigParametr(346, ParAccessType, 0);
                    if (tarificationNumb == 0)
                    {
                        confParam.OnRead += new ConfigParametr.ExecuteValueHandler(CGrfParameter.ReadActivValue);
                    }
                    else
                    {
                        confParam.OnRead += new ConfigParametr.ExecuteValueHandler(CGrfParameter.ReadPasivValue);
                    }
                    confParam.OnWrite += new ConfigParametr.ExecuteValueHandler(CGrfParameter.WriteValue);
                    confParam.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CGrfParameter.BeforeWrite);

                    // All 32 parameters share the same two editor indices, 16 times each, so
                    // changing either editor affects every slot of every parameter.
                    for (int t = 0; t < 16; t++)
                    {
                        confParam.AddEditor(dateEditor);
                        confParam.AddEditor(gridDatEditor);

                    }
                    confGroup.AddParametr(confParam);
                }

                AddGroup(confGroup);
                bNoAbort = true;
            }
            finally
            {
                if (!bNoAbort)
                    Dispose(true);
            }

        }
    }
}
