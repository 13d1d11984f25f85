using UnityEngine;

/// <summary>
/// Keeps the viewer camera looking at target. CamZoom steps between the near and far distances, and
/// a left-button drag orbits around the target while rotation is on.
/// </summary>
public class CamControl : MonoBehaviour {
	public Transform target;
	public float nearDistance = 2.0f;
	public float farDistance = 5.0f;
	public float lookHeight = 1.0f;
	public float rotateSpeed = 0.3f;		//degree per pixel

	private float distance;
	private bool rotateAccept = true;
	private float yaw = 0;
	private float pitch = 10;
	private Vector3 lastMousePos;

	void Start () {
		distance = farDistance;
	}

	public void CamZoom(){
		if(distance == farDistance)		distance = nearDistance;
		else							distance = farDistance;
	}

	public void RotateOption(bool bb){
		rotateAccept = bb;
	}

	void LateUpdate () {
		if(rotateAccept && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0)){
			Vector3 diff = Input.mousePosition - lastMousePos;
			yaw += diff.x * rotateSpeed;
			pitch = Mathf.Clamp(pitch - diff.y * rotateSpeed, -80, 80);
		}
		lastMousePos = Input.mousePosition;

		Vector3 center = target.position + Vector3.up * lookHeight;
		transform.position = center - Quaternion.Euler(pitch, yaw, 0) * Vector3.forward * distance;
		transform.LookAt(center);
	}
}
