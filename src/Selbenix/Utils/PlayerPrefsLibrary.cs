/*
 * Collects the string keys under which session tokens, languages, display choices and sign-in
 * progress are stored locally.
 */
namespace Selbenix.Utils
{
    public static class PlayerPrefsLibrary
    {
        #region PlayerPrefsLibrary

        // Local storage keys
        public const string SESSION_TOKEN = "session_token";
        public const string SESSION_REFRESH = "sessions_refresh";
        public const string CURRENT_MAIN_LANGUAGE = "current_language";
        public const string CURRENT_ACTIVITY_LANGUAGE = "current_activity_language";
        public const string DISPLAY_LETTER_UPPERCASE = "display_letter_uppercase";
        public const string IS_USER_SYNC_SERVER = "is_user_sync_server";
        public const string NEED_TO_TRY_CREATE_USER = "has_to_try_create_user";
        public const string SIGN_IN_HAS_TO_ACTIVATE_CODE = "sign_in_has_to_activate_code";
        /// <summary>
        /// Several stored strings differ from their constant names, as this one does; saved values
        /// are found by the string, so renaming the constant keeps them reachable, but changing the
        /// string does not.
        /// </summary>
        public const string SIGN_IN_USER_LAST_DAY_DISPLAY = "ProfileUserTimerStarted";
        public const string SIGN_IN_USER_NUMBER_LATER_CLICKED = "ProfileUserNumberLaterClicked";

        #endregion
    }
}
