/*
 * Empty abstract controller that adds nothing to ActivityController.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.Sample
{
	public abstract class SampleController : ActivityController
	{
	}
}
