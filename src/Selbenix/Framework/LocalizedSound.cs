/*
 * Loads the localized clip for key into an AudioSource and reloads it on language changes. Play
 * and GetLength act on whatever clip is current.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Framework
{
    [RequireComponent(typeof(AudioSource))]
    public class LocalizedSound : MonoBehaviour, LocalizedComponent
    {
        private AudioSource audioSource;
        public string key;

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
            LocalizationManagerOLD.instance.Register(this);
            this.Refresh();
        }

        private void OnDestroy()
        {
            LocalizationManagerOLD.instance.Unregister(this);
        }

        public void Refresh()
        {
            // With a null or empty key, the AudioSource keeps the clip it already has.
            if (key == null || key.Equals(string.Empty))
            {
                return;
            }
            audioSource.clip = LocalizationManagerOLD.instance.GetSound(key);
        }

        public void Play()
        {
            audioSource.Play();
        }

        /// <summary>
        /// Returns the clip length in seconds, so a clip must be assigned first.
        /// </summary>
        public float GetLength()
        {
            return audioSource.clip.length;
        }
    }
}
