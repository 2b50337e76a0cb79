using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord.JalbeVel
{
    public class SpotDifferentWordKKModel : SpotDifferentWordModel
    {
        protected override void setWordsToFind()
        {
            List<Word> words = WordsManager.words.filterByRules(activity.rules).onlyAnimated().Where(word => word.hasMuchTheSame(WordsManager.words))
                .ToList();

            muchTheSameWords.Clear();

            Dictionary<string, List<Word>> wordsPerGrapheme = new Dictionary<string, List<Word>>();

            foreach (string grapheme in graphemes)
            {
                IEnumerable<Word> possibleWords = words.containAtLeastOneGrapheme(new[] { grapheme }, positions).randomize(-1);
                if (possibleWords.Any())
                {
                    wordsPerGrapheme.Add(grapheme, possibleWords.Where(w => w.graphemes.Count() <= 4).ToList());
                    foreach (Word word in possibleWords)
                    {
                        words.Remove(word);
                    }
                }
            }

            List<ElementToFind> listOfElements = new List<ElementToFind>();
            List<string> graphs = wordsPerGrapheme.Keys.shuffle().ToList();
            int nb = graphs.Count();
            int index = 0;
            while (listOfElements.Count < nbWordsMax && nb > 0)
            {
                string grapheme = graphs.ElementAt(index % nb);
                if (wordsPerGrapheme[grapheme].Any())
                {
                    Word word = wordsPerGrapheme[grapheme].ElementAt(0);
                    int nbGraphemes = word.graphemes.Count();
                    List<int> pos = new List<int>();
                    if (positions == GraphemePositions.None)
                    {
                        pos.Add(word.graphemes.indexOfIgnoreCase(grapheme));
                    }
                    if (positions.hasFlag(GraphemePositions.First))
                    {
                        pos.Add(0);
                    }
                    if (positions.hasFlag(GraphemePositions.Last))
                    {
                        pos.Add(nbGraphemes - 1);
                    }
                    if (positions.hasFlag(GraphemePositions.Middle))
                    {
                        pos.Add(Random.Range(1, nbGraphemes - 1));
                    }
                    if (! pos.Any())
                    {
                        pos.Add(Random.Range(0, nbGraphemes));
                    }
                    int position = pos.random();
                    ElementToFind elem = new ElementToFind
                    {
                        word = word,
                        grapheme = word.graphemes.ElementAt(position),
                        phonemeSound = word.phonemeSounds.ElementAt(position),
                        found = false
                    };
                    listOfElements.Add(elem);
                    wordsPerGrapheme[grapheme].RemoveAt(0);
                }
                else
                {
                    graphs.Remove(grapheme);
                    nb = graphs.Count();
                    index--;
                    if (nb == 0)
                    {
                        break;
                    }
                }
                index++;
            }
            wordsToFind = listOfElements.shuffle();
            foreach (ElementToFind elem in wordsToFind)
            {
                List<Word> themListaw = elem.word.muchTheSame(WordsManager.words.onlyAnimated()).shuffle().ToList();
                while (themListaw.Count() <= nbWordsRequired)
                {
                    themListaw.Add(WordsManager.words.random(w => w.graphemes.Count() == elem.word.graphemes.Count()));
                }
                muchTheSameWords.Add(elem, themListaw.Take(nbWordsRequired).AsEnumerable());
            }
        }
    }
}
