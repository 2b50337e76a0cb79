public enum LanguageCode
{
    #region LanguageCode
    //To align in activities
    fr_FR,				// French
	en_GB,				// English
	en_US,				// English
	es_ES,				// Spanish
	de_DE,				// German
	nl_NL,				// Dutch
	it_IT,				// Italian
	pt_PT,				// Portuguese
	sv_SE,				// Swedish
	da_DK,				// Danish
	pl_PL,				// Polish
	ca_ES,				// Catalan
	pt_BR,              // Brazilian
	eu_ES,              // Basque
	tr_TR,              // Turkish
	fr_BE,              // French
    fr_CH,              // French
	br_FR,              // Breton
	ja_JP,              // Japanese
	zh_CN,              // Chinese
	ru_RU,              // Russian
	nl_BE,              // Flemish
	fi_FI,				// Finnish
	no_NO,				// Norvegian
	#endregion
}
