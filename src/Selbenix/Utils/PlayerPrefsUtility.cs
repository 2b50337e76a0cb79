/*
 * Wraps Unity PlayerPrefs with typed storage: set picks float, int or string storage from the
 * runtime type of the value, and get decodes with the runtime type of the default, so both sides
 * must use the same type for a key. Every write or delete is saved immediately.
 */
using System;
using UnityEngine;

namespace Selbenix.Utils
{
    public static class PlayerPrefsUtility
    {
        public static void delete(string _key)
        {
            PlayerPrefs.DeleteKey(_key);
            PlayerPrefs.Save();
        }

        public static void deleteAll()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        public static bool has(string _key)
        {
            return PlayerPrefs.HasKey(_key);
        }

        public static void set<T>(string _key, T _value)
        {
            if (_value is float)
            {
                PlayerPrefs.SetFloat(_key, Convert.ToSingle(_value));
            }
            else if (_value is int)
            {
                PlayerPrefs.SetInt(_key, Convert.ToInt32(_value));
            }
            else if (_value is bool)
            {
                // bool has no PlayerPrefs slot and is stored as an int, true as 1 and false as 0.
                PlayerPrefs.SetInt(_key, Convert.ToInt32(_value));
            }
            else
            {
                // Everything else is stored as its ToString text; an enum thus becomes its member
                // name, which get parses back.
                PlayerPrefs.SetString(_key, _value.ToString());
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The stored value is read only if the key exists; otherwise the default is returned
        /// unchanged.
        /// </summary>
        public static T get<T>(string _key, T _defaultValue)
        {
            T result = _defaultValue;
            if (has(_key))
            {
                if (_defaultValue is float)
                {
                    result = (T)Convert.ChangeType(PlayerPrefs.GetFloat(_key), typeof(T));
                }
                else if (_defaultValue is int)
                {
                    result = (T)Convert.ChangeType(PlayerPrefs.GetInt(_key), typeof(T));
                }
                else if (_defaultValue is bool)
                {
                    // Only exactly 1 reads as true.
                    bool valueToConvert = PlayerPrefs.GetInt(_key) == 1;
                    result = (T)Convert.ChangeType(valueToConvert, typeof(T));
                }
                else
                {
                    string str = PlayerPrefs.GetString(_key);
                    if (typeof(T).IsEnum)
                    {
                        result = (T)Enum.Parse(typeof(T), str);
                    }
                    else
                    {
                        result = (T)Convert.ChangeType(str, typeof(T));
                    }
                }
            }
            return result;
        }
    }
}
