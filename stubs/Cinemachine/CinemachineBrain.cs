// Stand-in for Cinemachine: the brain and its default blend between virtual cameras
using UnityEngine;

namespace Cinemachine {
	public struct CinemachineBlendDefinition {
		public float m_Time;
	}

	public class CinemachineBrain : MonoBehaviour {
		public CinemachineBlendDefinition m_DefaultBlend;
	}
}
