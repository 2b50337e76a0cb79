/*
 * Serializable middle level: a sequence keyed by keyName, with its graphemes and activities.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Selbenix.M_Literacy
{
    [Serializable]
    public class Sequence:NorvovelBaseClass
    {
        public string keyName = string.Empty;
        /// <summary>
        /// Has no initializer, unlike the other lists, so it is null when a Sequence is built in
        /// code and not assigned.
        /// </summary>
        public List<string> graphemes;
        public List<Activity> activities = new List<Activity>();
        public int index = -1;
    }
}
