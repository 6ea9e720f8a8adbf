internal partial class Module1
{
	/// <summary>Сессия IEC открыта при чтении состояния (закрывается секцией состояний)</summary>
	internal static bool IecSessionOpen;

	/// <summary>Сессия DLMS открыта при чтении состояния (закрывается секцией состояний)</summary>
	internal static bool DlmsSessionOpen;
}
