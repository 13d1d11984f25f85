/*
 * Alternates two levers: selecting one disables it, enables and restarts the other, and points the
 * indicator at the lever now active.
 */
using UnityEngine;

public class LCVRLeverUIReceiver : MonoBehaviour {
	[SerializeField]
	private LCVRIndicator indicator;

	[SerializeField]
	private LCVRLeverUI leverA, leverB;

	//あるゲームオブジェクトがピンで選択(クリック)された時に呼ばれるコールバック
	public void OnSelected(GameObject obj){
		Debug.Log("OnSelected was called! ["+obj.name+"]");

		// Matching is by exact object name; any other name does nothing.
		if(obj.name == "LeverA"){
			leverA.enabled = false;
			leverB.enabled = true;
			leverB.Restart();

			indicator.Target = leverB.gameObject.transform;
			return;
		}


		if(obj.name == "LeverB"){
			Debug.Log("OnSelected_LeverB was called!");
			leverA.enabled = true;
			leverB.enabled = false;

			leverA.Restart();

			indicator.Target = leverA.gameObject.transform;
			
			return;
		}
	}


	void Start(){
		// Only leverA starts active.
		leverB.enabled = false;
	}
}
