/*
 * Shows collected keys, one per right answer, fires the trigger that sends them to the locks,
 * toggles a placeholder and plays a key sound with randomised pitch and volume.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    public class Keys : MonoBehaviour
    {
        public enum KeysAnimation
        {
            KeysToLocks
        }

        const string TRIGGER_KEYS_TO_LOCKS = "triggerKeysToLocks";

        [SerializeField]
        private Animator animator;
        public Animator Animator => animator;

        [SerializeField]
        private Image[] imgKeys;

        [SerializeField]
        private GameObject placeholderKeys;

        [SerializeField]
        private AudioSource audioSourceKeys;

        public Vector2 randomPitchRange = new Vector2(0.75f, 1.5f);
        public Vector2 randomVolumeRange = new Vector2(0.5f, 1f);

        public void PlayAnimation(KeysAnimation animation)
        {
            switch (animation)
            {
                case KeysAnimation.KeysToLocks:
                    Animator.SetTrigger(TRIGGER_KEYS_TO_LOCKS);
                    break;
            }
        }

        /// <summary>
        /// The count is one-based: one right answer activates imgKeys[0], so the value must lie
        /// between 1 and the array length. Keys shown earlier are not touched here.
        /// </summary>
        public void DisplayKey(int numberOfRightAnswers)
        {
            imgKeys[numberOfRightAnswers - 1].gameObject.SetActive(true);
        }

        public void DisplayPlaceholder(bool isShowing)
        {
            placeholderKeys.SetActive(isShowing);
        }

        public void ResetKeys()
        {
            foreach (Image imgKey in imgKeys)
                imgKey.gameObject.SetActive(false);
        }

        public void PlaySound()
        {
            if (audioSourceKeys.clip == null)
            {
                Debug.LogError("Keys sound missing!");
                return;
            }

            // Unity's float Random.Range includes both ends, so with the default ranges pitch
            // falls between 0.75 and 1.5 and volume between 0.5 and 1. Both settings stay on the
            // source until the next call.
            audioSourceKeys.pitch = Random.Range(randomPitchRange.x, randomPitchRange.y);
            audioSourceKeys.volume = Random.Range(randomVolumeRange.x, randomVolumeRange.y);
            audioSourceKeys.PlayOneShot(audioSourceKeys.clip);
        }
    }
}
