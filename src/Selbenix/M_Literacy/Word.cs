/*
 * Serializable record of one word: its spelling, its split into graphemes with matching phoneme
 * data, tags, image entries, vocabulary data and a seen counter. The filters read graphemes, tags
 * and images, and randomize writes nbTimeSeen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy
{
    [Serializable]
    public class Word: NorvovelBaseClass
    {
        public string value = string.Empty;
        public List<string> graphemes = new List<string>();
        public List<string> phonemes = new List<string>();
        public List<string> phonemeSounds = new List<string>();
        public List<string> phonemeTypes = new List<string>();

        public bool easyToGuess = false;
        public List<string> tags = new List<string>();    // tags are the string that will be used to get a given set of words from the Database;

        public List<string> images = new List<string>();
        public string fileName = string.Empty;

        public int vocabularyLevel = 0;
        public string translation = string.Empty;
        public string wordType = string.Empty;
        public string tagOfLastVocabulary = string.Empty;
        /// <summary>
        /// Raised by one each time randomize returns the word; lower counts are picked first.
        /// </summary>
        public int nbTimeSeen = 0;
    }
}
