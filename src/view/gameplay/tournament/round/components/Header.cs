/*
 * Shows the title of the given game template in the tournament round header.
 */
using com.telrania.dice.legends.model.dto;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.tournament.round.components
{
	public class Header : View
	{
		[SerializeField]
		private TextMeshProUGUI _title;

		public void SetTemplate(GameTemplate template)
		{
			_title.text = template.Title;
		}
	}
}
