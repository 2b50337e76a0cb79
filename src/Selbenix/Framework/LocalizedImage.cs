/*
 * Shows the localized sprite for key in an Image and applies it again whenever the manager
 * refreshes registered components. ChangeImage swaps the key at run time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Framework
{
    [RequireComponent(typeof(Image))]
    public class LocalizedImage : MonoBehaviour, LocalizedComponent
    {
        private Image image;
        public string key;

        private void Start()
        {
            image = GetComponent<Image>();
            LocalizationManagerOLD.instance.Register(this);
            Refresh();
        }

        private void OnDestroy()
        {
            LocalizationManagerOLD.instance.Unregister(this);
        }

        public void Refresh()
        {
            // A null or empty key leaves the current sprite as it is.
            if (key == null || key.Equals(string.Empty))
            {
                return;
            }

            // Refresh can run through ChangeImage before Start has cached the Image, so the
            // component is fetched here if it is still missing.
            if (image == null) {
                image = GetComponent<Image>();
            }

            image.sprite = LocalizationManagerOLD.instance.GetSprite(key);
        }

        public void ChangeImage(string newKey)
        {
            key = newKey;
            this.Refresh();
        }
    }
}
