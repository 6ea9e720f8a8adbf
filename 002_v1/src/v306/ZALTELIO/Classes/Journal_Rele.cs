using TPO;
using TPO.Config;
using TPO.Journal;
using static ce308.Prot;

namespace v2
{
	class Journal_IEC_Rele : Journal_IEC
	{
		public Journal_IEC_Rele(int CaptionID, int SourceID, int codeCaption, string logName, string pointerName, int groupNumbCommand, int depth)
		{

			Init(CaptionID, SourceID);
			list = new JournalEventList();
			list.ClearList();
			this.logName = logName;
			this.pointerName = pointerName;
			this.depth = depth;
			this.codeCaption = codeCaption;
			this.readCSCD = false;
			this.groupNumbCommand = groupNumbCommand;
		}

		public Journal_IEC_Rele()
		{
			list = new JournalEventList();
			list.ClearList();
			this.readCSCD = false;
		}
	}
}
