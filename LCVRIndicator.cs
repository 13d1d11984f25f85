/*
 * Rotates this transform about Z each frame so it points toward target as seen through eye.
 */
using UnityEngine;

public class LCVRIndicator : MonoBehaviour {
	[SerializeField]
	private Transform target;
	
	public Transform Target { set {target = value;} }

	[SerializeField]
	private Camera eye;
	

	void LateUpdate() {

		Vector3 screenPoint = eye.WorldToScreenPoint(target.position);
		// Maps the screen point to -1..1 around the screen centre; e.g. a target at the right
		// edge, mid-height, gives (1, 0), 90° from down, kept positive since x is not negative.
		Vector3 myPoint = new Vector3 (screenPoint.x / eye.pixelWidth * 2f-1f, screenPoint.y / eye.pixelHeight * 2f-1f, 0);

		float z = Vector3.Angle(Vector3.down,myPoint.normalized);

		if(myPoint.x < 0){
			z = -z;
		}
		// A negative z means the target is behind the camera, and the sign is flipped.
		if(screenPoint.z < 0){
			z = -z;
		}

		this.transform.localRotation = Quaternion.Euler(0f,0f,z);
	}


	
}
