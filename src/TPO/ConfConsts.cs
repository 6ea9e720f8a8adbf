namespace TPO
{
    /// <summary>
    /// Parameter types (PARAMETER_DESC.ParamType) of the IEC limit and control items, ParameterAccessType codes:
    /// a plain parameter is read and written; of the two tariff programs the active one (in force) is only read,
    /// the passive one (to be activated) read and written.
    /// </summary>
    static class ParamTypes
    {
        /// <summary>
        /// TBYTE and TPASSIVE carry the same code; only TACTIVE, which is read-only, differs.
        /// </summary>
        public const byte TBYTE = (byte)TPO.Config.ParameterAccessType.ReadWrite;
        public const byte TACTIVE = (byte)TPO.Config.ParameterAccessType.Read;
        public const byte TPASSIVE = (byte)TPO.Config.ParameterAccessType.ReadWrite;
    }
}

namespace v1
{
    // Caption ids of the IEC limit and control items (Conf_*.cs, ConfigItem_*.cs); the driver's own (602xx..605xx),
    // texts in the driver's caption table. Names followed by "+ n" in a comment are ranges the code steps through.

    /// <summary>Captions of the items.</summary>
    enum CONF_ID
    {
        /// <summary>
        /// These values are keys into the caption table, so changing one shows a different text.
        /// </summary>
        CF_BEEP = 60200,
        CF_HCL = 60201,
        CF_LIMIT_E = 60202,
        CF_LIMIT_MIG = 60203,
        CF_LIMIT_Min = 60204,
        CF_LZ_EXPORT = 60205,
        CF_LZ_IMPORT = 60206,
        CF_MDENR = 60207,
    }

    /// <summary>Captions of the groups (and of the HCL parameters).</summary>
    enum CAPTION
    {
        BEEPC = 60210,
        BEEPP = 60211,
        CFE = 60212,
        CFER = 60213,
        CR_ACT = 60214,
        CR_ASUM = 60215,
        CR_AVR = 60216,
        CR_CN = 60217,
        CR_DZN = 60218,
        ELC = 60219,
        ELCA = 60220,
        ENLZ = 60221,
        HCLR = 60222,
        HCLW = 60223,
        PERCE = 60224,
        /// <summary>
        /// HCL1B is 60225, while HCL1A + 0..33 spans 60230..60263.
        /// </summary>
        HCL1B = 60225,
        /// <summary>+ 0..33</summary>
        HCL1A = 60230,
    }

    /// <summary>Captions of values and of list items.</summary>
    enum TARIF_CAPTION
    {
        /// <summary>
        /// HCL0 + 0..10 spans 60301..60311, and LCTLB_MAIN_PROG - 1 is 60312.
        /// </summary>
        HCL = 60300,
        /// <summary>+ 0..10: depth 0..10</summary>
        HCL0 = 60301,
        /// <summary>- 1: automatic; 0: manual</summary>
        LCTLB_MAIN_PROG = 60313,
        /// <summary>+ 0..1: A, A+</summary>
        LCTLB_ENERG = 60314,
        /// <summary>+ 0..1: off, on</summary>
        BPOFF = 60316,
        /// <summary>+ 0..4</summary>
        BPT0 = 60318,
        /// <summary>
        /// BPT0 + 0..4 ends at 60322, so T0PO directly follows at 60323.
        /// </summary>
        T0PO = 60323,
        T0P = 60324,
        T0DP = 60325,
        T0NP = 60326,
        T0DNP = 60327,
        TDPO = 60328,
        TDP = 60329,
        TDNP = 60330,
        TNPO = 60331,
        TNP = 60332,
        TNNP = 60333,
    }

    /// <summary>Captions of the parameters.</summary>
    enum COMAND
    {
        BEEPP = 60400,
        BEEPD = 60401,
        BEEPC = 60402,
        LIMMP = 60403,
        TIMMP = 60404,
        LIMLE = 60405,
        TIMLE = 60406,
        PERCE = 60407,
        PERCP = 60408,
        TTAVER = 60409,
        /// <summary>
        /// The ranges below do not overlap: stLEN spans 60411..60413, tMDENR 60414..60420, tDZN0
        /// 60421..60432 and iHCL 60440..60473.
        /// </summary>
        tDZN = 60410,
        /// <summary>+ 0..2: LEN01..LEN03</summary>
        stLEN = 60411,
        /// <summary>+ 0..6</summary>
        tMDENR = 60414,
        /// <summary>+ 0..11: months 01..12</summary>
        tDZN0 = 60421,
        /// <summary>+ 0..33</summary>
        iHCL = 60440,
    }

    /// <summary>Captions of the value columns.</summary>
    enum FormData
    {
        /// <summary>
        /// dLZN + 0..2 spans 60503..60505.
        /// </summary>
        HLIMITE = 60500,
        TDVR = 60501,
        TMDENR = 60502,
        /// <summary>+ 0..2: zones 1..3</summary>
        dLZN = 60503,
    }

    /// <summary>Sub-group index and parameter index of the items: NONE for none ("NAME()"); BCD the dates' sub-group.</summary>
    enum DataTypeItems
    {
        /// <summary>
        /// NONE is the same -1 as TYPEID_S.VARIABLE_LEN.
        /// </summary>
        NONE = -1,
        BCD = 2,
    }

    /// <summary>Program of a limit item: the active one (import) or the passive one (export).</summary>
    static class CEnergyTarif
    {
        /// <summary>
        /// Export (0) is the passive program and import (1) the active one.
        /// </summary>
        public const int Energy_export = 0;
        public const int Energy_import = 1;
    }
}
