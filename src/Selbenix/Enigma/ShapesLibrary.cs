/*
 * Asset holding the serialized shapes and exposing them as a RandomCollection that is built on
 * first access and then cached. Because of that cache, changes to the array made later are not
 * seen.
 */
using UnityEngine;
using Selbenix.UnityTools;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "ShapesLibrary", menuName = "EnigmaLetters/ShapesLibrary")]
    public class ShapesLibrary : ScriptableObject
    {
        [SerializeField] private Shape[] shapes;
        private RandomCollection<Shape> randomShapes;

        public RandomCollection<Shape> Shapes
        {
            get
            {
                if (randomShapes == null) randomShapes = new RandomCollection<Shape>(shapes);
                return randomShapes;
            }
        }
    }
}
