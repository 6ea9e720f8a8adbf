namespace ce308.AlgProt
{
    /// <summary>Daylight saving state the clock reports to the host (1 winter time, 2 summer time).</summary>
    enum DST_MODE : sbyte
    {
        /// <summary>
        /// 0 means no daylight saving state, neither winter time (1) nor summer time (2).
        /// </summary>
        dstmDISABLED = 0,
    }
}
