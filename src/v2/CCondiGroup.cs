/*
 * Builds configuration groups for the interface, protocol and display items. CCondiGroup.Create
 * makes a group holding one byte parameter, CONDI, edited through a bit combo with four items and
 * read and written by the CGeneralParametr handlers. Each of the four item classes adds its own
 * group through AddCondiGroup. CInterfaceItem also builds a general exchange group with ORATE,
 * ACTIV, IDPAS, PASSW and LPACK, each tied to its own editor. IDPAS and PASSW also get a
 * before-execute check.
 */
using TPO;
using TPO.Config;

namespace v2
{
    // Группа условий CONDI (пункты интерфейсов, протокола и ЖКИ): слово условий счётчика - битовая маска
    unsafe static class CCondiGroup
    {
        public static ConfigGroup Create(ConfigItem item)
        {
            ConfigGroup Group = new ConfigGroup(9320);
            Group.AddValue(6002);

            CBitValueCombo conditions = new CBitValueCombo();
            // The four bit items use captions 9322..9325, and each is added with 1.
            for (int i = 0; i < 4; i++)
            {
                conditions.AddItem(9322 + i, 1);
            }
            // The editor is registered on the owning item, and the id it returns ties that editor
            // to the parameter below.
            int ControlID = item.AddEditor(conditions);

            ConfigParametr Parametr = new ConfigParametr(9321, (byte)UNITS.BYTE, -1, "CONDI");
            Parametr.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            Parametr.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            Parametr.AddEditor(ControlID);
            Group.AddParametr(Parametr);
            return Group;
        }
    }

    partial class C208JkiItem
    {
        private void AddCondiGroup()
        {
            // Each call creates a new group, and the item is passed in so the editor is registered
            // on that item.
            AddGroup(CCondiGroup.Create(this));
        }
    }

    partial class C208ProtocolItem
    {
        private void AddCondiGroup()
        {
            AddGroup(CCondiGroup.Create(this));
        }
    }

    partial class CJkiItem
    {
        private void AddCondiGroup()
        {
            AddGroup(CCondiGroup.Create(this));
        }
    }

    unsafe partial class CInterfaceItem
    {
        private void AddCondiGroup()
        {
            AddGroup(CCondiGroup.Create(this));
        }

        // Общие параметры обмена: скорость оптопорта, пакет тарифов, идентификатор, пароль, таймаут пакета
        private void AddGeneralGroup()
        {
            ConfigGroup Group = new ConfigGroup(4100);
            // The group is added to the item before it is filled, and parameters added afterwards
            // go into the same group object.
            AddGroup(Group);
            Group.AddValue(6002);

            CValueCombo comboTimeRate = new CValueCombo();
            // Eight rate choices are added, with captions 4170..4177 and values 0..7.
            for (int i = 0; i < 8; ++i)
            {
                comboTimeRate.AddItem(4170 + i, i);
            }
            int ControlID = AddEditor(comboTimeRate);
            // The editor ranges are 0..21 for IDPAS, 1..8 for PASSW, 30..230 for LPACK and 3..255
            // for ACTIV.
            int editID = AddEditor(new CIdpasEditor(0, 21));
            int editPasw = AddEditor(new CPasswordEditor(1, 8));
            int editTimeOut = AddEditor(new CLongNumEditor(30, 230));
            int editPackTarif = AddEditor(new CLongNumEditor(3, 255));

            ConfigParametr parOrate = new ConfigParametr(4132, (byte)UNITS.BYTE, -1, "ORATE");
            parOrate.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parOrate.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parOrate.AddEditor(ControlID);
            Group.AddParametr(parOrate);

            ConfigParametr parActiv = new ConfigParametr(2680, (byte)UNITS.BYTE, -1, "ACTIV");
            parActiv.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parActiv.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            // ACTIV uses the editor created as editPackTarif, with range 3..255.
            parActiv.AddEditor(editPackTarif);
            Group.AddParametr(parActiv);

            ConfigParametr parProt = new ConfigParametr(2683, (byte)UNITS.BYTE, -1, "IDPAS");
            parProt.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parProt.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            // Besides the read and write handlers, IDPAS runs CGeneralParametr.BeforeWriteIdpas as
            // its before-execute step.
            parProt.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.BeforeWriteIdpas);
            parProt.AddEditor(editID);
            Group.AddParametr(parProt);

            // PASSW is the only parameter in this group with STRING units, and it is checked by
            // BeforeWritePassw.
            ConfigParametr parPassw = new ConfigParametr(6507, (byte)UNITS.STRING, -1, "PASSW");
            parPassw.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parPassw.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            parPassw.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.BeforeWritePassw);
            parPassw.AddEditor(editPasw);
            Group.AddParametr(parPassw);

            ConfigParametr parTimeOut = new ConfigParametr(2686, (byte)UNITS.BYTE, -1, "LPACK");
            parTimeOut.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            parTimeOut.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            // LPACK uses the editor created as editTimeOut, with range 30..230.
            parTimeOut.AddEditor(editTimeOut);
            Group.AddParametr(parTimeOut);
        }
    }
}
