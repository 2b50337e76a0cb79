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
            else if (GameManager.environment == Environment.IMENEO)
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
