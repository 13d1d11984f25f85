/*
 * Bobs this object up and down around its starting local height in a sine wave, one cycle per
 * loopTime.
 */
using UnityEngine;

public class LCVRTagAction : MonoBehaviour {

	[SerializeField]
	private float amplitude = 0.02f;
	
	[SerializeField]
	private float loopTime = 1;

	
	private float elapsedTime;

	private float origY;


	void LateUpdate () {

		// Nothing moves when loopTime is 0 or less, which also avoids dividing by it.
		if(0 < loopTime){

			elapsedTime += Time.deltaTime;
			if(loopTime < elapsedTime){
				// Subtracting rather than zeroing carries leftover time into the next cycle.
				elapsedTime -= loopTime;
			}
			
			float t = elapsedTime / loopTime;

			// The offset peaks at amplitude a quarter cycle in, e.g. +0.02 at t = 0.25.
			float y_i = Mathf.Sin(2 * Mathf.PI * t) * amplitude;

			// X and Z of localPosition are set to 0 each frame.
			Vector3 pos_i = new Vector3(0, origY + y_i, 0);

			this.transform.localPosition = pos_i;
		}
	}


	void Start(){
		origY = this.transform.localPosition.y;
	}
}
