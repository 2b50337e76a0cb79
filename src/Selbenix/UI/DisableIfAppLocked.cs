using UnityEngine;

namespace Selbenix.UI
{
	public class DisableIfAppLocked : MonoBehaviour
	{		
		// Use this for initialization
		void Start ()
		{
		    gameObject.SetActive(GameManager.isUnlocked);
        }
	}

}
