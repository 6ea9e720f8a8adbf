using dlms_vers_v1;

internal partial class Module1
{
	/// <summary>
	/// Число записей месячного архива счётчика DLMS v1 (индекс последней записи, 1 - последний месяц): глубина архива,
	/// пока архив не прочитан; ReadDataArhiv ставит сюда число записей архива (атрибут 7 объекта 1.0.98.1.0.255).
	/// </summary>
	internal static int DlmsMonthArchiveLastIndex = 40;

	/// <summary>Период записи профиля 1.0.99.1.0.255 счётчика DLMS (атрибут 4), мин; открывает сессию DLMS.</summary>
	internal unsafe static int ReadProfilePeriod(SESSION Session, bool* IsOpenSes)
	{
		// OpenSes must run before ReadPeriod. The session is not closed here; IsOpenSes is passed
		// on to the caller.
		ReadDataDLMS.OpenSes(Session, IsOpenSes);
		return ReadDataDLMS.ReadPeriod(Session, ReadDataDLMS.Profile);
	}
}
