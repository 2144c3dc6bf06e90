// Stand-in for the Unity editor's UnityEventTools: the persistent calls a prefab or scene file keeps on its UI events.
using UnityEngine.Events;

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
		{
			unityEvent.AddPersistent(call);
		}

		public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
		{
			unityEvent.AddPersistent(call);
		}
	}
}
