/*
 * Extends RectTransformElement with a settable flag that marks whether the element counts as
 * valid.
 */
using Selbenix.Checkers;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class ValidatedRectTransformElement : RectTransformElement
    {

        #region ValidatedRectTransformElement
        public bool IsValid { get; set; }
        #endregion
    }
}
