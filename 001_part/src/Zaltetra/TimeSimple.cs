namespace Zaltetra
{
    internal class TimeSimple : ITPO_Time
    {
        public TimeSimple()
        {
        }
    }
}
