/*
 * A checker for a bare bool: true reports valid and false reports invalid.
 */
using Selbenix.Checkers;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class SimpleBooleanChecker : Checker<bool>
    {
        public override bool Accept(bool _obj)
        {
            return _obj;
        }
    }
}
