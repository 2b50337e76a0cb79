/*
 * Base model for write-word activities with several states. It holds the current WriteWordState
 * and maps each element to find to a shuffled list of similar words. Elements with fewer than
 * nbWordsRequired similar words are dropped. hookInitModel creates the map, runs the base init,
 * then selects words and the first word, and loopModel selects words again before each base loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates
{
    public abstract class WriteWordMultipleStatesModel : ActivityWordModel
    {
        public WriteWordState state { get; set; }
        protected IDictionary<ElementToFind, IEnumerable<Word>> muchTheSameWords { get; set; }
        /// <summary>
        /// Shuffled again on every read. Dictionary's indexer throws when wordToFind has no entry.
        /// </summary>
        public IEnumerable<Word> similarWordsOfWordToFind { get { return muchTheSameWords[wordToFind].shuffle(); } }

        protected abstract int nbWordsRequired { get; }


        protected override void hookInitModel(Activity _activity)
        {
            // Created before setWordsToFind, which clears and fills it.
            muchTheSameWords = new Dictionary<ElementToFind, IEnumerable<Word>>();
            base.hookInitModel(_activity);
            setWordsToFind();
            changeWordToFind();
        }

        protected override void setWordsToFind()
        {
            base.setWordsToFind();

            muchTheSameWords.Clear();
            List<ElementToFind> invalidElementsToFind = new List<ElementToFind>();
            foreach(var elementToFind in wordsToFind)
            {
                IEnumerable<Word> actualMuchTheSameWords = elementToFind.word.muchTheSame(WordsManager.words, progression).shuffle();
                if (actualMuchTheSameWords.Count() >= nbWordsRequired)
                {
                    muchTheSameWords.Add(elementToFind, actualMuchTheSameWords);
                }
                else
                {
                    invalidElementsToFind.Add(elementToFind);
                }
            }

            // Invalid elements are removed from a list copy, because wordsToFind is not changed
            // while it is being iterated.
            var correctWordsToFind = wordsToFind.ToList();
            foreach(var invalidElementToFind in invalidElementsToFind)
            {
                correctWordsToFind.Remove(invalidElementToFind);
            }

            wordsToFind = correctWordsToFind.AsEnumerable();
        }

        protected override void loopModel()
        {
            // Selects words again so each loop rebuilds the element list and its similar words.
            setWordsToFind();
            base.loopModel();
        }
    }
}
