/*
 * Opens the payload with Unity's Application.OpenURL and completes immediately with true.
 */
namespace com.telrania.dice.legends.service.inapps.inappactions.actions
{
	using System;
	using UnityEngine;

	public class InappActionOpenUrl : IInappAction
	{
		public void Execute(Action<bool> completeCallback, string payload)
		{
			Application.OpenURL(payload);
			completeCallback(true);
		}
	}
}
