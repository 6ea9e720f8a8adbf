/*
 * Builds the active and passive variants of a profile configuration item. Both factories register
 * the same editors in the same order, then add three groups each. The active item gets read-only
 * groups for the last activation date, the TAVER value and six profile entries. The passive item
 * gets a read/write activation group, plus write-only TAVER and profile groups with a
 * before-execute handler on the profile parameters. AddEditor returns the editor IDs that the
 * group builders take, so editors must exist before the groups that reference them.
 */
using System.Windows.Forms;
using TPO;
using TPO.Config;

namespace dlms_vers_v1
{
    partial class CPrfItem : ConfigItem
    {

        /// <summary>
        /// Only registers the item. The caption comes first in this constructor's parameters, but
        /// Init takes the ID first. On failure, the finally block disposes the item and the
        /// exception propagates.
        /// </summary>
        public CPrfItem(int captionID, int idItem)
        {
            bool flag = false;
            try
            {
                base.Init(idItem, captionID, true);
                flag = true;
            }
            finally
            {


                if (!flag)
                {

                    base.Dispose(true);
                }
            }
        }

        public static CPrfItem CreateActiveItem(int captionID, int idItem)
        {
            CPrfItem item = new CPrfItem(captionID, idItem);
            int sesonDateEditorId;
            int eCondProf_ID;
            int ePhase_ID;
            int ePrfName_ID;
            int eTAVER_ID;
            // The ID from AddEditorActivateNow is discarded here, but the call keeps the editor
            // registration order identical to CreatePassiveItem.
            item.AddEditorActivateNow();
            sesonDateEditorId = item.AddEditor(new DateTimeEditor("dd.MM.yy"));
            eTAVER_ID = item.AddEditorTaver();
            ePrfName_ID = item.AddEditorPrfName();
            ePhase_ID = item.AddEditorPhase();
            eCondProf_ID = item.AddEditorCond();

            // On the active item, the date editor serves only the read-only last-activation group,
            // and every group built here has read-only parameters.
            item.AddGroup(item.CreateGroupReadDataLastActivate(sesonDateEditorId));
            item.AddGroup(item.CreateGroupTAVERActive(eTAVER_ID));
            item.AddGroup(item.CreateGroupPRFActive(ePrfName_ID,
                                                    ePhase_ID,
                                                    eCondProf_ID));
            return item;
        }

        public static CPrfItem CreatePassiveItem(int captionID, int idItem)
        {
            CPrfItem item = new CPrfItem(captionID, idItem);
            int sesonDateEditorId;
            int aIdEditor;
            int eCondProf_ID;
            int ePhase_ID;
            int ePrfName_ID;
            int eTAVER_ID;

            // Here the list editor and the date editor both feed CreateGroupActivate.
            aIdEditor = item.AddEditorActivateNow();
            sesonDateEditorId = item.AddEditor(new DateTimeEditor("dd.MM.yy"));
            eTAVER_ID = item.AddEditorTaver();
            ePrfName_ID = item.AddEditorPrfName();
            ePhase_ID = item.AddEditorPhase();
            eCondProf_ID = item.AddEditorCond();

            item.AddGroup(item.CreateGroupActivate(sesonDateEditorId, aIdEditor));
            item.AddGroup(item.CreateGroupTAVERPassive(eTAVER_ID));
            item.AddGroup(item.CreateGroupPRFPassive(ePrfName_ID,
                                                    ePhase_ID,
                                                    eCondProf_ID));
            return item;
        }


        /// <summary>
        /// Two entries with values 0 and 1, unlike the three-entry list in CActivateTarifItem.
        /// </summary>
        int AddEditorActivateNow()
        {
            TPO.Config.ListEditor week_day = new TPO.Config.ListEditor();
            week_day.AddItem(4635, 0L);
            week_day.AddItem(4636, 1L);
            return AddEditor(week_day);
        }

        int AddEditorActivateDate()
        {
            return AddEditor(new DateTimeEditor("dd.MM.yy"));
        }


        /// <summary>
        /// This editor is the second editor of every profile parameter, between the name and
        /// condition editors.
        /// </summary>
        int AddEditorPhase()
        {
            TPO.Config.ListEditor pEditor = new TPO.Config.ListEditor();
            pEditor.AddItem(1215, 0L);
            pEditor.AddItem(1216, 1L);
            pEditor.AddItem(1219, 2L);
            return AddEditor(pEditor);
        }

        /// <summary>
        /// Same captions as CreateGroupTAVERPassive; only the access type and the handlers differ.
        /// </summary>
        unsafe TPO.Config.ConfigGroup CreateGroupTAVERActive(int eTAVER_ID)
        {
            ConfigParametr data;
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(4520);

            grp.AddValue(6002);

            data = new TPO.Config.ConfigParametr(4305, ParameterAccessType.Read, -1);
            data.OnRead += new ConfigParametr.ExecuteValueHandler(ReadTaverValue);
            data.AddEditor(eTAVER_ID);

            grp.AddParametr(data);
            return grp;
        }

        unsafe TPO.Config.ConfigGroup CreateGroupTAVERPassive(int eTAVER_ID)
        {
            ConfigParametr data;
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(4520);
            grp.AddValue(6002);

            // Write access, yet ReadTaverValue is attached as a read handler alongside
            // WriteTaverValue.
            data = new ConfigParametr(4305, ParameterAccessType.Write, -1);
            data.OnRead += new ConfigParametr.ExecuteValueHandler(ReadTaverValue);
            data.OnWrite += new ConfigParametr.ExecuteValueHandler(WriteTaverValue);
            data.AddEditor(eTAVER_ID);

            grp.AddParametr(data);
            return grp;
        }

        /// <summary>
        /// Six read-only parameters with captions 4510 to 4515. Each has the name, phase and
        /// condition editors in that order, and the group declares three value captions.
        /// </summary>
        private unsafe TPO.Config.ConfigGroup CreateGroupPRFActive(int eNameProf_ID, int eIdFaz_ID, int eCondProf_ID)
        {
            ConfigParametr data;
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(4364);
            grp.AddValue(4361);
            grp.AddValue(4389);
            grp.AddValue(4363);

            for (int i = 0; i < 6; ++i)
            {
                data = new TPO.Config.ConfigParametr((int)(i + 4510), ParameterAccessType.Read, 0);
                data.OnRead += new ConfigParametr.ExecuteValueHandler(ReadPrfValue);
                data.AddEditor(eNameProf_ID);
                data.AddEditor(eIdFaz_ID);
                data.AddEditor(eCondProf_ID);
                grp.AddParametr(data);
            }
            return grp;
        }

        unsafe TPO.Config.ConfigGroup CreateGroupPRFPassive(int eNameProf_ID, int eIdFaz_ID, int eCondProf_ID)
        {
            ConfigParametr data;
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(4364);
            grp.AddValue(4361);
            grp.AddValue(4389);
            grp.AddValue(4363);

            // Same six captions as the active group, but write-only, with WritePrfValue,
            // BeforeWritePrfValue and no read handler.
            for (int i = 0; i < 6; ++i)
            {
                data = new TPO.Config.ConfigParametr((int)(i + 4510), ParameterAccessType.Write, 0);
                data.OnWrite += new ConfigParametr.ExecuteValueHandler(WritePrfValue);
                data.OnBeforeExecute += new ConfigParametr.ExecuteValueHandler(BeforeWritePrfValue);
                data.AddEditor(eNameProf_ID);
                data.AddEditor(eIdFaz_ID);
                data.AddEditor(eCondProf_ID);

                grp.AddParametr(data);
            }
            return grp;
        }

        /// <summary>
        /// Shares group caption 450 with CreateGroupActivate. Only active items get this group,
        /// with its one read-only parameter bound to "0.0.96.2.1.255".
        /// </summary>
        private unsafe TPO.Config.ConfigGroup CreateGroupReadDataLastActivate(int editorTime)
        {
            TPO.Config.ConfigParametr data;
            TPO.Config.ConfigGroup grp = new TPO.Config.ConfigGroup(450);
            grp.AddValue(451);
            data = new TPO.Config.ConfigParametr(4632, ParameterAccessType.Read, -1, "0.0.96.2.1.255");

            data.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(ReadDataLastActivate);

            data.AddEditor(editorTime);

            grp.AddParametr(data);
            return grp;
        }

        /// <summary>
        /// Read/write parameter bound to "0.0.96.2.6.255". The list editor is attached before the
        /// date editor, as in CActivateTarifItem's activation group.
        /// </summary>
        private unsafe TPO.Config.ConfigGroup CreateGroupActivate(int editorTime, int activEditor_ID)
        {
            TPO.Config.ConfigParametr cConfigParametr;
            TPO.Config.ConfigGroup cGrp = new TPO.Config.ConfigGroup(450);
            cGrp.AddValue(4634);
            cGrp.AddValue(451);

            cConfigParametr = new TPO.Config.ConfigParametr(4633, ParameterAccessType.ReadWrite, -1, "0.0.96.2.6.255");
            cConfigParametr.OnRead += new TPO.Config.ConfigParametr.ExecuteValueHandler(ReadActivate);
            cConfigParametr.OnWrite += new TPO.Config.ConfigParametr.ExecuteValueHandler(WriteActivate);

            cConfigParametr.AddEditor(activEditor_ID);
            cConfigParametr.AddEditor(editorTime);



            cGrp.AddParametr(cConfigParametr);
            return cGrp;
        }
    }
}
