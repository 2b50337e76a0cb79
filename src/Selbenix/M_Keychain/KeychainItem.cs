/*
 * Names two keychain entries, User and Session, as values 0 and 1.
 */
namespace Selbenix.M_Keychain
{
    public enum KeychainItem
    {
        #region KeychainItem
        User,
        Session,
        #endregion
    }
}
