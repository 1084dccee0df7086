// Stand-in for Unity (UnityEngine): Coroutine and the yield instructions
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int waitFrame;
		internal float remaining;
		internal bool done;
		internal bool running;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Derives from no base here; in Unity it is a CustomYieldInstruction with keepWaiting.
	/// </summary>
	public class WaitForSecondsRealtime
	{
		public float waitTime { get; set; }

		public WaitForSecondsRealtime (float time) { waitTime = time; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
