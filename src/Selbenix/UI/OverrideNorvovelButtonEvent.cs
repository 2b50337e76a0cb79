using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Selbenix.UI
{
    [Serializable]
    public class OverrideNorvovelButtonEventValue
    {
        // Une valeur d'enum du AppName
        public NorvovelAppString app;

        // L'évènement à déclencher
        public UnityEvent customEvent;
    }

    public class OverrideNorvovelButtonEvent : MonoBehaviour
    {
        // Le norvovel button à modifié
        [SerializeField]
        private NorvovelButton btnComponent;

        // Le tableau des données à partager
        [SerializeField]
        private List<OverrideNorvovelButtonEventValue> valuesToOverride;

        // Use this for initialization
        void Start()
        {
            // On cherche dans la liste à quel enum est celui de l'application présente
            var valueToUse = valuesToOverride.Find(v => v.app == GameManager.appName);
            if (valueToUse != null)
            {
                // Et on le change dans le UnityEvent
                btnComponent.changeCustomEvent(valueToUse.customEvent);
            }
        }
    }
}
