/*
 * Holds the train round's state: an array of wagons, each with a funny face, a colour-and-shape
 * combination and a validated element. The current target is worked out again on each access as
 * the first wagon that is visible and not yet valid. The colour-found and shape-found flags are
 * copied into the help manager as they are set. Init chooses libraries, starts element detection
 * and sets up every combination; each update clears both flags; ResetEndGame hides the faces and
 * unvalidates every element.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Selbenix.M_Detection;

using UnityEngine;

namespace Selbenix.Enigma
{
    public class TrainOfShapesModel : LetterSequenceModel
    {
        public int NumberPointsSet
        { get; set; }

        public IEnumerable<FunnyFaceWagonComponent> FunnyFacesComponents
        { get { return funnyFacesComponents; } }

        [SerializeField]
        private FunnyFaceWagonComponent[] funnyFacesComponents;


        public FunnyFaceWagonComponent FunnyFaceWagonComponentToFind
        {
            get
            {
                // FirstOrDefault returns a default component when every wagon is hidden or already
                // valid; callers test for this by comparing with a new component.
                return FunnyFacesComponents.FirstOrDefault(f => f.validatedElement.IsVisible && !f.validatedElement.IsValid);
            }
        }

        public FunnyFace FoundFunnyFace
        { get; set; }


        public int IndexColorFound
        { get; set; }

        public int IndexShapeFound
        { get; set; }

        public int IndexPlayerTutoColor
        { get { return indexPlayerTutoColor; } }


        public int IndexPlayerTutoSolid
        { get { return indexPlayerTutoSolid; } }


        [SerializeField]
        private int indexPlayerTutoColor;


        [SerializeField]
        private int indexPlayerTutoSolid;

        public EnigmaColor ColorTuto
        {
            get
            {
                // Null when no wagon is left to find; the view polls SolidTuto for null in the
                // same way before showing tutorial hints.
                return (!FunnyFaceWagonComponentToFind.Equals(new FunnyFaceWagonComponent())) ? FunnyFaceWagonComponentToFind.colorShapeCombination.EnigmaColor : null;
            }
        }

        public EnigmaSolid SolidTuto
        {
            get
            {
                return (!FunnyFaceWagonComponentToFind.Equals(new FunnyFaceWagonComponent())) ? AllLettersLibrary.GetSolid(FunnyFaceWagonComponentToFind.colorShapeCombination.Shape) : null;
            }
        }


        public bool IsColorFound
        {
            get
            {
                return isColorFound;
            }
            set
            {
                // The help manager gets the same value, so its hints know which half is already on
                // screen.
                isColorFound = value;
                helpManager.IsColorOnScreen = value;
            }
        }

        public bool IsShapeFound
        {
            get
            {
                return isShapeFound;
            }
            set
            {
                isShapeFound = value;
                helpManager.IsShapeOnScreen = value;
            }
        }

        [SerializeField]
        private CombinationToFindInitializer combinationToFindInitializer;

        [SerializeField]
        private RectTransformElementsDetector rectTransformElementsDetector;

        [Space]
        [SerializeField]
        private float lightFlashingDuration;
        public float LightFlashingDuration
        { get { return lightFlashingDuration; } }
        [SerializeField]
        private ColorShapeHelpManager helpManager;
        public ColorShapeHelpManager HelpManager
        { get { return helpManager; } }

        [SerializeField]
        private BooleanToCheck hasLeftPlayerWon;
        public BooleanToCheck HasLeftPlayerWon
        { get { return hasLeftPlayerWon; } }
        [SerializeField]
        private BooleanToCheck hasRightPlayerWon;
        public BooleanToCheck HasRightPlayerWon
        { get { return hasRightPlayerWon; } }

        private bool isColorFound, isShapeFound;

        public override bool IsActivityEnded
        {
            get
            {
                // Either counter can end the round. With a maximum of 4, three wins plus one
                // missed wagon give NumberPointsSet 4 and end it.
                return (IterationIndex >= NumberMaxIterations || NumberPointsSet >= NumberMaxIterations);
            }
        }

        protected override void HookInitModel()
        {
            base.HookInitModel();

            // Both win flags start true at each init; the controller turns both false when any
            // wagon leaves unvalidated.
            hasLeftPlayerWon.boolean = true;
            hasRightPlayerWon.boolean = true;

            combinationToFindInitializer.LettersLibrary = IsEasyModeOn.CurrentPlayerPref ? EasyLettersLibrary : AllLettersLibrary;
            combinationToFindInitializer.ShapesLibrary = IsEasyModeOn.CurrentPlayerPref ? EasyShapesLibrary : AllShapesLibrary;
            // Help lookups always use the full library, whatever the easy-mode pref, just as the
            // controller does when it reads pieces.
            helpManager.Library = AllLettersLibrary;
            rectTransformElementsDetector.StartDetection();

            foreach (var item in funnyFacesComponents)
            {
                // Runs after the libraries are assigned above, so each combination is built from
                // the chosen libraries.
                combinationToFindInitializer.Initialize(item.colorShapeCombination);
            }
        }

        protected override void HookUpdateModel()
        {
            base.HookUpdateModel();

            // Cleared after each win so the next wagon starts with nothing found; IndexColorFound
            // and IndexShapeFound are left as they are.
            IsColorFound = false;
            IsShapeFound = false;
        }

        public void ResetEndGame()
        {
            IterationIndex = 0;
            NumberPointsSet = 0;

            // Unvalidating every element lets FunnyFaceWagonComponentToFind start again from the
            // first visible wagon.
            foreach (var item in funnyFacesComponents)
            {
                item.funnyFace.ShowFace(false);
                item.validatedElement.IsValid = false;
            }
        }
    }
}
