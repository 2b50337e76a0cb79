/*
 * Empty abstract model that adds nothing to ActivityModel.
 */
using UnityEngine;

using Selbenix.M_Localization.Core;

namespace Selbenix.M_Literacy.Activities.Sample
{
	public abstract class SampleModel : ActivityModel
	{
	}
}
