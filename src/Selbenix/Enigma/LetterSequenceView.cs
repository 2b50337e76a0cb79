/*
 * Base view for letter games in which each player has a stamp box with a detection handler and a
 * character. The onPieceRead event passes subscriptions on to every player's detection handler, so
 * a single controller handler hears all zones and learns which one fired. HandlePiece puts a
 * letter in a player's box, hides the character's bubble and runs good or wrong feedback with a
 * yes or no sound. Its lifecycle hooks finish within a frame, and both wrong answer and help play
 * the model's wrong-answer clip.
 */
using Selbenix.M_Detection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Selbenix.Enigma
{
    [Serializable]
    public struct PlayerComponent
    {
        public int indexPlayer;
        public StampBox stampBox;
        public CharacterActivity character;

        /// <summary>
        /// Equality goes through ValueType.Equals, so two entries match only when index, stamp box
        /// and character all match; the default value has index 0 and null references.
        /// </summary>
        public static bool operator ==(PlayerComponent p1, PlayerComponent p2) => p1.Equals(p2);
        public static bool operator !=(PlayerComponent p1, PlayerComponent p2) => !p1.Equals(p2);
    }

    public abstract class LetterSequenceView : ActivityView
    {
        [SerializeField] private List<PlayerComponent> playerComponents;
        [SerializeField] private AudioClip[] soundsYes;
        [SerializeField] private AudioClip[] soundsNo;

        public List<PlayerComponent> PlayerComponents => playerComponents;
        protected LetterSequenceModel LetterSequenceModel { get; private set; }

        protected Selbenix.UnityTools.RandomCollection<AudioClip> SoundsYes;
        protected Selbenix.UnityTools.RandomCollection<AudioClip> SoundsNo;

        /// <summary>
        /// No delegate is stored here; each add or remove loops over the current player list, so
        /// players added later do not receive handlers that were attached earlier.
        /// </summary>
        public event SimpleDetectionHandlerAction onPieceRead
        {
            add
            {
                foreach (PlayerComponent p in PlayerComponents)
                    p.stampBox.detectionHandler.onPieceRead += value;
            }
            remove
            {
                foreach (PlayerComponent p in PlayerComponents)
                    p.stampBox.detectionHandler.onPieceRead -= value;
            }
        }

        /// <summary>
        /// Every character shows its bubble for 4 seconds at once, then the wait runs 5 seconds; 5
        /// is above the cached range, so a new wait object is created.
        /// </summary>
        protected IEnumerator ShowTutoBubbles()
        {
            foreach (PlayerComponent p in PlayerComponents)
                StartCoroutine(p.character.showBubbleTemporarily(4f));
            yield return this.ActivityModel.WaitFor(5);
        }

        protected virtual void HelpPlayer(int playerIndex, EnigmaLetter enigmaLetter)
        {
            StampBox s = PlayerComponents.Find(p => p.indexPlayer == playerIndex).stampBox;
            // Find gives a default entry with a null stamp box for an unknown index, and this
            // check skips it.
            if (s != null)
            {
                s.setContent(enigmaLetter);
                s.playAnimation(StampBoxAnimation.Flash);
                s.showContent();
            }
        }

        //                  Good/Wrong Pieces

        public virtual void HandlePiece(int indexPlayer, EnigmaLetter enigmaLetter, bool isGoodPiece)
        {
            // The index is expected to match a player; this path has no check for a missing one.
            PlayerComponent p = PlayerComponents.Find(c => c.indexPlayer == indexPlayer);
            p.stampBox.setContent(enigmaLetter);
            p.character.hideBubble();
            // The feedback runs on this view, so a ChangeState that stops all coroutines can cut
            // it short.
            if (isGoodPiece) StartCoroutine(ShowGoodContent(indexPlayer));
            else StartCoroutine(ShowWrongContent(indexPlayer));
        }

        public virtual IEnumerator ShowGoodContent(int indexPlayer)
        {
            TriggerPlayAudioClip(SoundsYes.Get());
            PlayerComponent player = PlayerComponents.FirstOrDefault(p => p.indexPlayer == indexPlayer);
            // An unknown index skips the animations, but the yes sound has already started.
            if (player != default)
            {
                player.character.playAnimation(CharacterActivity.CharacterAnimation.GoodAnswer);
                player.stampBox.stopAnimation(StampBoxAnimation.Flash);
                player.stampBox.showContent();
                yield return null;
            }
        }

        public virtual IEnumerator ShowWrongContent(int indexPlayer)
        {
            TriggerPlayAudioClip(SoundsNo.Get());
            var player = PlayerComponents.Find(p => p.indexPlayer == indexPlayer);
            player.character.playAnimation(CharacterActivity.CharacterAnimation.WrongAnswer);
            player.stampBox.playAnimation(StampBoxAnimation.Shake);
            player.stampBox.showContent();
            // The wrong letter stays visible for half a second before it is hidden again.
            yield return this.ActivityModel.WaitFor(0.5f);
            player.stampBox.hideContent();
        }

        protected override void HookInitView()
        {
            base.HookInitView();

            SoundsYes = new UnityTools.RandomCollection<AudioClip>(soundsYes);
            SoundsNo = new UnityTools.RandomCollection<AudioClip>(soundsNo);

            // The letter-sequence model is looked up on its own, after the base has already found
            // an ActivityModel.
            LetterSequenceModel = GetComponent<LetterSequenceModel>();

            if (LetterSequenceModel == null)
            {
                throw new MissingComponentException("ActivityModel Component Missing");
            }
        }
        protected override void HookOnDestroy()
        {

        }

        //                      OVERRIDES 
        protected override IEnumerator HookOnModelInit()
        {
            yield return null;
        }
        protected override IEnumerator HookOnModelUpdate()
        {
            base.HookOnModelUpdate();
            yield return null;
        }
        protected override IEnumerator HookSetUp()
        {
            yield return null;
        }
        protected override IEnumerator HookWrongAnswer()
        {
            // The clip plays in its own coroutine and this hook ends after one frame, so
            // onWrongAnswer, and with it the return of input, does not wait for the sound to
            // finish.
            TriggerPlayAudioClip(ActivityModel.WrongAnswer);
            yield return null;
        }
        protected override IEnumerator HookHelp()
        {
            // Help plays only the wrong-answer clip here; HelpPlayer is not called.
            yield return HookWrongAnswer();
        }
    }
}
