/*
 * Holds a tariff value and a channel value as a pair. The grouping helpers of OldGroupReading fill
 * them with a tariff bit mask and either a channel bit mask or 1.
 */
using TPO.Data;

namespace GroupIecOld
{
    class GroupTarifsChanels
    {

        private int tarife;
        private int channels;

        public GroupTarifsChanels(int tarifs, int chanels)
        {
            this.tarife = tarifs;
            this.channels = chanels;
        }

        public GroupTarifsChanels()
        {
            this.tarife = 0;
            this.channels = 0;
        }

        public int Tarifs
        {
            get { return tarife; }
            set { tarife = value; }
        }

        public int Chanels
        {
            get { return channels; }
            set { channels = value; }
        }
    }
}
