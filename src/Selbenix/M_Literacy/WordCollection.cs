/*
 * Serializable wrapper holding a list of words.
 */
using System;
using System.Collections.Generic;

namespace Selbenix.M_Literacy
{
    [Serializable]
    public class WordCollection
    {
        public List<Word> words = new List<Word>();
    }
}
