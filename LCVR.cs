/*
 * Holds the scene's stereo heads and publishes the most recently awakened instance statically;
 * awakening turns on the gyroscope where supported, and start can keep the screen from dimming.
 */
using UnityEngine;

public class LCVR : MonoBehaviour {

	[SerializeField]
	LCVRHead[] heads;

	static LCVR instance;
	[SerializeField]
	bool neverSleep = true;

	public LCVRHead[] Heads{
		get{
			return heads;
		}
	}

	// Use this for initialization
	void Start () {
		if(neverSleep)Screen.sleepTimeout = SleepTimeout.NeverSleep;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake(){
		// Each Awake overwrites this, so with several of these components the last one awakened is
		// the one returned.
		instance = this;
		if(SystemInfo.supportsGyroscope){
			Input.gyro.enabled = true;
		}else{
			Debug.LogWarning("Gyro is not supported!");
		}
	}

	public static LCVR Instance{
		get{
			return instance;
		}
	}
}

namespace LCVRKit { }
namespace LCVRKitEx { }
