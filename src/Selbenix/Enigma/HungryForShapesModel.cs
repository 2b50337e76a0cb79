/*
 * Keeps score for a two-player shape-matching round. Each model update gives a point to the player
 * whose index equals indexWinningPlayer, then draws the next shape to find from the library chosen
 * at init (easy or full). SetWinners copies the result into two BooleanToCheck assets, and
 * ResetEndGame clears the iteration and scores for a replay. Other code must set
 * indexWinningPlayer and winningEnigmaLetter before the update so that scoring and the view's
 * animation use the new round's winner.
 */
using Selbenix.M_Detection;

using UnityEngine;

namespace Selbenix.Enigma
{
    public class HungryForShapesModel : LetterSequenceModel
    {
        [SerializeField]
        private int indexSolidPlayer;

        public int IndexSolidPlayer
        { get { return indexSolidPlayer; } }


        [SerializeField]
        private int indexOutlinePlayer;

        public int IndexOutlinePlayer
        { get { return indexOutlinePlayer; } }


        [Space]

        [SerializeField]
        private float moveShapeDuration;

        public float MoveShapeDuration
        { get { return moveShapeDuration; } }


        [SerializeField]
        private float moveArmsDuration;

        public float MoveArmsDuration
        { get { return moveArmsDuration; } }


        [SerializeField]
        private LetterHelpManager helpManagerOutline;

        public LetterHelpManager HelpManagerOutline
        { get { return helpManagerOutline; } }


        [SerializeField]
        private LetterHelpManager helpManagerSolid;

        public LetterHelpManager HelpManagerSolid
        { get { return helpManagerSolid; } }


        [SerializeField]
        private BooleanToCheck hasPlayerSolidWon;

        [SerializeField]
        private BooleanToCheck HasPlayerOutlineWon;


        private int pointsSolid, pointsOutline;

        /// <summary>
        /// A tie counts as a win for both: with 3 points each, SolidWon and OutlineWon both return
        /// true.
        /// </summary>
        public bool SolidWon
        {
            get
            {
                return pointsSolid >= pointsOutline;
            }
        }

        public bool OutlineWon
        {
            get
            {
                return pointsOutline >= pointsSolid;
            }
        }


        public Shape ShapeToFind
        { get; set; }


        public Shape ShapeFound
        { get; set; }

        public int indexWinningPlayer
        { get; set; }

        public EnigmaLetter winningEnigmaLetter
        { get; set; }

        public ShapesLibrary ShapesToFindLibrary;

        public override bool IsActivityEnded
        {
            get
            {
                return (IterationIndex >= NumberMaxIterations);
            }
        }

        protected override void HookInitModel()
        {
            base.HookInitModel();
            // The library is picked once per init and reused by every later draw in
            // HookUpdateModel, so a change to the easy-mode pref applies only from the next init.
            ShapesToFindLibrary = IsEasyModeOn.CurrentPlayerPref ? EasyShapesLibrary : AllShapesLibrary;
            ShapeToFind = ShapesToFindLibrary.Shapes.Get();
        }

        protected override void HookUpdateModel()
        {
            base.HookUpdateModel();

            // A winning index that matches neither configured player scores nothing; if both
            // player indices were set to the same value, one win would score for both.
            if (indexWinningPlayer == IndexOutlinePlayer)
                pointsOutline++;

            if (indexWinningPlayer == IndexSolidPlayer)
                pointsSolid++;

            // The new shape is drawn after scoring, so ShapeToFind already names the next round's
            // target when the view's hooks run.
            ShapeToFind = ShapesToFindLibrary.Shapes.Get();
        }

        public void ResetEndGame()
        {
            // Only counters restart here; ShapeToFind, the winner fields and the chosen library
            // keep their values.
            IterationIndex = 0;
            pointsSolid = 0;
            pointsOutline = 0;
        }

        public void SetWinners()
        {
            // Both flags read the final point totals, so this belongs after the last update.
            hasPlayerSolidWon.boolean = SolidWon;
            HasPlayerOutlineWon.boolean = OutlineWon;
        }
    }
}
