namespace TPO.NativeDll
{
    /// <summary>Viewer kinds of the host that are written straight into VIEWER_DESC.ViewerType (TPO.VIEWER_TYPE codes).</summary>
    static class ViewerTypeENUM
    {
        /// <summary>
        /// Same code as VIEWER_TYPE.vtPASSWORD, narrowed to a signed byte.
        /// </summary>
        public const sbyte PasswordViewer = (sbyte)VIEWER_TYPE.vtPASSWORD;
    }
}
