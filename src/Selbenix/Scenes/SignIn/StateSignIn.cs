namespace Selbenix.Scenes.SignIn
{
    /// <summary>
    /// Enumeration of the possible steps where the current parents can be
    /// </summary>
    public enum StateSignIn
    {
        #region StateSignIn
        UserType,                  // 0
        Children,                  // 1
        CountryLanguage,           // 2
        GetEmail,                  // 3
        GetEmailAlreadyHaveAccount,// 4
        NoInternet,                // 5
        ActivationCode,            // 6
        ThanksYou                  // 7
        #endregion
    }
}
