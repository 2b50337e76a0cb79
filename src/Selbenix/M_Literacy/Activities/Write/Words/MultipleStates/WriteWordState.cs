/*
 * Names the two steps of writing a word: a first step, then writing.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates
{
    public enum WriteWordState
    {
        #region WriteWordState
        FirstStep,  //0
        WriteWord   //1
        #endregion
    }
}
