/*
 * Swings rotTarget about X from -45° to 45° as the base class's NormalizedElapsedTime advances,
 * easing toward that angle each frame.
 */
using UnityEngine;

public class LCVRLeverUI : LCVRMarkerBase {
	[SerializeField]
	private Transform rotTarget;

	[Range (0,100)]
	[SerializeField]
	private float delay = 10;
	
	void LateUpdate () {
		
		float tf = this.NormalizedElapsedTime;

		float startValue = -45f * Mathf.Deg2Rad;
		float endValue = 45f * Mathf.Deg2Rad;

		// Mathf.Lerp clamps tf to 0..1, so the angle stays within ±45°; tf 0.5 gives 0°.
		float degree = Mathf.Rad2Deg * Mathf.Lerp(startValue,endValue, tf); 

		Quaternion inQ = Quaternion.Euler(degree,0,0);
		// The blend factor is capped at 1 so it never overshoots; with delay 10 at 60 fps each
		// frame closes about a sixth of the gap.
		rotTarget.localRotation = Quaternion.Lerp(rotTarget.localRotation,inQ,Mathf.Min(delay * Time.deltaTime,1));
	}


	/// <summary>
	/// These overrides only call the base methods.
	/// </summary>
	protected override void OnWillRenderObject() {
		base.OnWillRenderObject ();
	}


	protected override void Update() {
		base.Update ();
	}
	protected override void Start() {
		base.Start ();
	}
	protected override void Awake() {
		base.Awake ();
	}

}
