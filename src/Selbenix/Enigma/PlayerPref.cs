/*
 * An asset that wraps one saved setting under a serialized key. Reading asks PlayerPrefsUtility
 * for the key and passes the subclass's DefaultValue. Writing stores the value directly, with no
 * cached copy kept in between.
 */
using Selbenix.Utils;
using UnityEngine;

namespace Selbenix.Enigma
{
    public abstract class PlayerPref<T> : ScriptableObject
    {
        [SerializeField]
        private string key;
        public T CurrentPlayerPref
        {
            get
            {
                return PlayerPrefsUtility.get<T>(key, DefaultValue);
            }
            set
            {
                PlayerPrefsUtility.set<T>(key, value);
            }
        }

        protected abstract T DefaultValue { get; }
    }
}
