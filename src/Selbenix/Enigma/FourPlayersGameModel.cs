/*
 * Holds the state of two teams racing to complete letter and shape combinations, where each
 * completed combination counts as one validation. Init gives both teams the full letter library
 * and picks easy or full libraries for the combination generator from a player pref. It then deals
 * each team a combination and clears their win flags. UpdateModel credits the team named by
 * IndexWinningTeam, clears its found letters and deals it a new combination. The activity ends
 * once either team reaches NumberMaxValidations.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class FourPlayersGameModel : LetterSequenceModel
    {
        //SERIALIZE FIELDS
        [SerializeField] private int numberMaxValidations;
        [SerializeField] private FourPlayerGameTeam team1;
        [SerializeField] private FourPlayerGameTeam team2;
        [SerializeField] private CombinationToFindInitializer combinationToFindInitializer;

        [Space]
        [SerializeField] private float unlockDuration;
        [SerializeField] private float openChestDuration;
        [SerializeField] private float rewardDuration;
        [SerializeField] private float beforeNewTurnDuration;
        [SerializeField] private float moveCombinationDuration;

        //PROPERTIES
        public int NumberMaxValidations => numberMaxValidations;

        public FourPlayerGameTeam Team1 => team1;
        public FourPlayerGameTeam Team2 => team2;

        public float UnlockDuration => unlockDuration;
        public float OpenChestDuration => openChestDuration;
        public float RewardDuration => rewardDuration;
        public float BeforeNewTurnDuration => beforeNewTurnDuration;
        public float MoveCombinationDuration => moveCombinationDuration;

        /// <summary>
        /// Written by the controller just before HandleGoodAnswer and read in HookUpdateModel.
        /// </summary>
        public int IndexWinningTeam { get; set; }
        public override bool IsActivityEnded
        {
            get
            {
                // With NumberMaxValidations at 3, the activity ends as soon as either team's count
                // reaches 3.
                if (team1.NumberValidations >= NumberMaxValidations ||
                    team2.NumberValidations >= NumberMaxValidations) return true;

                return false;
            }
        }
      

        protected override void HookInitModel()
        {
            // The base sets IterationIndex back to 0.
            base.HookInitModel();

            // Teams always validate against the full letter library, even when easy mode draws
            // combinations from the easy libraries.
            team1.Library = AllLettersLibrary;
            team2.Library = AllLettersLibrary;

            // The easy-mode pref is read on every init, so a change takes effect at the next
            // InitModel.
            combinationToFindInitializer.LettersLibrary = IsEasyModeOn.CurrentPlayerPref ? EasyLettersLibrary : AllLettersLibrary;
            combinationToFindInitializer.ShapesLibrary = IsEasyModeOn.CurrentPlayerPref ? EasyShapesLibrary : AllShapesLibrary;

            combinationToFindInitializer.Initialize(Team1.ColorShapeCombination);
            combinationToFindInitializer.Initialize(Team2.ColorShapeCombination);

            Team1.SetWin(false);
            Team2.SetWin(false);
        }

      

        protected override void HookUpdateModel()
        {
            // Any index other than Team1's credits Team2, since the else branch takes every other
            // value.
            if (Team1.IndexTeam == IndexWinningTeam)
            {
                Team1.NumberValidations++;
                Team1.ResetLettersFound();
                combinationToFindInitializer.Initialize(Team1.ColorShapeCombination);
            }
            else
            {
                Team2.ResetLettersFound();
                combinationToFindInitializer.Initialize(Team2.ColorShapeCombination);
                Team2.NumberValidations++;

            }
            // The base increments IterationIndex afterwards, so it counts combinations completed
            // by both teams together.
            base.HookUpdateModel();
        }
        public void ResetEndGame()
        {
            // Combinations stay as dealt; only the counts and found letters are cleared.
            Team1.NumberValidations = 0;
            Team1.ResetLettersFound();
            Team2.NumberValidations = 0;
            Team2.ResetLettersFound();
        }
        public void SetWinners()
        {
            // Team1 is checked first; when neither team has reached the maximum, both win flags
            // stay unchanged.
            if (Team1.NumberValidations >= NumberMaxValidations)
            {
                Team1.SetWin(true);
                Team2.SetWin(false);
            }
            else if (Team2.NumberValidations >= NumberMaxValidations)
            {
                Team1.SetWin(false);
                Team2.SetWin(true);
            }
        }
    }
}
