using ce208AIf;
using ce308.Prot;
using ce308.Main;
using ZALTETRA.Drivers.Common.DevTypes;

namespace v2 {
    internal class CCondiParametr {
        public CCondiParametr() { }
    }
}
