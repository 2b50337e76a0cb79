/*
 * Lists the graphemes an activity can use: the 26 single letters A to Z first, then the
 * multi-letter ones.
 */
namespace Selbenix.M_Literacy
{

    /// <summary>
    /// All the available graphemes
    /// </summary>
    public enum AvailableGraphemes
    {
        #region AvailableGraphemes
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K,
        L,
        M,
        N,
        O,
        P,
        Q,
        R,
        S,
        T,
        U,
        V,
        W,
        X,
        Y,
        Z,
        /// <summary>
        /// Multi-letter graphemes begin here at value 26, straight after Z at 25.
        /// </summary>
        AA,
        EE,
        OO,
        UU,
        OE,
        IJ,
        EU,
        IE,
        OU,
        AU,
        UI,
        EI,
        SCH,
        CH,
        NG,
        NK
        #endregion
    }
}
