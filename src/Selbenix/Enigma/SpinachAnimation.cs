/*
 * Asset pairing a shape with the name of an animation trigger for it.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "SpinachAnimation", menuName = "HungryForShape/SpinachAnimation")]
    public class SpinachAnimation : ScriptableObject
    {
        [SerializeField] private Shape shape;
        [SerializeField] private string triggerAnimation;

        public Shape Shape => shape;
        public string TriggerAnimation => triggerAnimation;
    }
}
