partial class SupportMeters
{
    /// <summary>
    /// Static slots, one for each meter type from the three protocol namespaces.
    /// </summary>
    static dlms_vers_v2.ce208smpC2 Meterce208smpC2D;
    static dlms_vers_v2.ce208SmpS7 MeterCe208SmpS7D;
    static dlms_vers_v3.Ce208Spodes MeterCe208SpodesD;
    static dlms_vers_v1.Ce208Dlmsv1 MeterCe208DlmsV1D;
}
