using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.UI
{
    [Serializable]
    public class OverrideChangeSceneValue
    {
        // Une valeur d'enum du AppName
        public NorvovelAppString app;

        // Une valeur d'enum du Scenes
        public NorvovelScenes scene;
    }

    public class OverrideChangeScene : MonoBehaviour
    {
        // Le NorvovelChangeScene à modifier
        [SerializeField]
        private NorvovelChangeScene changeSceneComponent;

        // Le tableau des données à partager
        [SerializeField]
        private List<OverrideChangeSceneValue> valuesToOverride;

        // Use this for initialization
        void Start()
        {
            // On cherche dans la liste à quel enum est celui de l'application présente
            var valueToUse = valuesToOverride.Find(v => v.app == GameManager.appName);
            if (valueToUse != null)
            {
                // Et on change la scène à charger
                changeSceneComponent.sceneChoose = valueToUse.scene.ToString();
            }
        }
    }
}
