using System.Collections;
using UnityEngine;

namespace com.telrania.dice.legends
{
	/// <summary>
	/// Runs coroutines for objects that are not MonoBehaviours (services, models, commands).
	/// </summary>
	public interface ICoroutineManager
	{
		Coroutine StartCoroutine(IEnumerator routine);
		void StopCoroutine(Coroutine routine);

		/// <summary>
		/// False once the object running the coroutines is disabled or destroyed; a loop running
		/// on it should stop then.
		/// </summary>
		bool IsExist { get; }
	}
}
