/*
 * Builds two configuration groups for the relay-limits item. Each group holds one byte parameter
 * that is read and written through CGeneralParametr and edited by a combo: RLOFF uses a bit combo
 * of five conditions, and RLMOD uses a list of two values. Each editor is registered on the item
 * with AddEditor first, and the number it returns is then attached to the parameter.
 */
using TPO;
using TPO.Config;

namespace v2
{
    unsafe partial class CReleLimitsItem
    {
        // Условия отключения реле: битовая маска RLOFF (превышение мощности, превышение энергии, напряжение выше
        // и ниже предела, магнитное поле)
        private ConfigGroup CreateOffReleGroup()
        {
            ConfigGroup Group = new ConfigGroup(9104);
            Group.AddValue(6002);

            // Five items with captions 9110 to 9114, as many as the conditions listed above; every
            // item is added with value 1.
            CBitValueCombo reasons = new CBitValueCombo();
            for (int i = 0; i < 5; i++)
            {
                reasons.AddItem(9110 + i, 1);
            }
            int editReasons = AddEditor(reasons);

            ConfigParametr param = new ConfigParametr(9105, (byte)UNITS.BYTE, -1, "RLOFF");
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            param.AddEditor(editReasons);
            Group.AddParametr(param);
            return Group;
        }

        // Особый режим реле: включение после отключения кнопкой (0) или автоматически (1), RLMOD
        private ConfigGroup CreateEspecGroup()
        {
            ConfigGroup Group = new ConfigGroup(9108);
            Group.AddValue(6002);

            CValueCombo mode = new CValueCombo();
            // The stored value is 0 for caption 9115 and 1 for caption 9116, the two modes
            // described above.
            mode.AddItem(9115, 0);
            mode.AddItem(9116, 1);
            int editMode = AddEditor(mode);

            ConfigParametr param = new ConfigParametr(9109, (byte)UNITS.BYTE, -1, "RLMOD");
            param.OnRead += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.ReadValue);
            param.OnWrite += new ConfigParametr.ExecuteValueHandler(CGeneralParametr.WriteValue);
            param.AddEditor(editMode);
            Group.AddParametr(param);
            return Group;
        }
    }
}
