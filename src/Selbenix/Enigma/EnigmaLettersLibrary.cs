/*
 * An asset holding one serialized array of letters and exposing them split by kind. The
 * RandomCollection for each kind is built on first access by filtering the array, then cached in
 * its field, so changes to the array after that first access are not seen. GetSolid and GetOutline
 * search those cached collections by shape.
 */
using System.Linq;
using Selbenix.UnityTools;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "EnigmaLettersLibrary", menuName = "EnigmaLetters/Library")]
    public class EnigmaLettersLibrary : ScriptableObject
    {
        [SerializeField] private EnigmaLetter[] enigmaLetters;

        //optimisation
        private RandomCollection<EnigmaColor> enigmaColors;
        private RandomCollection<EnigmaSolid> enigmaSolids;
        private RandomCollection<EnigmaOutline> enigmaOutlines;
        private RandomCollection<EnigmaShapedLetter> enigmaShapedLetters;

        public RandomCollection<EnigmaColor> EnigmaColors
        {
            get
            {
                // Matches the exact type, so only letters whose runtime type is EnigmaColor itself
                // are kept, not subclasses.
                if (enigmaColors == null) enigmaColors = new RandomCollection<EnigmaColor>(enigmaLetters.Where(e => e.GetType() == typeof(EnigmaColor)).Cast<EnigmaColor>());
                return enigmaColors;
            }
        }

        public RandomCollection<EnigmaSolid> EnigmaSolids
        {
            get
            {
                if (enigmaSolids == null) enigmaSolids = new RandomCollection<EnigmaSolid>(enigmaLetters.Where(e => e.GetType() == typeof(EnigmaSolid)).Cast<EnigmaSolid>());
                return enigmaSolids;
            }
        }

        public RandomCollection<EnigmaOutline> EnigmaOutlines
        {
            get
            {
                if (enigmaOutlines == null) enigmaOutlines = new RandomCollection<EnigmaOutline>(enigmaLetters.Where(e => e.GetType() == typeof(EnigmaOutline)).Cast<EnigmaOutline>());
                return enigmaOutlines;
            }
        }

        public RandomCollection<EnigmaShapedLetter> EnigmaShapedLetters
        {
            get
            {
                // Unlike the other filters this one uses 'is', so both EnigmaSolid and
                // EnigmaOutline letters land in this collection.
                if (enigmaShapedLetters == null) enigmaShapedLetters = new RandomCollection<EnigmaShapedLetter>(enigmaLetters.Where(e => e is EnigmaShapedLetter).Cast<EnigmaShapedLetter>());
                return enigmaShapedLetters;
            }
        }

        /// <summary>
        /// Returns the first letter whose id equals the given string, or null when no letter
        /// matches.
        /// </summary>
        public EnigmaLetter GetEnigmaLetter(string id) => enigmaLetters.FirstOrDefault(e => e.Id.Equals(id));

        /// <summary>
        /// Returns a solid whose Shape equals the given one, or null when the library holds none
        /// for it.
        /// </summary>
        public EnigmaSolid GetSolid(Shape shape) => EnigmaSolids.FirstOrDefault(e => e.Shape.Equals(shape));
        
        public EnigmaOutline GetOutline(Shape shape) => EnigmaOutlines.FirstOrDefault(e => e.Shape.Equals(shape));
    }
}
