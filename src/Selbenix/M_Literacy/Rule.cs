/*
 * One filter step: filterByRules parses name into a RuleName and reads only the fields that rule
 * needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.M_Literacy
{
    [Serializable]
    public class Rule : NorvovelBaseClass
    {
        public string name = string.Empty;
        public List<string> graphemes = new List<string>();
        public string stringToLookAt = string.Empty;
        public List<string> tagsToLookAt = new List<string>();
        /// <summary>
        /// Also serves as the letter limit for NbLettersMax.
        /// </summary>
        public int nbGraphemes = 0;
        public GraphemePositions positions = GraphemePositions.None;

    }
}
