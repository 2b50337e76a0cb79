/*
 * Names two localization manager roles: main language and activity language.
 */
namespace Selbenix.M_Localization.Core
{
	public enum LocalizationManagerType
	{
        #region LocalizationManagerType
        mainLanguage,
		activityLanguage
        #endregion
    }
}
