namespace dlms_vers_v3
{
    /// <summary>
    /// How an information value read from the meter is shown. Two name sets are in use (Ce208Spodes and
    /// Ce308Spodes); the names of one kind share a value.
    /// </summary>
    enum InfoDateType
    {
        /// <summary>The serial number: its number part (v1.InfoSnumb.GetSnumbPart).</summary>
        Serial = 0,
        /// <summary>Text as read.</summary>
        Text = 1,
        /// <summary>
        /// Aliases share a value, so a switch cannot have case labels for both Text and String;
        /// either name stands for the same value.
        /// </summary>
        String = 1,
        /// <summary>A date (version dates of the metrology and firmware).</summary>
        Date = 2,
        Version = 2,
        /// <summary>Date and time.</summary>
        DateTime = 3,
        /// <summary>The serial number: its technological part (v1.InfoSnumb.GetTechPart; caption 2502 everywhere).</summary>
        SerialNumber = 4,
        /// <summary>
        /// Time has the same value as SerialNumber and is shown as the technological part.
        /// </summary>
        Time = 4,
    }
}
