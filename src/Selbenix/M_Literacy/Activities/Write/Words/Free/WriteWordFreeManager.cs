using UnityEngine;

using Selbenix.M_Literacy.Activities;

namespace Selbenix.M_Literacy.Activities.Write.Words.Free
{
	public class WriteWordFreeManager : MonoBehaviour
	{
		[SerializeField] private WriteWordController controller;
		
		// Functions --------------------------------------------------

		#region default mono functions
        // Start is called before the first frame update
        void Start()
		{
			controller.initController (null, null, false);
		}

		#endregion
	}
}
