namespace TPO.COMMON { class __p2 {} }
namespace TPO.MultiLanguage { class __p3 {} }
namespace TPO.TPOComponents { class __p4 {} }
namespace TPO.Lang { class __p5 {} }
namespace TPO.NativeDll { class __p6 {} }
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
public unsafe delegate void BeforeExecuteItemHendler(SESSION Session, byte Action, int ConfigID, System.Collections.Generic.Dictionary<string, System.IntPtr> cValueList, void* pProcessCallBack);
class Ce208DlmsSpodes : TPO.IMeter { public TPO.TPO_Meter Meter {get;set;} public void CreateInfoSection(){} public void CreateStateSection(){} public void CreateConfigSection(){} public void CreateCommandSection(){} public void CreateDataSection(){} public void CreateFuncSection(){} public void CreateTimeSection(){} public void CreateJournalSection(){} }
public enum DateInArhiv { DateInDw, DateInDm, dia_current, dia_fixed, dia_interval, dayFix, dayBy, monthFix }
public enum EnergyInArhiv { EnergyDw, EnergyDm, EIA_current, EIA_fixed, EIA_fact, enArhCurrent, enArhSumm }
public class EditorListItem { public EditorListItem(int a, long b){} }
public class LongListItem { public LongListItem(int a, long b){} }
public enum InfoDateType { Date, String, Version, DateTime, Time, Serial, Text, SerialNumber }
class Journal_VOLTAPOW : TPO.Journal.JSource {}
public enum SnumbsLength { SingleFormat, StandardFormat, DoubleFormat }
namespace TPO.Config { partial class ReleEditor { class Item { public int captionID; public Item(int a, long b){} } } partial class PercentValueEditor { class Item { public int captionID; public Item(int a, long b){} } } }
namespace TPO.Config { public enum ParameterAccessType : byte { OnlyRead = 0, ReadOnly = 0, Read = 0, OnlyWrite = 1, Write = 1, Full = 2, ReadWrite = 2, PASSIVE_READ_ACTIVE_WRITE = 3, ACTIVE = 4 } }
