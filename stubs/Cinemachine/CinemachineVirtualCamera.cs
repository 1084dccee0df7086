// Stand-in for Cinemachine: the virtual camera and its priority
using UnityEngine;

namespace Cinemachine {
	public class CinemachineVirtualCamera : MonoBehaviour {
		public int m_Priority;
	}
}
