/*
 * Names the three birthday fields in order: Day, Month, then Year.
 */
namespace Selbenix.Scenes.SignIn
{
    public enum SignInChildBirthDay
    {
        #region SignInChildBirthDay
        Day, // 0
        Month, // 1
        Year // 2
        #endregion
    }
}
