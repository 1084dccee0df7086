// Stands in for a player's animation clips: the events the clips of the serve and the strokes raise, in game time.
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Actors.AnimationControllers;

namespace Example
{
	/// <summary>
	/// Times the phase each of the first two motion layers has started and raises the player's
	/// serve and stroke events at fixed offsets into it. Per layer, the arrays hold the phase count
	/// last seen, the phase being timed, the index of the next event, the elapsed seconds and the
	/// speed multiplier.
	/// </summary>
	public class Clips : MonoBehaviour
	{
		public const int SERVE = 88710;
		public const float THROW_AT = 0.2f;
		public const float SERVE_AT = 1.35f;
		public const float SERVE_END = 1.9f;
		public const float ELEVATION = 5f;
		public const float HIT_WINDOW = 0.4f;

		// The stroke clips by phase: the time from the clip's start to the ball's hit, at normal speed.
		static readonly Dictionary<int, float> strokes = new Dictionary<int, float> {
			{ 88500, 2.08f }, { 88501, 0.77f }, { 88600, 2.466f }, { 88601, 1.5f }, { 88602, 1.1f }
		};

		Player player;
		MotionController motionController;
		int[] seen = new int[2];
		int[] phase = new int[2];
		int[] step = new int[2];
		float[] time = new float[2];
		float[] speed = new float[2];

		void Awake () {
			player = GetComponent<Player>();
			motionController = GetComponent<MotionController>();
		}

		void Update () {
			for (int l = 0; l < 2; l++) {
				MotionControllerLayer layer = motionController.MotionLayers[l];
				// A changed phase count means a new phase began, so timing restarts from zero. A
				// multiplier of zero or less counts as 1, so the division below stays valid.
				if (layer.PhaseCount != seen[l]) {
					seen[l] = layer.PhaseCount;
					phase[l] = layer.MotionPhase;
					step[l] = 0;
					time[l] = 0;
					speed[l] = motionController.Animator.GetFloat("ShotSpeedMultiplier");
					if (speed[l] <= 0) speed[l] = 1;
				}
				if (phase[l] == SERVE) {
					time[l] += Time.deltaTime;
					if (step[l] == 0 && time[l] >= THROW_AT) { step[l]++; player.BallThrow(ELEVATION); }
					if (step[l] == 1 && time[l] >= SERVE_AT) { step[l]++; player.BallServe(); }
					if (step[l] == 2 && time[l] >= SERVE_END) { phase[l] = 0; layer.ReturnToIdle(); }
				} else if (strokes.ContainsKey(phase[l])) {
					time[l] += Time.deltaTime;
					// The hit time shrinks with speed. Phase 88501 at multiplier 2 hits at 0.385
					// s, so shots are enabled on the first frame (0.385 - 0.4 < 0), disabled at
					// 0.785 s, and the layer goes idle at 0.885 s.
					float hit = strokes[phase[l]] / speed[l];
					if (step[l] == 0 && time[l] >= hit - HIT_WINDOW) { step[l]++; player.EnableShotPossible(); }
					if (step[l] == 1 && time[l] >= hit + HIT_WINDOW) { step[l]++; player.DisableShotPossible(); }
					if (step[l] == 2 && time[l] >= hit + 0.5f) { phase[l] = 0; layer.ReturnToIdle(); }
				}
			}
		}
	}
}
