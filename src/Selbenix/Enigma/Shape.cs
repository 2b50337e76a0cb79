/*
 * Asset whose reference identifies a shape; it carries only a name string.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "Shape", menuName = "EnigmaLetters/Shape")]
    public class Shape : ScriptableObject
    {
        [SerializeField] private string shapeName;

        public string ShapeName => shapeName;
    }
}
