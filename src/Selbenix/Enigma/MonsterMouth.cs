/*
 * Asset pairing a mouth shape with a string id, both serialized and read-only at runtime.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    [CreateAssetMenu(fileName = "MonsterMouth", menuName = "HungryForShape/MonsterMouth")]
    public class MonsterMouth : ScriptableObject
    {
        [SerializeField] private Shape mouthShape;
        [SerializeField] private string mouthId;

        public Shape MouthShape => mouthShape;
        public string MouthId => mouthId;
    }
}
