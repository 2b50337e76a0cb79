/*
 * Serializable leaf of the lesson tree: rules for filterByRules, target graphemes and positions,
 * word limits, and an optional sentence of words.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.M_Literacy
{
    [Serializable]
    public class Activity: NorvovelBaseClass
    {
        public List<Rule> rules = new List<Rule>();
        public string name = string.Empty;
        public string keyName = string.Empty;
        public List<string> graphemes = new List<string>();
        public GraphemePositions graphemePositions;
        /// <summary>
        /// -1 is the unset default for both limits, the same value randomize treats as take all.
        /// </summary>
        public int nbWordsByGrapheme = -1;
        public int nbWordsMax = -1;
        public List<Word> sentence = new List<Word>();
    }
}
