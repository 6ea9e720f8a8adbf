namespace TPO.Transport { class __p7 {} }
namespace TPO.IO { class __p8 {} }
namespace TPO.Virtual { class __p9 {} }
namespace TPO.Default { class __p10 {} }
namespace TPO.Drivers.Common { class __p11 {} }
namespace TPO.Drivers.Common.DevTypes { class __p12 {} }
namespace ce208AIf { class __p13 {} }
namespace GroupIec { class __p14 {} }
namespace DevConn { class __p15 {} }
namespace ProcessUnit100 { class __p16 {} }
namespace PhaseInfoVer100 { class __p17 {} }
public enum DateInArhiv { DateInDw, DateInDm, dia_current, dia_fixed, dia_interval, dayFix, dayBy, monthFix }
public enum EnergyInArhiv { EnergyDw, EnergyDm, EIA_current, EIA_fixed, EIA_fact, enArhCurrent, enArhSumm }
