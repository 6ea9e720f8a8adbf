using System.Timers;

namespace TPO
{    
    //Secton

    public delegate void InitSectionHandler(object sender); 
    
    /// <summary>
    /// Values are implicit from 0 in declaration order, so inserting or reordering members changes
    /// their numbers.
    /// </summary>
    public enum SectionType {COMMAND, CONFIG, STATE, DATA, JOURNAL, FUNCTION};

    /// <summary>
    /// Numbered from 0 in order, so TREE is 0 and PAGE is 1.
    /// </summary>
    public enum ItemType {TREE, PAGE};

    /// <summary>
    /// Each Create method asks the library to build one section of the meter.
    /// </summary>
    internal interface IMeter
    {
        TPO_Meter Meter { get; set; }

        //Указание библиотеке для создания SectionInfo элемент
        void CreateInfoSection();
        //Указание библиотеке для создания SectionState элемент
        void CreateStateSection();
        //Указание библиотеке для создания SectionConfig элемент
        void CreateConfigSection();
        //Указание библиотеке для создания SectionCommand элемент
        void CreateCommandSection();
        //Указание библиотеке для создания SectionData элемент
        void CreateDataSection();
        //Указание библиотеке для создания SectionFunc элемент
        void CreateFuncSection();
        //Указание библиотеке для создания SectionTime элемент
        void CreateTimeSection();
        //Указание библиотеке для создания SectionJournal элемент
        void CreateJournalSection();
    }

    /// <summary>
    /// Register clock operations. GetDateTime returns both GMT and local time together with zone
    /// and DST bytes.
    /// </summary>
    internal interface ITPO_Time
    {
        //Получить часы регистратора.
        unsafe void GetDateTime(SESSION Session, DT* pGMT, DT* pLocal, byte* pZone, byte* pDst);
        //Установить часы регистратора.
        void SetDateTime(SESSION Session, DATETIME GMT, DATETIME Local);
        //Коррекция часов регистратора.
        unsafe void TimeCorrection(SESSION Session, CORRECTION* Сorrection);
       
    }


}
