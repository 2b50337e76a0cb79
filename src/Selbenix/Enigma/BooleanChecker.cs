/*
 * A checker that accepts a BooleanToCheck component only when its boolean flag is true. The
 * component only holds that flag.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class BooleanChecker : Selbenix.Checkers.Checker<BooleanToCheck>
    {
        public override bool Accept(BooleanToCheck _obj)
        {
            return _obj.boolean;
        }
    }

    public class BooleanToCheck : MonoBehaviour
    {
        public bool boolean { get; set; }
    }
}
