/*
 * Sets a Button's pressed-state sprite to the localized sprite for key, and registers with the
 * manager so a language change applies the new one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Framework
{
    [RequireComponent(typeof(Button))]
    public class LocalizedButtonPress : MonoBehaviour, LocalizedComponent
    {
        private Button button;
        public string key;

        private void Awake()
        {
            button = GetComponent<Button>();
            LocalizationManagerOLD.instance.Register(this);
            Refresh();
        }

        private void OnDestroy()
        {
            LocalizationManagerOLD.instance.Unregister(this);
        }

        public void Refresh()
        {
            // SpriteState is a struct, so the copy is edited and then assigned back; without the
            // assignment the button would keep its old sprites.
            SpriteState state = button.spriteState;
            state.pressedSprite = LocalizationManagerOLD.instance.GetSprite(key);
            button.spriteState = state;
        }

    }
}
