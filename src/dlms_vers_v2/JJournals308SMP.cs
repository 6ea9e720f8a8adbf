/*
 * Builds Ce308Smp's only journal: a JJournal for idItem with two text-box event values, 8159 and
 * 8161, fed by a Journal_308SMP source created from 8158 and 56.
 */
using TPO.Journal;

namespace dlms_vers_v2
{
    class JJournals308SMP
    {
        public static JJournal CreateJournalSmp(int idItem)
        {
            JJournal       _jj    = new JJournal(idItem, 8158, true);
            JEventValue    _event = new JEventValue(8159,"", JEventValue.ViewerTypes.StringTextBox);
            JEventValue    _not   = new JEventValue(8161,"", JEventValue.ViewerTypes.StringTextBox);

            _jj.AddJEventValue(_event);
            _jj.AddJEventValue(_not);
            _jj.AddJSource(new Journal_308SMP(8158, 56));

            return _jj;
        }
    }
}
