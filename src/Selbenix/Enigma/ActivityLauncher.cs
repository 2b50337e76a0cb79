/*
 * Ties a controller's lifetime to this object: InitController on Start, TriggerDestroy when the
 * object is destroyed.
 */
using UnityEngine;

namespace Selbenix.Enigma
{
    public class ActivityLauncher : MonoBehaviour
    {
        [SerializeField] private ActivityController controller;

        private void Start()
        {
            controller.InitController();
        }

        private void OnDestroy()
        {
            controller.TriggerDestroy();
        }
    }
}
