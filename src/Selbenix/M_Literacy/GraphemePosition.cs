using System;

namespace Selbenix.M_Literacy
{
    /// <summary>
    /// Indicates the position in a string sequence 
    /// </summary>
    public enum GraphemePosition
    {
        #region GraphemePosition
        None,   // not in the sequence
        First,  // first position of the sequence
        Middle, // position 2 to n-1 of the sequence
        Last    // last position of the sequence
        #endregion
    }

    /// <summary>
    /// Indicates the positions in a string sequence 
    /// </summary>
    [Flags]
    public enum GraphemePositions
    {
        #region GraphemePositions
        None    = 0,        // not in the sequence
        First   = 1,        // first position of the sequence
        Middle  = 1 << 1,   // position 2 to n-1 of the sequence
        Last    = 1 << 2    // last position of the sequence
        #endregion
    }
}
