/// <summary>
/// Какой срез архива читается. Три набора имён одних значений: Module1.FormatArchive* (DateInDw / DateInDm),
/// v2.DataArhiv (dia_*), v2.ReadDatace208IecArchiv (monthFix / dayFix / dayBy).
/// </summary>
public enum DateInArhiv
{
	/// <summary>Срез на начало месяца: дата "ММ.ГГ", в групповом запросе "ММГГ"</summary>
	DateInDw = 0,
	/// <summary>
	/// Aliases share a value, so a switch may use only one name per value; two names for the same
	/// value are a duplicate case label.
	/// </summary>
	monthFix = 0,
	dia_fixed = 0,
	/// <summary>Срез на начало суток: дата "ДД.ММ.ГГ", в групповом запросе "ДДММГГ"</summary>
	DateInDm = 1,
	dayFix = 1,
	dia_current = 1,
	/// <summary>Сутки по дате (тот же вид даты, что у суточного среза)</summary>
	dayBy = 2,
	dia_interval = 2
}

/// <summary>
/// Какая энергия читается из архива. Module1.FormatArchiveCommand (EnergyDw / EnergyDm), v2.DataArhiv (EIA_*),
/// v2.ReadDatace208IecArchiv (enArh*).
/// </summary>
public enum EnergyInArhiv
{
	/// <summary>Энергия, накопленная за период (параметры EAD / EAM, групповые команды 12 / 14)</summary>
	EnergyDw = 0,
	/// <summary>
	/// EIA_fact has no alias in the other two naming sets.
	/// </summary>
	enArhSumm = 0,
	EIA_fixed = 0,
	/// <summary>Показания на начало периода (параметры END / ENM, групповые команды 11 / 13)</summary>
	EnergyDm = 1,
	enArhCurrent = 1,
	EIA_current = 1,
	/// <summary>Фактическая мощность месяца (параметр APH)</summary>
	EIA_fact = 2
}
