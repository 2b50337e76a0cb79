using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

namespace Selbenix.UI
{
    [Serializable]
    public class OverrideNorvovelTextValue
    {
        // Une valeur d'enum du AppName
        public NorvovelAppString app;

        // La clé de localisation
        public string key;
    }

    public class OverrideNorvovelText : MonoBehaviour
    {
        // Le norvovel text à modifier
        [SerializeField]
        private NorvovelText txtComponent;

        // Le tableau des données à partager
        [SerializeField]
        private List<OverrideNorvovelTextValue> valuesToOverride;

        // Use this for initialization
        void Start()
        {
            // On cherche dans la liste à quel enum est celui de l'application présente
            var valueToUse = valuesToOverride.Find(v => v.app == GameManager.appName);
            if (valueToUse != null)
            {
                // On déclenche la loalisation
                txtComponent.refreshDisplay(valueToUse.key);
            }
        }
    }
}
