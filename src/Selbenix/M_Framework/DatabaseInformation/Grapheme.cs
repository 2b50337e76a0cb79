// Letter codes of the letter pieces: each constant is its letter, so (int)Grapheme.a is the
// piece id 97 and (int)Grapheme.A is 65.
namespace Selbenix.M_Framework.DatabaseInformation
{
    /// <summary>
    /// Each member is a const char, so it can be compared with an int piece id directly or used as
    /// a case label in a switch on one, because char widens to int implicitly; for example
    /// Grapheme.a == 97 is true.
    /// </summary>
    public static class Grapheme
    {
        #region Upper case
        /// <summary>
        /// Upper-case codes lie between 65 ('A') and 90 ('Z'), and each lower-case code is 32
        /// higher than its upper-case one, so Grapheme.a - Grapheme.A is 32.
        /// </summary>
        public const char A = 'A';
        public const char G = 'G';
        public const char R = 'R';
        public const char T = 'T';
        public const char U = 'U';
        public const char V = 'V';
        public const char W = 'W';
        public const char X = 'X';
        public const char Y = 'Y';
        #endregion

        #region Lower case
        public const char a = 'a';
        public const char b = 'b';
        public const char d = 'd';
        public const char e = 'e';
        public const char f = 'f';
        public const char g = 'g';
        public const char h = 'h';
        public const char i = 'i';
        public const char j = 'j';
        public const char k = 'k';
        public const char n = 'n';
        public const char o = 'o';
        public const char p = 'p';
        public const char q = 'q';
        public const char r = 'r';
        public const char s = 's';
        public const char v = 'v';
        public const char w = 'w';
        public const char y = 'y';
        public const char z = 'z';
        #endregion
    }
}
