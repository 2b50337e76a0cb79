/*
 * Abstract letter that also carries a serialized Shape; the solid and outline letters both derive
 * from it.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
	public abstract class EnigmaShapedLetter : EnigmaLetter
    {
        [SerializeField] private Shape shape;

        public Shape Shape => shape;
    }
}
