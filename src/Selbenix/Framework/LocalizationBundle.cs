/*
 * Holds a serialized list of keyed entries, each a text, sprite or sound. LocalizationManagerOLD
 * reads only the field that matches an entry's type and skips SEPARATOR entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Framework
{
    public class LocalizationBundle : MonoBehaviour
    {
        [System.Serializable]
        public class LocalizedEntry
        {
            public enum Type
            {
                SPRITE,
                TEXT,
                SOUND,
                SEPARATOR
            }

            public Type type;
            public string key;

            public string text;

            public Sprite sprite;
            public AudioClip sound;
        }


        public List<LocalizedEntry> entries;
    }
}
