// Stand-in for ootii's Motion Controller: the actor's layers of motions, its animator and its walking to a target
using System.Collections.Generic;
using com.ootii.Input;
using UnityEngine;

namespace com.ootii.Actors.AnimationControllers {
	public class MotionController : MonoBehaviour {
		public const float RUN_SPEED = 4f;

		public List<MotionControllerLayer> MotionLayers = new List<MotionControllerLayer>();
		public IInputSource _InputSource;

		Animator animator;
		Dictionary<string, int> animatorNames = new Dictionary<string, int>();
		internal int LastIdleStateID;

		Vector3 targetPosition;
		float targetSpeed;
		float targetStopDistance = 0.1f;
		bool isTargetMovementSet;
		Quaternion targetRotation;
		bool isTargetRotationSet;

		public Animator _Animator {
			get {
				if (animator == null) {
					animator = GetComponent<Animator>();
					if (animator == null) animator = gameObject.AddComponent<Animator>();
				}
				return animator;
			}
		}

		public Animator Animator {
			get { return _Animator; }
		}

		/// <summary>
		/// IsGrounded is fixed at true in this stub, whereas the real controller reports whether
		/// the actor is standing on ground.
		/// </summary>
		public bool IsGrounded {
			get { return true; }
		}

		public Vector3 TargetPosition {
			get { return targetPosition; }
		}

		public float TargetStopDistance {
			get { return targetStopDistance; }
			set { targetStopDistance = value; }
		}

		public bool IsTargetMovementSet {
			get { return isTargetMovementSet; }
		}

		/// <summary>
		/// In this stub rIncludeDisabled is ignored and every motion on the layer is searched,
		/// while the real controller skips disabled motions unless that flag is true.
		/// </summary>
		public MotionControllerMotion GetMotion (int rLayerIndex, string rTypeName, bool rIncludeDisabled) {
			foreach (MotionControllerMotion motion in MotionLayers[rLayerIndex].Motions) {
				if (motion.GetType().Name == rTypeName) return motion;
			}
			return null;
		}

		public bool ActivateMotion (MotionControllerMotion rMotion) {
			MotionControllerLayer layer = rMotion.mMotionLayer;
			MotionControllerMotion prevMotion = layer.ActiveMotion;
			if (prevMotion != null && prevMotion != rMotion) prevMotion.Deactivate();

			layer.ActiveMotion = rMotion;
			return rMotion.Activate(prevMotion);
		}

		public void SetAnimatorMotionPhase (int rLayerIndex, int rPhase) {
			MotionLayers[rLayerIndex].SetMotionPhase(rPhase);
		}

		public int AddAnimatorName (string rName) {
			int id;
			if (!animatorNames.TryGetValue(rName, out id)) {
				uint hash = 2166136261;
				foreach (char c in rName) {
					hash = (hash ^ c) * 16777619;
				}
				id = (int)(hash & 0x3FFFFFFF) + 1;
				animatorNames[rName] = id;
			}
			if (rName.EndsWith(".IdlePose") && !rName.Contains("->")) LastIdleStateID = id;
			return id;
		}

		public void SetTargetPosition (Vector3 rPosition, float rSpeed) {
			targetPosition = rPosition;
			targetSpeed = rSpeed;
			isTargetMovementSet = true;
		}

		public void SetTargetRotation (Quaternion rRotation) {
			targetRotation = rRotation;
			isTargetRotationSet = true;
			transform.rotation = rRotation;
		}

		public void ClearTargetRotation () {
			isTargetRotationSet = false;
		}

		void Update () {
			if (isTargetMovementSet) MoveToTarget(Time.deltaTime);
			if (isTargetRotationSet) transform.rotation = targetRotation;

			foreach (MotionControllerLayer layer in MotionLayers) {
				if (layer.ActiveMotion != null) layer.ActiveMotion.Update(Time.deltaTime, 0);
			}
		}

		// Walks on the ground plane (y kept) at RUN_SPEED x speed x the animator's "RunSpeedMultiplier" (1 if unset).
		void MoveToTarget (float rDeltaTime) {
			Vector3 position = transform.position;
			Vector3 toTarget = new Vector3(targetPosition.x - position.x, 0f, targetPosition.z - position.z);
			float distance = toTarget.magnitude;
			if (distance <= targetStopDistance) {
				isTargetMovementSet = false;
				return;
			}

			float multiplier = _Animator.GetFloat("RunSpeedMultiplier");
			if (multiplier <= 0f) multiplier = 1f;
			float step = RUN_SPEED * targetSpeed * multiplier * rDeltaTime;
			if (step >= distance) {
				transform.position = new Vector3(targetPosition.x, position.y, targetPosition.z);
				isTargetMovementSet = false;
			} else {
				transform.position = position + toTarget * (step / distance);
				if (distance - step <= targetStopDistance) isTargetMovementSet = false;
			}
		}
	}
}
