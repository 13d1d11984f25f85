/*
 * Shows a text label for showLabelTime seconds after each Show call, then hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LCVRPopupLabel : MonoBehaviour {
	[SerializeField]
	private Text label;

	float elapsedTime = 0;

	[SerializeField]
	float showLabelTime = 1;


	public void Show(string name){
		label.text = name;
		label.gameObject.SetActive(true);
		// Resetting the timer makes a repeated Show extend the display from now.
		elapsedTime = 0;
	}


	void Update(){
		// Once time runs out, counting stops until the next Show; if showLabelTime is 0 or less
		// the label is never hidden here.
		if(elapsedTime < showLabelTime){
			elapsedTime += Time.deltaTime;
			if(showLabelTime <= elapsedTime){
				label.gameObject.SetActive(false);
			}
		}
	}
}
