/*
 * Builds the list of meter models on first use and maps the host's DeviceID to a model by its
 * place in that list. The list holds the three models in MeterCe208Iec, MeterCe208DlmsV1 and
 * MeterCe208DlmsSpodes, then thirteen more made here, each passed to InitMeter. That gives Count
 * 16.
 */
using System.Collections.Generic;
using TPO;

partial class SupportMeters
{
    static List<IMeter> meters;

    /// <summary>Every meter model of the driver; the index in this list is the host's DeviceID.</summary>
    static List<IMeter> Meters
    {
        get
        {
            // InitMeters runs first. The four ce208 fields are then created so that the same
            // objects are both kept in the fields and placed in the list.
            if (meters == null)
            {
                InitMeters();
                Meterce208smpC2D = new dlms_vers_v2.ce208smpC2();
                MeterCe208SmpS7D = new dlms_vers_v2.ce208SmpS7();
                MeterCe208SpodesD = new dlms_vers_v3.Ce208Spodes();
                MeterCe208DlmsV1D = new dlms_vers_v1.Ce208Dlmsv1();
                List<IMeter> others = new List<IMeter>
                {
                    new v3.Ce308Spodes(), new v1.Ce308DlmsV1(), new v2.Ce308Iec(), new v3.Ce307Iec(), new v3.Ce207Iec(),
                    new dlms_vers_v2.Ce308Smp(), new dlms_vers_v1.Ce308DlmsV1(), new dlms_vers_v3.Ce308Spodes(),
                    MeterCe208DlmsV1D, MeterCe208SpodesD, Meterce208smpC2D, MeterCe208SmpS7D, new dlms_vers_v2.Ce308IecDlms()
                };
                foreach (IMeter meter in others)
                    InitMeter(meter);
                // This order fixes the DeviceIDs: 0 to 2 are the three fields, 3 is v3.Ce308Spodes
                // and 15 is dlms_vers_v2.Ce308IecDlms. Inserting or moving a model shifts every
                // later ID.
                meters = new List<IMeter> { MeterCe208Iec, MeterCe208DlmsV1, MeterCe208DlmsSpodes };
                meters.AddRange(others);
            }
            return meters;
        }
    }

    public static int Count
    {
        get { return Meters.Count; }
    }

    public static IMeter GetMeter(int DeviceID)
    {
        // An ID outside 0..Count - 1 throws ArgumentOutOfRangeException from the list.
        return Meters[DeviceID];
    }
}
