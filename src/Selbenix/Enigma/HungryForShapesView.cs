/*
 * Drives the visuals of the shape-feeding round. At each setup the monster's mouth takes the shape
 * to find, and on the first tutorial round both players get hint bubbles. Each piece read is
 * echoed in that player's stamp box, and help hands may follow. After a win the winning player's
 * piece image flies and scales into the found slot at IterationIndex - 1 while the dot at the same
 * index is hidden. The end hook turns the dots back on and empties the slots. Model is cast from
 * ActivityModel in HookInitView, and every hook that reads Model relies on that.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Selbenix.M_Detection;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Selbenix.Enigma
{
    public class HungryForShapesView : LetterSequenceView
    {
        [SerializeField]
        private Spinach spinach;
        Spinach Spinach
        {
            get
            {
                return spinach;
            }
        }

        [SerializeField]
        private Monster monster;
        Monster Monster
        {
            get
            {
                return monster;
            }
        }

        [SerializeField]
        private List<NorvovelImage> foundImagesList;
        List<NorvovelImage> FoundImageList
        {
            get
            {
                return foundImagesList;
            }
        }

        [SerializeField]
        private List<NorvovelImage> dotsList;
        List<NorvovelImage> DotsList
        {
            get
            {
                return dotsList;
            }
        }

        [SerializeField]
        private List<animatedImagesComponent> animatedImagesComponents;
        public NorvovelImage WinningPlayerAnimatedImage
        {
            get
            {
                // Picks the entry whose indexPlayer equals the model's winning index; List.Find
                // gives a default struct, whose image is null, when no entry matches.
                return animatedImagesComponents.Find(a => a.indexPlayer == Model.indexWinningPlayer).animatedImage;
            }
        }

        protected HungryForShapesModel Model
        { get; private set; }

        [SerializeField]
        private AudioClip soundMouth;

        [SerializeField]
        private UnityEvent onSetUpMouth;

        [SerializeField]
        private UnityEvent onViewEnd;

        protected override IEnumerator HookOnModelInit()
        {
            yield return base.HookOnModelInit();
            yield return ShowTutoBubbles();
        }

        protected override void HookInitView()
        {
            base.HookInitView();
            Model = this.ActivityModel as HungryForShapesModel;
        }

        protected override IEnumerator HookSetUp()
        {
            // Once every iteration is used, setup does nothing.
            if (Model.IterationIndex < Model.NumberMaxIterations)
            {
                Monster.SetMouth(Model.ShapeToFind);
                // Hints appear only on the first round and only while the tutorial pref is on.
                if (Model.IterationIndex == 0 && Model.IsTutorialOn.CurrentPlayerPref)
                {
                    HelpPlayer(Model.IndexOutlinePlayer, Model.AllLettersLibrary.GetOutline(Model.ShapeToFind));
                    HelpPlayer(Model.IndexSolidPlayer, Model.AllLettersLibrary.GetSolid(Model.ShapeToFind));
                }
                onSetUpMouth.Invoke();
                
                yield return null;
            }
        }

        protected override IEnumerator HookOnModelUpdate()
        {
            TriggerPlayAudioClip(ActivityModel.GoodAnswer);
            // Slots and dots are indexed by IterationIndex - 1: with IterationIndex 1 the first
            // slot and first dot are used, so the index must be at least 1 here.
            Vector3 destinationPosition = FoundImageList[Model.IterationIndex - 1].transform.position;
            Vector3 destinationScale = FoundImageList[Model.IterationIndex - 1].transform.localScale;

            yield return Model.WaitFor(0.5f);

            foreach (var item in PlayerComponents)
            {
                // Stamp boxes are released and emptied before the flying copy of the winning piece
                // appears.
                item.stampBox.holdContent = false;
                item.stampBox.hideContent();
            }
            // The flying image must carry the winning letter's sprite before the move starts.
            SwitchImageForAnimation();

            spinach.PlayAnimation(Model.ShapeFound);
            DotsList[Model.IterationIndex - 1].enabled = false;
            // The whole move is awaited, so the 2.5 s pause starts only after the shape has
            // landed.
            yield return MoveAndScaleAnimation(WinningPlayerAnimatedImage.gameObject, destinationPosition, destinationScale, Model.MoveShapeDuration);
            
            yield return Model.WaitFor(2.5f);

            // Spinach is shown only after the arms animation has had MoveArmsDuration to play.
            Monster.SetHappyMouth();
            Monster.PlayAnimation(Monster.MonsterAnimation.ArmsAnimation);
            yield return Model.WaitFor(Model.MoveArmsDuration);
            Spinach.Show();
        }

        public override void HandlePiece(int indexPlayer, EnigmaLetter enigmaLetter, bool isGoodPiece)
        {
            // Shows the piece in the player's stamp box and starts the good or wrong feedback
            // coroutine without waiting for it, then decides whether to show help.
            PlayerComponent playerComponent = PlayerComponents.Find(p => p.indexPlayer == indexPlayer);
            playerComponent.stampBox.setContent(enigmaLetter);
            playerComponent.character.hideBubble();
            // Content is released by default and held again only when help is triggered below, so
            // the stamp box stays visible while the hand hint plays.
            playerComponent.stampBox.holdContent = false;

            if (isGoodPiece)
            {
                StartCoroutine(ShowGoodContent(indexPlayer));
            }
            else
            {
                StartCoroutine(ShowWrongContent(indexPlayer));
            }

            // SHOW HANDS FOR HELP
            if (indexPlayer == Model.IndexOutlinePlayer)
            {
                // On the first iteration help fires on every read, whatever the help counter says;
                // the return skips the solid-player check for this read.
                if (Model.HelpManagerOutline.HasToTriggerHelp || Model.IterationIndex == 0)
                {
                    playerComponent.stampBox.holdContent = true;
                    Model.HelpManagerOutline.TriggerHelp(playerComponent.stampBox, Model.AllLettersLibrary.GetOutline(Model.ShapeToFind));
                    return;
                }
            }

            if (indexPlayer == Model.IndexSolidPlayer)
            {
                if (Model.HelpManagerSolid.HasToTriggerHelp || Model.IterationIndex == 0)
                {
                    playerComponent.stampBox.holdContent = true;
                    Model.HelpManagerSolid.TriggerHelp(playerComponent.stampBox, Model.AllLettersLibrary.GetSolid(Model.ShapeToFind));
                }
            }
        }

        /// <summary>
        /// Black tint, the winning sprite and native size are applied first, so the flight starts
        /// from the sprite's own pixel size.
        /// </summary>
        private void SwitchImageForAnimation()
        {
            WinningPlayerAnimatedImage.color = Color.black;
            WinningPlayerAnimatedImage.sprite = Model.winningEnigmaLetter.Sprite;
            WinningPlayerAnimatedImage.SetNativeSize();
            WinningPlayerAnimatedImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// t rises by deltaTime / duration each frame, so a 0.5 s duration at 60 fps takes about 30
        /// frames. Vector3.Lerp clamps t, so the last frame lands exactly on the target even when t
        /// passes 1. A zero duration makes t infinite on the first step, which jumps straight to
        /// the target. The image then goes back to its start position and scale and is hidden, so
        /// it can be reused next round.
        /// </summary>
        public IEnumerator MoveAndScaleAnimation(GameObject _image, Vector3 _destination, Vector3 _destinationScale, float _duration)
        {
            _image.SetActive(true);
            float t = 0;
            Vector3 startPosition = _image.transform.position;
            Vector3 startScale = _image.transform.localScale;

            while (t < 1f)
            {
                t += Time.deltaTime / _duration;

                _image.transform.position = Vector3.Lerp(startPosition, _destination, t);
                _image.transform.localScale = Vector3.Lerp(startScale, _destinationScale, t);

                yield return null;
            }
            AssignFoundImage();
            _image.SetActive(false);
            _image.transform.position = startPosition;
            _image.transform.localScale = startScale;
        }

        public void PlayFeedSound()
        {
            TriggerPlayAudioClip(soundMouth);
        }

        /// <summary>
        /// Fills the same slot the flight aimed at, using the winning letter's sprite in black.
        /// </summary>
        private void AssignFoundImage()
        {
            FoundImageList[Model.IterationIndex - 1].color = Color.black;
            FoundImageList[Model.IterationIndex - 1].sprite = Model.winningEnigmaLetter.Sprite;
            FoundImageList[Model.IterationIndex - 1].SetNativeSize();
        }

        /// <summary>
        /// This method is not an iterator, so the reset and onViewEnd run as soon as it is called,
        /// before the base enumerator is iterated.
        /// </summary>
        protected override IEnumerator HookEnd()
        {
            ResetImages();

            onViewEnd?.Invoke();
            return base.HookEnd();
        }

        /// <summary>
        /// Found slots are made fully transparent and lose their sprite, so they look empty until
        /// AssignFoundImage fills them again.
        /// </summary>
        private void ResetImages()
        {
            foreach (var item in DotsList)
            {
                item.enabled = true;
            }
            foreach (var item in foundImagesList)
            {
                item.color = new Color(0, 0, 0, 0);
                item.sprite = null;
            }
        }
    }

    /// <summary>
    /// Pairs a player index with the image used to fly that player's winning piece;
    /// WinningPlayerAnimatedImage searches this list.
    /// </summary>
    [Serializable]
    struct animatedImagesComponent
    {
        public int indexPlayer;
        public NorvovelImage animatedImage;
    }
}
