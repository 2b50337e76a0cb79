/*
 * Wraps a chest's visuals for callers that sequence a reward scene. PlayAnimation maps each enum
 * value to an animator trigger, SetLocksDirection mirrors the lock panel, and SendRewards and
 * StopRewards rotate and toggle the reward panel. No state is kept here beyond the serialized
 * references, so the order of the unlock, open, close and lock steps is left to the animator and
 * the caller.
 */
using Selbenix;
using UnityEngine;

namespace Selbenix.Enigma
{
    public class Chest : MonoBehaviour
    {
        public enum ChestAnimation
        {
            UnlockChest,
            OpenChest,
            CloseChest,
            LockChest
        }

        public enum RewardsDirection
        {
            Right,
            Left
        }

        const string TRIGGER_UNLOCK_CHEST = "triggerUnlockChest";
        const string TRIGGER_LOCK_CHEST = "triggerLockChest";
        const string TRIGGER_OPEN_CHEST = "triggerOpenChest";
        const string TRIGGER_CLOSE_CHEST = "triggerCloseChest";

        [SerializeField]
        private Animator animator;
        public Animator Animator => animator;

        [SerializeField]
        private NorvovelImage imgLid;
        public NorvovelImage ImgLid => imgLid;

        [SerializeField]
        private GameObject panelRewards;
        public GameObject PanelRewards => panelRewards;

        [SerializeField]
        private Transform panelLocks;
        public Transform PanelLocks => panelLocks;

        public void PlayAnimation(ChestAnimation animation)
        {
            switch (animation)
            {
                case ChestAnimation.UnlockChest:
                    Animator.SetTrigger(TRIGGER_UNLOCK_CHEST);
                    break;

                case ChestAnimation.LockChest:
                    Animator.SetTrigger(TRIGGER_LOCK_CHEST);
                    break;

                case ChestAnimation.OpenChest:
                    Animator.SetTrigger(TRIGGER_OPEN_CHEST);
                    break;

                case ChestAnimation.CloseChest:
                    Animator.SetTrigger(TRIGGER_CLOSE_CHEST);
                    break;
            }
        }

        /// <summary>
        /// Left keeps the lock panel's x scale at 1 and Right sets it to -1, which mirrors the
        /// panel horizontally around its pivot.
        /// </summary>
        public void SetLocksDirection(RewardsDirection rewardsDirection)
        {
            float direction = (rewardsDirection == RewardsDirection.Left ? 1f : -1f);
            panelLocks.localScale = new Vector3(direction, 1f, 1f);
        }

        /// <summary>
        /// The panel is rotated about z before it is activated: Left gives 90 degrees and Right
        /// gives -90, so the two directions point opposite ways.
        /// </summary>
        public void SendRewards(RewardsDirection rewardsDirection)
        {
            float rotation = (rewardsDirection == RewardsDirection.Left ? 90f : -90f);
            PanelRewards.transform.eulerAngles = new Vector3(0f, 0f, rotation);
            PanelRewards.SetActive(true);
        }

        public void StopRewards()
        {
            PanelRewards.SetActive(false);
        }
    }
}
