namespace ce308.AlgProt { class __p1 {} }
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
namespace dlms_vers { public class Prot { public static Protocol dll; } public class Protocol { public static bool CloseByError; } }
public unsafe delegate void BeforeExecuteItemHendler(SESSION Session, byte Action, int ConfigID, System.Collections.Generic.Dictionary<string, System.IntPtr> cValueList, void* pProcessCallBack);
public struct COND_PROF_PART {}
class Ce208DlmsSpodes : TPO.IMeter { public TPO.TPO_Meter Meter {get;set;} public void CreateInfoSection(){} public void CreateStateSection(){} public void CreateConfigSection(){} public void CreateCommandSection(){} public void CreateDataSection(){} public void CreateFuncSection(){} public void CreateTimeSection(){} public void CreateJournalSection(){} }
public struct DLMSClasses {}
public class EditorListItem { public EditorListItem(int a, long b){} }
public class LongListItem { public LongListItem(int a, long b){} }
public enum InfoDateType { Date, String, Version, DateTime, Time, Serial, Text, SerialNumber }
class Journal_VOLTAPOW : TPO.Journal.JSource {}
public enum ProtocolSettings { GroupRead=1, Plc=2 }
public struct ReadCirclBuf {}
public struct SelAccessParams {}
public enum SnumbsLength { SingleFormat, StandardFormat, DoubleFormat }
namespace GroupIecOld { public class GroupValue {} }
namespace TPO.Config { partial class ReleEditor { class Item { public int captionID; public Item(int a, long b){} } } partial class PercentValueEditor { class Item { public int captionID; public Item(int a, long b){} } } }
namespace TPO.Information { public partial class InfoItem { public unsafe virtual void GetReadParam(string* s){} public unsafe virtual bool SetReadParam(char* s){return false;} public unsafe virtual void GetInfo(SESSION s, char* c){} public virtual void GetReadParam(out string s){s=null;} } }
