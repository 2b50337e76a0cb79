using System.Collections.Generic;
using Selbenix.M_Localization.Core;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities.WhatDoYou
{
	public class WhatDoYouView : ActivityView
	{
		#region Serialized Fields

		[SerializeField] protected LetterReadCard card;

		[Header("Positions & Prefabs Components")]
		[SerializeField] protected List<Transform[]> positions;
		[SerializeField] protected Transform spawnWordCard;
		[SerializeField] protected WhatDoYouWordCard prefabWhatDoYouWordCard;
		
		[Header("Help Components")]
		[SerializeField]
		protected HelpArrow helpArrow;
		[SerializeField]
		protected AudioClip[] wrongHandAudios;

		#endregion

		public WhatDoYouView ()
		{
		}

		public ActivityGraphemeModel model
		{
			get; protected set;
		}

		public string stampedGrapheme
		{
			get; set;
		}

		protected List<WhatDoYouWordCard> wordCards;

		protected override void hookInitView()
		{
			model = this.activityModel as ActivityGraphemeModel;
			wordCards = new List<WhatDoYouWordCard>();
		}

		public override ActivityPrefabType prefabType
		{
			get
			{
				return ActivityPrefabType.WhatDoYou;
			}
		}

		#region Public Methods

		public void resetCardColorToNormal()
		{
			card.changeColor(Color.white);
		}

		#endregion
	}
}
