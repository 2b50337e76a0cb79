/*
 * On Start, begins detection setup and forwards its completion to the static onInit event when
 * anything has subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Selbenix.M_Detection
{
    public class DetectionInitializer : MonoBehaviour
    {
        public static event Action onInit;

        void Start()
        {
            DetectionManager.initDetection(() =>
            {
                if (onInit != null)
                {
                    onInit();
                }
            });
        }
    }
}
