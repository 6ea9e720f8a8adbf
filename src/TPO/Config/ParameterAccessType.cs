namespace TPO.Config
{
    /// <summary>
    /// What the host may do with a configuration parameter; the code goes into PARAMETER_DESC.ParamType.
    /// Several names stand for one code. The tariff programs of a meter come twice: the active one (in force)
    /// and the passive one (to be activated later).
    /// </summary>
    public enum ParameterAccessType : byte
    {
        /// <summary>Read only.</summary>
        OnlyRead = 0,
        /// <summary>
        /// Aliases share one code, so a switch can list only one name per code, and ToString cannot
        /// tell them apart.
        /// </summary>
        ReadOnly = 0,
        Read = 0,
        /// <summary>Write only (passwords).</summary>
        OnlyWrite = 1,
        Write = 1,
        /// <summary>Read and write.</summary>
        Full = 2,
        ReadWrite = 2,
        /// <summary>Read from the passive program, written to the active one.</summary>
        PASSIVE_READ_ACTIVE_WRITE = 3,
        /// <summary>The active program: read only.</summary>
        ACTIVE = 4,
    }
}
