/*
 * Bundles a funny face, its validated element and its colour-shape combination into one
 * serializable value.
 */
using System;

namespace Selbenix.Enigma
{
    [Serializable]
    public struct FunnyFaceWagonComponent
    {
        public FunnyFace funnyFace;
        public ValidatedRectTransformElement validatedElement;
        public ColorShapeCombination colorShapeCombination;
    }
}
