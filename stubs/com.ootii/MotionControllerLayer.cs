// Stand-in for ootii's Motion Controller: an animator layer, its motions, the active one and the phase it plays
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Actors.AnimationControllers {
	public class MotionControllerLayer {
		public int AnimatorLayerIndex;
		public List<MotionControllerMotion> Motions = new List<MotionControllerMotion>();
		public MotionControllerMotion ActiveMotion;
		public MotionController MotionController;

		// The phase the layer plays; PhaseCount grows and PhaseStartTime is taken each time a different phase starts.
		public int MotionPhase;
		public int PhaseCount;
		public float PhaseStartTime;

		public int _AnimatorStateID;
		public int AnimatorTransitionID;

		// Stub-only: the idle state a motion added to this layer registered (its name ends in ".IdlePose").
		public int IdleStateID;

		public MotionControllerLayer (int rAnimatorLayerIndex, MotionController rController) {
			AnimatorLayerIndex = rAnimatorLayerIndex;
			MotionController = rController;
		}

		public int AnimatorStateID {
			get { return _AnimatorStateID; }
			set { _AnimatorStateID = value; }
		}

		public void AddMotion (MotionControllerMotion rMotion) {
			rMotion.mMotionController = MotionController;
			rMotion.mMotionLayer = this;
			Motions.Add(rMotion);

			MotionController.LastIdleStateID = 0;
			rMotion.LoadAnimatorData();
			if (MotionController.LastIdleStateID != 0) {
				IdleStateID = MotionController.LastIdleStateID;
			}
			rMotion.Initialize();
		}

		public void SetMotionPhase (int rPhase) {
			if (rPhase == MotionPhase) return;

			MotionPhase = rPhase;
			PhaseCount++;
			PhaseStartTime = Time.time;
			_AnimatorStateID = 0;
		}

		// Stub-only: the host calls it when the layer's clip has played out.
		public void ReturnToIdle () {
			MotionPhase = 0;
			_AnimatorStateID = IdleStateID;
		}
	}
}
