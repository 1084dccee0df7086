// Stand-in for Unity (UnityEngine): MonoBehaviour, the game's scripts, and their coroutines
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public void StopCoroutine (IEnumerator routine) {
			foreach (Coroutine c in Host.coroutines)
				if (c.owner == this && c.routine == routine) Host.Stop(c);
		}

		public void StopCoroutine (Coroutine routine) {
			if (routine != null && routine.owner == this) Host.Stop(routine);
		}

	}
}
