/*
 * Counts selections and restarts every marker UI once the count reaches the number of markers,
 * then counts from zero again.
 */
using UnityEngine;

public class LCVRMarkerUIReceiver : MonoBehaviour {

	[SerializeField]
	private LCVRMarkerUI[] markerUIs;


	private int counter = 0;

	//あるゲームオブジェクトがピンで選択(クリック)された時に呼ばれるコールバック
	public void OnSelected(GameObject obj){

		Debug.Log("OnSelected was called! ["+obj.name+"]");

		counter++;

		// E.g. with 3 markers, the third selection restarts all three.
		if(counter >= markerUIs.Length){

			foreach(LCVRMarkerUI ui_i in markerUIs){
				ui_i.Restart();
			}

			counter = 0;
		}

		
	}


}
