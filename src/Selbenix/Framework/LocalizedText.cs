/*
 * Fills a Text with the localized string for key and fills it again on language changes.
 * ChangeText swaps the key at run time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Framework
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour, LocalizedComponent
    {
        private Text text;
        public string key;

        private void Awake()
        {
            Refresh();
            LocalizationManagerOLD.instance.Register(this);
        }

        private void OnDestroy()
        {
            LocalizationManagerOLD.instance.Unregister(this);
        }

        public void Refresh()
        {
            // The Text is fetched on every call, so Refresh works even though Awake calls it
            // before Register.
            text = GetComponent<Text>();

            if (key == null || key.Equals(string.Empty))
            {
                return;
            }

            text.text = LocalizationManagerOLD.instance.GetText(key);

        }

        public void ChangeText(string newKey)
        {
            key = newKey;
            Refresh();
        }
    }

}
