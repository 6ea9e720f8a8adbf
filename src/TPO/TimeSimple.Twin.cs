/*
 * Minimal ITPO_Time implementation, used as TPO_Meter's default Time.
 */
namespace TPO
{
    internal class TimeSimple : ITPO_Time
    {
        public TimeSimple()
        {
        }
    }
}
