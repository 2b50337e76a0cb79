/*
 * Deactivates its GameObject at Start when GameManager reports the Production environment; any
 * other environment keeps it active.
 */
using UnityEngine;

namespace Selbenix.UI
{
    public class DisableIfProduction : MonoBehaviour
    {		
        // Use this for initialization
        void Start ()
        {
            gameObject.SetActive(GameManager.environment != EnvironmentType.Production);
        }
    }

}
