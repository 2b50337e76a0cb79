/*
 * Pairs a word with its sprite in one serializable illustration entry.
 */
using System;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme
{
    [Serializable]
    public struct IllustrationDSFSG
    {
        public string word;
        public Sprite sprite;
    }
}
