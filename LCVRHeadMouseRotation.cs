/*
 * Rotates the object by mouse drag, but only on devices without a gyroscope, so it does not
 * compete with LCVRHead's gyro rotation. While the input is active, pointer movement adds to an
 * angular speed. That speed is applied to stored Euler angles and then decays by the attenuation
 * factor, so the view keeps coasting after release.
 */
using UnityEngine;

// Note:
// Attach this script to LCVRHead.

public class LCVRHeadMouseRotation : MonoBehaviour {

	Vector3 lastPos;
	bool drag = false;

	[SerializeField]
	bool reverseH = false;
	[SerializeField]
	bool reverseV = false;

	public enum INPUT_METHOD{
		WITHOUT_BUTTON,
		WITH_L_BUTTON_DOWN,
		WITH_R_BUTTON_DOWN,
		WITH_M_BUTTON_DOWN
	}

	Vector3 rotSpeed = Vector3.zero;
	[SerializeField,Range(0.00f,1.00f)]
	float rotSpeedAttenuation = 0.75f;
	[SerializeField,Range(0.01f,100f)]
	float rotSpeedMultiply = 10.0f;
	Vector3 lastEulerAngles = Vector3.zero;

	[SerializeField]
	INPUT_METHOD inputMethod = INPUT_METHOD.WITH_L_BUTTON_DOWN;

	public INPUT_METHOD InputMethod{
		set {
			inputMethod = value;
			// Clearing drag makes the next active frame capture lastPos again instead of measuring
			// a jump from an old position.
			drag=false;
		}
	}

	bool isOn{
		get{
			
			bool ret = false;
			
			if(INPUT_METHOD.WITHOUT_BUTTON == inputMethod){
				Vector3 pos = Input.mousePosition;
				// Without a button, the cursor merely being inside the screen rectangle counts as
				// dragging.
				ret = ((0 <= pos.x && pos.x <= Screen.width)&&(0<=pos.y&&pos.y<=Screen.height));

			}else{
				int button = -1;
				switch(inputMethod){
				case INPUT_METHOD.WITH_L_BUTTON_DOWN:
					button = 0;
					break;
				case INPUT_METHOD.WITH_R_BUTTON_DOWN:
					button = 1;
					break;
				case INPUT_METHOD.WITH_M_BUTTON_DOWN:
					button = 2;
					break;
				}
				if (button >= 0) {
					ret = Input.GetMouseButton (button);
				}
			}
			return ret;
		}
	}

	// Update is called once per frame
	void Update () {

		if (!SystemInfo.supportsGyroscope) {

			bool on = isOn;
			
			if (drag) {
				if (!on) {
					drag = false;
				} else {
					Vector3 screenPos = Input.mousePosition;
					Vector3 diff = screenPos - lastPos;
					// Normalising by screen size makes a full-width move equal 1, which with the
					// default multiplier of 10 adds 3600 times deltaTime degrees to the yaw speed.
					diff.x/=Screen.width;
					diff.y/=Screen.height;

					rotSpeed+= new Vector3(-diff.y,diff.x,0)*360*rotSpeedMultiply*Time.deltaTime;
					lastPos = screenPos;
				}	
			} else {
				if (on) {
					lastPos = Input.mousePosition;
					drag = true;
				}
			}

			// Below this squared speed nothing is applied, so the last angles stay as they are.
			if (rotSpeed.sqrMagnitude > 0.001f) {
				
				Vector3 eulerAngles = lastEulerAngles;
				
				eulerAngles.x+=rotSpeed.x*(reverseV?-1:1);
				eulerAngles.y+=rotSpeed.y*(reverseH?-1:1);
				
				// Pitch is clamped to plus or minus 85 degrees, which keeps the view from reaching
				// straight up or straight down.
				if(eulerAngles.x >  85){eulerAngles.x =  85;}
				else if(eulerAngles.x < -85){eulerAngles.x = -85;}
				
				lastEulerAngles = eulerAngles;
				
				// Decay is per frame rather than per second; with 0.75 the speed is about 0.75 to
				// the power n after n frames.
				rotSpeed*=rotSpeedAttenuation;
				
				transform.localRotation = Quaternion.Euler(eulerAngles.x,eulerAngles.y,0);
			}

		}
		
		
	}
	
	// Use this for initialization
	void Start () {
		
	}

	void Awake(){
	}
}
