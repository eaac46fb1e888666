/// <summary>
/// Countries are numbered 1 through 7, and each country has a carrier enum whose integer values are
/// assigned by hand.
/// </summary>
public enum Country
{
	MEXICO = 1,
	BRASIL,
	REPUBLICA_DOMINICANA,
	HONDURAS,
	EL_SALVADOR,
	GUATEMALA,
	PANAMA
}


/// <summary>
/// The values are explicit, so they don't follow declaration order.
/// </summary>
public enum CarrierMexico
{
	MOVISTAR = 0,
	AT_and_T = 6,
	NEXTEL = 17,
	TELCEL = 50,
    IUSACELL = 17
}


public enum CarrierBrasil
{
	NEXTEL = 17
}


public enum CarrierRepublicaDominicana
{
	CLARO = 27,
	ORANGE = 21,
	VIVA = 7
}


public enum CarrierHonduras
{
	TIGO = 26
}


public enum CarrierElSalvador
{
	CLARO = 37,
	TIGO = 18,
	DIGICEL = 33
}


public enum CarrierGuatemala
{
	CLARO = 36,
	TIGO = 13
}


public enum CarrierPanama
{
	CLARO = 0,
	DIGICEL = 30
}
