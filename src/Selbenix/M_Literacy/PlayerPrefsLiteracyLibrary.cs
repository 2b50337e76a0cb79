/*
 * Groups the string key constants for literacy settings: progression, feature toggles and colour
 * choices. As a struct holding only const members, it carries no instance data, and the keys are
 * read through the type name.
 */
namespace Selbenix.M_Literacy
{
    public struct PlayerPrefsLiteracyLibrary
    {
        #region PlayerPrefsLiteracyLibrary
        public const string PROGRESSION = "lilreader_progression";
        public const string COLOR_MONTESSORI = "cvc_en_montessori_color";
        public const string USE_PANEL_SEQUENCER = "literacy_use_panel_sequencer";
        public const string USE_PROGRESSION = "literacy_use_progression";
        public const string USE_HELP_ACTIVITIES = "literacy_use_help_activities";
        public const string USE_COLORED_SIGHTWORDS = "literacy_use_colored_sightwords";
        public const string USE_LONG_SOUND = "literacy_use_long_sound";
        public const string COLOR_MONTESSORI_VOWEL = "literacy_color_montessori_vowel";
        public const string COLOR_MONTESSORI_CONSONANT = "literacy_color_montessori_consonant";
        public const string COLOR_RALSAVIO_BLUE = "literacy_color_ralsavio_blue";
        public const string COLOR_RALSAVIO_GREEN = "literacy_color_ralsavio_green";
        public const string COLOR_RALSAVIO_BLACK = "literacy_color_ralsavio_black";

        /// <summary>
        /// Unlike the complete keys above, this value ends in an underscore and is named as a
        /// prefix rather than as a whole key.
        /// </summary>
        public const string PLAYER_PREFS_LETTER_ACTIVE_PREFIX = "Letter_";
        #endregion
    }
}
