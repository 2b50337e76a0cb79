/*
 * Tracks one two-player team's progress toward its color-and-shape combination. TryValidateLetter
 * records who holds each find in indexColor and indexShape, and it clears a player's earlier find
 * before it checks their new letter. As a result each player holds at most one of the two finds at
 * a time. The combination counts as found once both flags are set. While the tutorial pref is on
 * and NumberValidations is zero, validation goes through TryValidateLetterTuto instead, and only
 * the designated tutorial players can score there.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class FourPlayerGameTeam : MonoBehaviour
    {
        [SerializeField] private int indexTeam;
        [SerializeField] private PlayerComponent player1;
        [SerializeField] private PlayerComponent player2;
        [SerializeField] private Transform transformShowCombination;
        [SerializeField] private ColorShapeCombination colorShapeCombination;
        [SerializeField] private FourPlayerCombinationInjector combinationInjector;

        //to manage a specific case for the tutorial
        [SerializeField] private int indexTutoColor;
        [SerializeField] private int indexTutoShape;
        [SerializeField] private BooleanPlayerPref isTutorialOn;

        [SerializeField] private BooleanToCheck hasPlayer1Won;
        [SerializeField] private BooleanToCheck hasPlayer2Won;

        public int IndexTeam => indexTeam;
        public PlayerComponent Player1 => player1;
        public PlayerComponent Player2 => player2;

        public Transform TransformShowCombination => transformShowCombination;
        public ColorShapeCombination ColorShapeCombination => colorShapeCombination;
        public FourPlayerCombinationInjector CombinationInjector => combinationInjector;

        //used for the tutorial
        public EnigmaLetter LetterToFindPlayer1Tuto { get; set; }
        public EnigmaLetter LetterToFindPlayer2Tuto { get; set; }

        public EnigmaLettersLibrary Library { get; set; }


        public bool ColorFound { get; set; }
        public bool ShapeFound { get; set; }

        /// <summary>
        /// These are the player indexes that currently hold the color and shape finds. Clearing a
        /// holder writes 0 here.
        /// </summary>
        private int indexColor;
        private int indexShape;

        /// <summary>
        /// Within this class NumberValidations is only read, to choose the tutorial path while it
        /// is zero; it is set from outside.
        /// </summary>
        public int NumberValidations { get; set; }
        public BooleanToCheck HasPlayer1Won => hasPlayer1Won;
        public BooleanToCheck HasPlayer2Won => hasPlayer2Won;

        public bool Contains(PlayerComponent player)
        {
            return player.indexPlayer == Player1.indexPlayer || player.indexPlayer == Player2.indexPlayer;
        }

        public bool TryValidateLetter(EnigmaLetter letter, PlayerComponent player)
        {
            // A player who submits again gives up whatever they held. For example, if player 3
            // found the shape and then submits a wrong color, indexShape resets to 0, ShapeFound
            // becomes false, and the call returns false.
            if (player.indexPlayer == indexColor)
            {
                indexColor = 0;
                ColorFound = false;
            }

            if (player.indexPlayer == indexShape)
            {
                indexShape = 0;
                ShapeFound = false;
            }

            if (NumberValidations == 0 && isTutorialOn.CurrentPlayerPref) return TryValidateLetterTuto(letter, player);

            // Any shaped letter, solid or outline, matches by shape alone. The !ShapeFound check
            // stops a second player from taking the shape while someone else holds it.
            if (letter is EnigmaShapedLetter enigmaShapedLetter && enigmaShapedLetter.Shape == colorShapeCombination.Shape && !ShapeFound)
            {
                indexShape = player.indexPlayer;
                ShapeFound = true;
                return true;
            }


            // The color is compared by asset reference, not by its Color value.
            if (letter is EnigmaColor enigmaColor && enigmaColor == colorShapeCombination.EnigmaColor && !ColorFound)
            {
                indexColor = player.indexPlayer;
                ColorFound = true;
                return true;
            }

            return false;
        }

        private bool TryValidateLetterTuto(EnigmaLetter letter, PlayerComponent player)
        {
            // In the tutorial only the designated player can take each find, and for the shape
            // only the solid letter counts.
            if (player.indexPlayer == indexTutoColor && letter == colorShapeCombination.EnigmaColor)
            {
                indexColor = player.indexPlayer;
                ColorFound = true;
                return true;
            }

            if (player.indexPlayer == indexTutoShape && letter == Library.GetSolid(colorShapeCombination.Shape))
            {
                indexShape = player.indexPlayer;
                ShapeFound = true;
                return true;
            }

            return false;
        }

        public bool IsCombinationFound() => ColorFound && ShapeFound;

        public void ResetLettersFound()
        {
            ColorFound = false;
            ShapeFound = false;
        }

        /// <summary>
        /// Flashes a hint in the player's stamp box: the solid shape for the tutorial shape player,
        /// or the color for the tutorial color player. Any other team member gets the box shown and
        /// flashed with whatever content it already had.
        /// </summary>
        public void HelpPlayer(PlayerComponent player)
        {
            if (!Contains(player))
            {
                Debug.LogWarning("team doesn't contains player");
                return;
            }

            if (player.indexPlayer == indexTutoShape)
            {
                player.stampBox.setContent(Library.GetSolid(colorShapeCombination.Shape));
            }
            else if (player.indexPlayer == indexTutoColor)
            {
                player.stampBox.setContent(colorShapeCombination.EnigmaColor);
            }
            player.stampBox.showContent();
            player.stampBox.playAnimation(StampBoxAnimation.Flash);
        }

        /// <summary>
        /// Writes the same result into both players' win flags.
        /// </summary>
        public void SetWin(bool value)
        {
            hasPlayer1Won.boolean = value;
            hasPlayer2Won.boolean = value;
        }
    }
}
