namespace v1
{
    /// <summary>
    /// Caption ids of the items and groups of the tariff parameters (CControlItem, CDopTarifItem, CEventItem,
    /// CTransfItem). Where a twin item gives the number for the same thing (CCENItem, CPrfItem, CUchetSpodesItem,
    /// the meters' CEventItem(5500, ...)) it is that number; the others are the driver's own (601xx).
    /// </summary>
    enum TPOCaptionEnum
    {
        /// <summary>"Value" column.</summary>
        TPOCaptionControl = 6002,
        TPOCaptionStatus = 60100,
        TPOCaption_Control = 60101,
        /// <summary>
        /// Same number as TPOEnumParam.TPOParam_BILNG (4301); TPOCaption_TimeForGetParam below
        /// equals TPOParam_TAVER (4305).
        /// </summary>
        TPOCaption_LightTimer = 4301,
        TPOCaption_TimeForGetParam = 4305,
        TPOCaption_GroupEnergy = 60105,
        TPOCaption_GroupCont = 4312,
        TPOCaption_GroupNone = 4313,
        TPOCaption_GroupStatus = 60106,
        TPOCaption_dopTarif = 4320,
        TPOCaption_EventsID = 5500,
        TPOCaption_EventsACE50Pred = 60102,
        TPOCaption_EventsACE50Pred2 = 60103,
        TPOCaption_EventsACE50Pred3 = 60104,
        TPOCaption_TransfItem = 60107,
    }

    /// <summary>Caption ids of the tariff parameters; the names with _1.._8 are ranges, the code steps through them.</summary>
    enum TPOEnumParam
    {
        /// <summary>
        /// CTE_1..CTE_8 cover 1201..1208; only the ends are named, so CTE_n is 1200 + n.
        /// </summary>
        TPOParam_CTE_1 = 1201,
        TPOParam_CTE_8 = 1208,
        TPOParam_BILNG = 4301,
        TPOParam_TAVER = 4305,
        TPOParam_CENT = 4317,
        TPOParam_CENP = 4318,
        TPOParam_EVM14 = 5614,
        TPOParam_EVM15 = 5615,
        TPOParam_EVM16 = 5616,
        TPOParam_EXTAR = 60120,
        TPOParam_FSC01 = 60121,
        TPOParam_FSC02 = 60122,
        TPOParam_GETAR = 60123,
        /// <summary>
        /// LEN_1..LEN_3 cover 60124..60126; the middle one is 60125.
        /// </summary>
        TPOParam_LEN_1 = 60124,
        TPOParam_LEN_3 = 60126,
        /// <summary>MDENR parameters 0..6: TPOParam_MDENR_TARSUM + n.</summary>
        TPOParam_MDENR_TARSUM = 60130,
        /// <summary>
        /// Follows the MDENR range: TARSUM + 0..6 is 60130..60136, so MDTAR takes 60137.
        /// </summary>
        TPOParam_MDTAR = 60137,
    }

    /// <summary>
    /// Caption ids of event parameters (EVM01..EVM32 are the meter's events 5601..5632, as the relay items give
    /// them) and of the list items of the tariff editors (ranges: the code steps from the first to the last).
    /// </summary>
    enum TPOParametrEnum
    {
        /// <summary>
        /// EVMnn is 5600 + nn, e.g. EVM25 = 5625.
        /// </summary>
        TPOParam_EVM01 = 5601,
        TPOParam_EVM07 = 5607,
        TPOParam_EVM09 = 5609,
        TPOParam_EVM11 = 5611,
        TPOParam_EVM25 = 5625,
        TPOParam_EVM26 = 5626,
        TPOParam_EVM27 = 5627,
        TPOParam_EVM28 = 5628,
        TPOParam_EVM29 = 5629,
        TPOParam_EVM32 = 5632,
        /// <summary>
        /// DATNAL0..DATNAL7 cover 60140..60147, eight items.
        /// </summary>
        TPOParam_DATNAL0 = 60140,
        TPOParam_DATNAL7 = 60147,
        /// <summary>
        /// Same name as TPOEnumParam.TPOParam_EXTAR (60120) but a different number; always qualify
        /// it with the enum.
        /// </summary>
        TPOParam_EXTAR = 60150,
        TPOParam_EXTAR_1 = 60151,
        TPOParam_EXTAR_8 = 60158,
        TPOParam_GETAR_1_1 = 60160,
        TPOParam_GETAR_1_8 = 60167,
        /// <summary>HHISH1..HHISH9: TPOParam_HHISH1 + n.</summary>
        TPOParam_HHISH1 = 60170,
        TPOParam_HHISH5 = 60174,
        TPOParam_MDTAR_1 = 60180,
        TPOParam_MDTAR_3 = 60182,
        /// <summary>TASEMP1..3 then TASEBR1..3.</summary>
        TPOParam_TASEMP1 = 60190,
        /// <summary>
        /// TASEMP1..3 are 60190..60192 and TASEBR1..3 are 60193..60195, so TASEBR3 =
        /// TPOParam_TASEMP1 + 5.
        /// </summary>
        TPOParam_TASEBR3 = 60195,
    }

    /// <summary>
    /// PARAMETER_DESC.ParamType of the tariff parameters: the passive program (group 0) is read and written,
    /// the active one only read (ParameterAccessType codes).
    /// </summary>
    enum TPOParametrFlags
    {
        Read = 0,
        WriteAndOnReady = 2,
    }
}
