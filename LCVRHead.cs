/*
 * Drives a stereo camera rig each frame: the left and right eye cameras sit half the eye distance
 * on either side of the head, and the head follows the device gyroscope when that is enabled and
 * supported. The view mode setter switches between the two eye cameras and the single center
 * camera, and touches the cameras only when the mode actually changes.
 */
using UnityEngine;

public class LCVRHead : MonoBehaviour {

	[SerializeField]
	Camera leftEye;
	[SerializeField]
	Camera rightEye;
	[SerializeField]
	Camera centerEye;

	[SerializeField]
	float eyeDistance = 0.06f;

	[SerializeField]
	bool enableGyro = true;

	public enum VIEW_MODE{
		SINGLE,
		SIDE_BY_SIDE
	};

	[SerializeField]
	VIEW_MODE viewMode = VIEW_MODE.SIDE_BY_SIDE;

	public Camera LeftEye{
		get{
			return leftEye;
		}
	}

	public Camera RightEye{
		get{
			return rightEye;
		}
	}

	public Camera CenterEye{
		get{
			return centerEye;
		}
	}

	public float EyeDistance{
		get{
			return eyeDistance;
		}
		set{
			eyeDistance = value;
		}
	}

	public VIEW_MODE ViewMode{
		get{
			return viewMode;
		}
		set{
			if(value != viewMode){
				viewMode = value;
				switch(value){
				case VIEW_MODE.SINGLE:
					leftEye.enabled = false;
					rightEye.enabled = false;
					centerEye.enabled = true;
					break;
				case VIEW_MODE.SIDE_BY_SIDE:
					leftEye.enabled = true;
					rightEye.enabled = true;
					centerEye.enabled = false;
					break;
				default:
					break;
				}
			}
		}
	}

	public void ToggleViewMode(){
		ViewMode = viewMode == VIEW_MODE.SINGLE ? VIEW_MODE.SIDE_BY_SIDE : VIEW_MODE.SINGLE;
	}

	// Update is called once per frame
	void Update () {

		// Half the spacing goes to each eye; with the default 0.06, each eye sits 0.03 units from
		// the head centre along local x.
		float distance = eyeDistance * 0.5f;

		if (leftEye != null) {
			leftEye.gameObject.transform.localPosition = new Vector3 (-distance, 0, 0);
		}

		if (rightEye != null) {
			rightEye.gameObject.transform.localPosition = new Vector3 (distance, 0, 0);
		}	

		if (enableGyro && SystemInfo.supportsGyroscope) {
			Quaternion q = Input.gyro.attitude;
			// Negates the x and y parts of the gyro attitude and pre-rotates by 90 degrees about
			// x; the result replaces the local rotation every frame.
			transform.localRotation = Quaternion.Euler (90, 0, 0) * new Quaternion (-q.x, -q.y, q.z, q.w);
		}
	}

	// Use this for initialization
	void Start () {
		
	}

	void Awake(){
	}
}
