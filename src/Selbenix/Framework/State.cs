/*
 * StateButton turns a Button into a toggle: each click flips isPushed, raises onStateChange with
 * the new state, then onEnable or onDisable. When the state changes and the button uses
 * SpriteSwap, the normal and pressed sprites are exchanged, along with the LocalizedImage and
 * LocalizedButtonPress keys if both components exist, so the visuals follow the state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Selbenix.Framework
{   

    [Serializable]
    public class BoolEvent : UnityEvent<bool>
    {
    }

    [RequireComponent(typeof(Button))]
    public class StateButton : MonoBehaviour ,IPointerClickHandler
    {
        private string m_keyLocalizedImage;
        private string m_keyLocalizedButtonPress;
        private bool m_isPushed;

        private Button button;
        
        public BoolEvent onStateChange = new BoolEvent();

        
        public UnityEvent onEnable = new UnityEvent();
        public UnityEvent onDisable = new UnityEvent();        

        void Awake()
        {
            // The original keys are captured once; SwapSprites compares against them to decide
            // which way to swap.
            if (GetComponent<LocalizedImage>() != null && GetComponent<LocalizedButtonPress>() != null){
                m_keyLocalizedImage = GetComponent<LocalizedImage>().key;
                m_keyLocalizedButtonPress = GetComponent<LocalizedButtonPress>().key;
            }
            button = GetComponent<Button>();
        }

        public bool isPushed
        {
            set
            {
                // Acting only on a real change keeps repeated assignments of the same value, as
                // from StateButtonGroup, from swapping sprites again.
                if (m_isPushed != value)
                {
                    m_isPushed = value;

                    if (button.transition == Selectable.Transition.SpriteSwap)
                    {
                        SwapSprites();
                    }
                }
            }
            get
            {
                return m_isPushed;
            }
        }

        /// <summary>
        /// Exchanges the shown sprite with the pressed sprite, so two calls restore the start. If
        /// the image key still equals the original it takes the pressed key and vice versa;
        /// otherwise both return to their originals.
        /// </summary>
        public void SwapSprites()
        {
            Image targetImage = (Image)button.targetGraphic;
            Sprite temp = button.spriteState.pressedSprite;
            SpriteState state = button.spriteState;
            state.pressedSprite = targetImage.sprite;
            button.spriteState = state;
            targetImage.sprite = temp;

            if(GetComponent<LocalizedImage>() != null && GetComponent<LocalizedButtonPress>() != null){
                if (GetComponent<LocalizedImage>().key.Equals(m_keyLocalizedImage)){
                    GetComponent<LocalizedImage>().key = m_keyLocalizedButtonPress;
                    GetComponent<LocalizedButtonPress>().key = m_keyLocalizedImage;
                }else{
                    GetComponent<LocalizedImage>().key = m_keyLocalizedImage;
                    GetComponent<LocalizedButtonPress>().key = m_keyLocalizedButtonPress;
                }
            }
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks on a non-interactable button change nothing and raise no event.
            if (!button.interactable)
            {
                return;
            }

            isPushed = !isPushed;

            onStateChange.Invoke(m_isPushed);

            if (m_isPushed) { 
                onEnable.Invoke();
            }
            else {
                onDisable.Invoke();
            }

        }
    }
}
