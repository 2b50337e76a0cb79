/*
 * Fills the required Image with a sprite requested from SpriteManager by path plus ".png", which
 * is delivered to AssignSprite through a callback. Start requests the inspector path if it is set,
 * and Refresh requests it again.
 */
using Selbenix.Framework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Selbenix.Framework {
    [RequireComponent(typeof(Image))]
    public class StreamingSprite : MonoBehaviour {

        public string sprite;
        Sprite innerSprite;
        public bool borderFix = false;

        public bool m_lookForAt2x = false;

        private void Start() {
            if (!sprite.Equals(string.Empty)) {
                loadSprite(sprite);
            }
        }

        private void AssignSprite(Sprite sprite) {
            GetComponent<Image>().sprite = sprite;
        }

        /// <summary>
        /// Loads the sprite.
        /// </summary>
        /// <param name="_imgPath">Image path.</param>
        /// SpriteManager
        public void loadSprite(string _imgPath) {

            SpriteManager.instance.AskSprite(_imgPath + ".png", borderFix,
                                                new UnityAction<Sprite>(AssignSprite));


        }
		

        public void Refresh()
        {
            string path = sprite;
            if( Mathf.Max(Screen.width, Screen.height) >= 1920 && m_lookForAt2x == true ) {
				path += "@2x";
            }

            SpriteManager.instance.AskSprite(path + ".png", borderFix,
                                                new UnityAction<Sprite>(AssignSprite));
        }
    }
}
