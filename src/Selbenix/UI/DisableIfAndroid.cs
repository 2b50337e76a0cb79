/*
 * Deactivates its GameObject at Start on Android and leaves it active elsewhere.
 */
using UnityEngine;

namespace Selbenix.UI
{
	public class DisableIfAndroid : MonoBehaviour
	{        
		private void Start ()
		{
		    gameObject.SetActive(Application.platform != RuntimePlatform.Android);
        }
	}

}
