/*
 * Base model for letter games that holds easy and full letter and shape libraries, the tutorial
 * and easy-mode prefs, and an iteration counter. The counter returns to zero on each InitModel and
 * rises by one on each UpdateModel, so it counts good answers since the last init.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public abstract class LetterSequenceModel : ActivityModel
    {

        [SerializeField] private int numberMaxIterations;

        [SerializeField] private EnigmaLettersLibrary easyLettersLibrary;
        [SerializeField] private EnigmaLettersLibrary allLettersLibrary;

        [SerializeField] private ShapesLibrary allShapesLibrary;
        [SerializeField] private ShapesLibrary easyShapesLibrary;


        [SerializeField] private BooleanPlayerPref isTutorialOn;
        [SerializeField] private BooleanPlayerPref isEasyModeOn;
        public int NumberMaxIterations => numberMaxIterations;
        public EnigmaLettersLibrary AllLettersLibrary => allLettersLibrary;
        public EnigmaLettersLibrary EasyLettersLibrary => easyLettersLibrary;
        public ShapesLibrary AllShapesLibrary => allShapesLibrary;
        public ShapesLibrary EasyShapesLibrary => easyShapesLibrary;
        public BooleanPlayerPref IsTutorialOn => isTutorialOn;
        public BooleanPlayerPref IsEasyModeOn => isEasyModeOn;
        public int IterationIndex { get; protected set; }
  
        protected override void HookInitModel()
        {
            // Does not call the base hook, which is empty in ActivityModel.
            IterationIndex = 0;
        }
        protected override void HookUpdateModel()
        {
            // The subclass's work runs first when it calls this base at its end, so IterationIndex
            // still holds the old value during that work.
            base.HookUpdateModel();
            IterationIndex++;
        }

    }
}
