// Stand-in for Unity (UnityEngine): Animation, Animator (parameters and IK kept, nothing animates) and ParticleSystem
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
		public bool Play () { return true; }
	}

	public class Animator : Behaviour
	{
		public List<string> layerNames = new List<string>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
		readonly Dictionary<AvatarIKGoal, float> ikWeights = new Dictionary<AvatarIKGoal, float>();
		public float lookAtWeight;
		public Vector3 lookAtPosition;

		public void SetFloat (string name, float value) { floats[name] = value; }
		public float GetFloat (string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

		public string GetLayerName (int layerIndex) {
			return layerIndex < layerNames.Count ? layerNames[layerIndex] : "Layer" + layerIndex;
		}

		/// <summary>
		/// Only the overall weight is kept here; Unity also applies the body, head, eyes and clamp
		/// weights.
		/// </summary>
		public void SetLookAtWeight (float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { lookAtWeight = weight; }
		public void SetLookAtPosition (Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public Vector3 GetIKPosition (AvatarIKGoal goal) { return ikPositions.TryGetValue(goal, out Vector3 p) ? p : Vector3.zero; }
		public void SetIKPosition (AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[goal] = goalPosition; }
		public void SetIKPositionWeight (AvatarIKGoal goal, float value) { ikWeights[goal] = value; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}
}
