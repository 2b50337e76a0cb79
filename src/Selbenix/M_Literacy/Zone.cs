/*
 * Serializable top level of the lesson tree: a named zone holding its sequences, with index
 * defaulting to -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Selbenix.M_Literacy
{
    [Serializable]
    public class Zone:NorvovelBaseClass
    {
        public string name = string.Empty;
        public List<Sequence> sequences = new List<Sequence>();
        public int index = -1;
    }
}
