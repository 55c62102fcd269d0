// Stand-in for the tk2d sprite toolkit: the camera keeps its zoom factor.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	public float ZoomFactor = 1f;
}
