namespace TPO.Config
{
    /// <summary>Flags viewer (the meter's event flags).</summary>
    class ao : FlagListEditor
    {
    }
}
