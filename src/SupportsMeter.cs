/*
 * Creates one instance each of three meter classes, held in static fields, and fills each one's
 * sections. InitMeters can be called repeatedly: the null checks create each meter once, and
 * InitMeter adds sections only while the meter's configuration list is still empty.
 */
using v1;
using v2;
using v3;
using TPO;

partial class SupportMeters
{
    static Ce208Dlmsv1 MeterCe208DlmsV1;

    static Ce208Iec MeterCe208Iec;
    static Ce208DlmsSpodes MeterCe208DlmsSpodes;

    public static void InitMeters()
    {
        if (MeterCe208Iec == null)
        {
            MeterCe208Iec = new Ce208Iec();
            InitMeter(MeterCe208Iec);
        }

        if (MeterCe208DlmsV1 == null)
        {
            MeterCe208DlmsV1 = new Ce208Dlmsv1();
            InitMeter(MeterCe208DlmsV1);
        }

        if (MeterCe208DlmsSpodes == null)
        {
            MeterCe208DlmsSpodes = new Ce208DlmsSpodes();
            InitMeter(MeterCe208DlmsSpodes);
        }
    }

    static void InitMeter(IMeter meter)
    {
        // An empty Config list is the test for an unfilled meter. Every Create*Section call
        // appends items, so running them twice would duplicate entries.
        if (meter.Meter.Config.GetItemsCount() == 0)
        {
            meter.CreateCommandSection();
            meter.CreateConfigSection();
            meter.CreateDataSection();
            meter.CreateInfoSection();
            meter.CreateJournalSection();
            meter.CreateStateSection();
            meter.CreateTimeSection();
            meter.CreateFuncSection();
        }
    }

}
