/*
 * Empty MonoBehaviour whose instances are passed as cards to the controller's answer checks.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class ActivityComponent : MonoBehaviour
    {
    }
}
