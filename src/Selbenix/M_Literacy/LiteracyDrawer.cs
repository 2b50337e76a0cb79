/*
 * Keeps this object active in the editor and in any non-Production environment, and destroys it in
 * Production builds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Selbenix.M_Literacy
{
    public class LiteracyDrawer : MonoBehaviour
    {
        private void Awake()
        {
            if (Application.isEditor)
            {
                gameObject.SetActive(true);
            }
            else if (GameManager.environment != EnvironmentType.Production)
            {
                gameObject.SetActive(true);
            }
            else
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
