/*
 * On Start, initializes its controller with a new WhatDoYouSee activity, passing null and false as
 * the other arguments.
 */
using UnityEngine;

using Selbenix.M_Literacy.Activities;

namespace Selbenix.M_Literacy.Activities.WhatDoYou.See.Free
{
	public class WhatDoYouSeeFreeManager : MonoBehaviour
	{
		[SerializeField] private WhatDoYouSeeFreeController controller;

		private void Start ()
		{
			controller.initController (new Activity () { name = ActivityName.WhatDoYouSee.ToString () }, null, false);
		}
	}
}
