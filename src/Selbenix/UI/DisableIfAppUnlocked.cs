using UnityEngine;

namespace Selbenix.UI
{
	public class DisableIfAppUnlocked : MonoBehaviour
	{		
		// Use this for initialization
		void Start ()
		{
		    gameObject.SetActive(!GameManager.isUnlocked);
        }
	}
}
