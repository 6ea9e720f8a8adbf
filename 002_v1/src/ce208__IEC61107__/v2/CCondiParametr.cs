using ce208AIf;
using static ce308.Prot;
using TPO.Drivers.Common.DevTypes;

namespace v2 {
    internal class CCondiParametr {
        public CCondiParametr() { }
    }
}
