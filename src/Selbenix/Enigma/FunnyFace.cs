/*
 * Displays a face over a coloured shape. Start disables the animator, and both SetFunnyFace
 * overloads enable it: one fetches a fresh face from FacesManager for this object's shape, the
 * other copies face, shape and colour from another FunnyFace. After either has run, CloseEyes and
 * OpenEyes swap between the face's two sprites, and ResetImage clears the visuals without
 * deactivating the object.
 */
using Selbenix.Enigma.Extensions;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Selbenix.Enigma
{
    public class FunnyFace : MonoBehaviour
    {
        [SerializeField]
        private Animator animator;
        private Animator Animator => animator;

        [SerializeField]
        private NorvovelImage imgFace;
        private NorvovelImage ImgFace => imgFace;

        [SerializeField]
        private NorvovelImage imgCombination;
        private NorvovelImage ImgCombination => imgCombination;

        [SerializeField]
        private RectTransform myRectTransform;
        public RectTransform MyRectTransform => myRectTransform;

        [SerializeField]
        private FacesManager facesManager;
        private FacesManager FacesManager => facesManager;

        [SerializeField]
        private Camera camera;
        private Camera Camera => camera;

        [SerializeField]
        private ColorShapeCombination colorSolidCombination;

        private Face face;

        void Start()
        {
            Animator.enabled = false;
        }

        public void SetFunnyFace()
        {
            Animator.enabled = true;
            // The face is looked up by the shape's ShapeName, so that name must be a key in
            // FacesManager's dictionary.
            face = FacesManager.getFace(colorSolidCombination.Shape.ShapeName);
            face.spriteEyesOpen = Extensions.Activity.getSprite(Extensions.Activity.SpriteType.Face, face.stringEyesOpen, new Vector2Int(500, 500));
            face.spriteEyesClosed = Extensions.Activity.getSprite(Extensions.Activity.SpriteType.Face, face.stringEyesClosed, new Vector2Int(500, 500));
            ImgFace.sprite = face.spriteEyesOpen;
            ImgCombination.sprite = colorSolidCombination.Sprite;
            ImgCombination.color = colorSolidCombination.EnigmaColor.Color;
            // SetNativeSize runs after the sprites are set, so each image takes the size of its
            // new sprite.
            ImgCombination.SetNativeSize();
            ImgFace.SetNativeSize();
        }

        /// <summary>
        /// Copies the other object's face and the sprite and colour of its combination image. It
        /// also writes that object's EnigmaColor and Shape into this combination, so later reads of
        /// this combination match the source.
        /// </summary>
        public void SetFunnyFace(FunnyFace funnyFace)
        {
            Animator.enabled = true;
            face = funnyFace.face;
            ImgFace.sprite = face.spriteEyesOpen;
            ImgCombination.sprite = funnyFace.ImgCombination.sprite;
            ImgCombination.color = funnyFace.ImgCombination.color;
            colorSolidCombination.EnigmaColor = funnyFace.colorSolidCombination.EnigmaColor;
            colorSolidCombination.Shape = funnyFace.colorSolidCombination.Shape;
            ImgCombination.SetNativeSize();
            ImgFace.SetNativeSize();
        }


        /// <summary>
        /// Needs a face assigned by SetFunnyFace first; before that the face field is null.
        /// </summary>
        public void CloseEyes()
        {
            ImgFace.sprite = face.spriteEyesClosed;
        }

        public void OpenEyes()
        {
            ImgFace.sprite = face.spriteEyesOpen;
        }

        public void ShowFace(bool show)
        {
            ImgFace.gameObject.SetActive(show);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// White with zero alpha makes the combination image invisible while its sprite stays
        /// assigned.
        /// </summary>
        public void ResetImage()
        {
            ImgCombination.color = new Color(1, 1, 1, 0);
            ShowFace(false);
        }
    }
}
