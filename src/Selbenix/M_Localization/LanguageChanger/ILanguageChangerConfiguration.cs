/*
 * Declares a settable LanguageCode property for language changer configurations.
 */
namespace Selbenix.M_Localization.LanguageChanger
{
    public interface ILanguageChangerConfiguration
    {
        #region ILanguageChangerConfiguration
        LanguageCode language { get; set; }
        #endregion
    }
}
