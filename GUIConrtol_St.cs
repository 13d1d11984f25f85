/*
 * Draws an IMGUI control panel for a character viewer. Each frame, OnGUI lays out a mode switch,
 * then either a paged grid of animation-state buttons or a key-help box, then model, colour and
 * camera buttons and a mesh info box. All positions use the screen size captured in Start. Buttons
 * forward to the SantaAnimatorControl on the active entry of chrModel or to CamControl on this
 * object. activeLodIdx is the shared state: playing motions, changing colour and showing mesh info
 * all follow it, and ChangeLOD advances it to the next model, wrapping to 0.
 */
using UnityEngine;
using System.Collections;

public class GUIConrtol_St : MonoBehaviour {
	public GameObject[] chrModel;

	private int activeLodIdx;

	public string[] stateName;		//BtnName..
	private int stateLength;

	/// <summary>
	/// Read at the same index as stateName when a clip is played, so it needs an entry for every
	/// state name.
	/// </summary>
	public int[] needItem;			//Check Needed Items Status or Not
	public GameObject[] lightObj;

	private Vector2 btnSize = new Vector2(120, 40);
	private Vector2 ScreenSize;


	private bool camRotateAccept = true;
	private bool viewerMode = true;

	/// <summary>
	/// Zero-based page of the motion button grid shown by MotionControlBtn.
	/// </summary>
	private int btnIdx = 0;

	private string[] iModeMsg = new string[3];

	private string meshInfoMsg;

	void Start () {
		// The help text is built and the screen size fixed for all later layout; mesh info comes
		// from model 0, since activeLodIdx starts at 0.
		SetMsg();

		ScreenSize = new Vector2(Screen.width, Screen.height);
		stateLength = stateName.Length;

		meshInfoMsg = "\n"+chrModel[activeLodIdx].GetComponent<SantaAnimatorControl>().GetMeshData();
	}

	void OnGUI(){
		GUI.skin.button.fontSize = 12;
		GUI.skin.box.fontSize = 11;
		GUI.skin.box.alignment = TextAnchor.UpperLeft;


		// Anchored top-right: button width plus a 25-pixel margin in from the right edge.
		ModeSelectBtn((int)(ScreenSize.x - (btnSize.x +25)), 20);


		if(viewerMode){
			MotionControlBtn(20,20);
		}else{
			IModeInfo(20,20);
		}
		

		// The model and colour buttons share a row two button heights plus 30 pixels above the
		// bottom, and the camera row sits below it.
		LODControlBtn(20, (int)(ScreenSize.y - 30 - btnSize.y*2));
		ChangeCharacterTex((int)(25 + btnSize.x), (int)(ScreenSize.y - 30 - btnSize.y*2));

		ZoomControlBtn(20,(int)(ScreenSize.y - 20 - btnSize.y));



		//Mesh 정보Box
		GUI.Box(new Rect(ScreenSize.x*0.25f * 3 - 20, ScreenSize.y*0.25f * 3.5f - 20, ScreenSize.x*0.25f, ScreenSize.y*0.125f), meshInfoMsg);
	}




	/// <summary>
	/// Only one button is drawn, labelled with the mode it switches to; interactive mode selects
	/// animator controller 1 on every model, viewer mode selects 0.
	/// </summary>
	void ModeSelectBtn(int posX, int posY){
		if(viewerMode){
			if(GUI.Button(new Rect(posX, posY , btnSize.x, btnSize.y), "InteractiveMode")){
				viewerMode = false;
				ChangeAnimator(1);
			}
		}else if(!viewerMode){
			if(GUI.Button(new Rect(posX, posY, btnSize.x, btnSize.y), "ViewerMode")){
				viewerMode = true;
				ChangeAnimator(0);
			}
		}
	}


	void MotionControlBtn(int posX, int posY){

		int tmpPosX = (int)(posX + 5 + btnSize.x/2);
		int tmpPosY = posY;

		int widthCnt = 5;
		// A page holds widthCnt*2 = 10 buttons in two rows; e.g. 23 states give 23/10 = 2 with
		// remainder 3, so pages 0..2, while 20 states give 2 with remainder 0, reduced to 1, so
		// pages 0..1.
		int lastPageIdx = stateLength / (widthCnt * 2);

		if(stateLength %(widthCnt*2) == 0){
			lastPageIdx -= 1;
		}

		// The page buttons wrap: going below 0 jumps to the last page, and going past the last
		// returns to 0.
		if(GUI.Button(new Rect(posX, posY, btnSize.x/2, btnSize.y*2), "<<")){
			btnIdx -= 1;
			if(btnIdx < 0){
				btnIdx = lastPageIdx;
			}
		}


		if(GUI.Button(new Rect(tmpPosX + ((btnSize.x+5)*widthCnt), posY, btnSize.x/2, btnSize.y*2),">>")){
			btnIdx += 1;
			if(btnIdx > lastPageIdx){
				btnIdx = 0;
			}
		}

		// Shown 1-based and zero-padded, e.g. page 0 of 3 reads 001 / 003.
		string pageText = (btnIdx+1).ToString("D3") + "  /  " + (lastPageIdx+1).ToString("D3");
		GUI.Box(new Rect(posX , posY+10+btnSize.y*2, btnSize.x/2, btnSize.y/2), pageText);

		// Starts at the page's first state; a new row begins when i is a multiple of 5 other than
		// the first index, and the loop stops after the page's tenth button or the last state.
		for(int i = btnIdx*widthCnt*2; i<stateLength; i++){
			if(i%widthCnt == 0 && i != btnIdx*widthCnt*2){
				tmpPosX = posX + 5 + (int)(btnSize.x/2);
				tmpPosY += (int)btnSize.y + 5;
			}

			if(GUI.Button(new Rect(tmpPosX, tmpPosY, btnSize.x, btnSize.y), stateName[i])){
				// Plays the state on the active model only.
				chrModel[activeLodIdx].GetComponent<SantaAnimatorControl>().PlayClip(stateName[i], needItem[i]);

			}
			if(i >= (btnIdx+1)*widthCnt*2 -1)	break;
			tmpPosX += (int)(btnSize.x + 5);
		}
	}




	void IModeInfo(int posX, int posY){
		GUI.Box(new Rect(posX, posY, ScreenSize.x/4, ScreenSize.y/2 ), iModeMsg[0]);

	}



	void ZoomControlBtn(int posX, int posY){
		if(GUI.Button(new Rect(posX, posY, btnSize.x, btnSize.y), "Camera Zoom")){
			gameObject.GetComponent<CamControl>().CamZoom();
		}

		// Label shows the current setting; a click flips it and hands the new value to CamControl.
		string btnName;
		if(camRotateAccept)		btnName = "Cam Rotate ON";
		else					btnName = "Cam Rotate OFF";

		if(GUI.Button(new Rect(posX + 5 + btnSize.x, posY, btnSize.x, btnSize.y), btnName)){
			camRotateAccept = !camRotateAccept;
			gameObject.GetComponent<CamControl>().RotateOption(camRotateAccept);
		}
	}

	void LightControlBtn(int posX, int posY){
		if(GUI.Button(new Rect(posX, posY, btnSize.x, btnSize.y), "Light A")){
			lightObj[0].GetComponent<Light>().enabled = !lightObj[0].GetComponent<Light>().enabled;
		}

		if(GUI.Button(new Rect(posX + 5 + btnSize.x, posY, btnSize.x, btnSize.y), "Light B")){
			lightObj[1].GetComponent<Light>().enabled = !lightObj[1].GetComponent<Light>().enabled;
		}

		if(GUI.Button(new Rect(posX + (5 + btnSize.x)*2, posY, btnSize.x, btnSize.y), "Back Light")){
			lightObj[2].GetComponent<Light>().enabled = !lightObj[2].GetComponent<Light>().enabled;
			lightObj[3].GetComponent<Light>().enabled = !lightObj[3].GetComponent<Light>().enabled;
		}

	}


	void LODControlBtn(int posX, int posY){
		string btnName;
		if(activeLodIdx == 0){
			btnName = "Model Change\nSanta_00";
		}else if(activeLodIdx == 1){
			btnName = "Model Change\nSanta_00_low";
		}else if(activeLodIdx == 2){
			btnName = "Model Change\nSanta_00_SD";
		}else if(activeLodIdx == 3){
			btnName = "Model Change\nSanta_01";
		}else if(activeLodIdx == 4){
			btnName = "Model Change\nSanta_01_low";
		}else if(activeLodIdx == 5){
			btnName = "Model Change\nSanta_01_SD";
		}else{
			btnName = "Model : Etc";
		}

		if(GUI.Button(new Rect(posX, posY, btnSize.x, btnSize.y), btnName)){
			// Run as a coroutine because ChangeLOD waits before switching models.
			StartCoroutine(ChangeLOD());
		}
	}

	/// <summary>
	/// Resets the current model to the first state, waits 0.1 s, then deactivates every model and
	/// reactivates only the next one in the array.
	/// </summary>
	IEnumerator ChangeLOD(){
		chrModel[activeLodIdx].GetComponent<SantaAnimatorControl>().PlayClip(stateName[0], needItem[0]);
		yield return new WaitForSeconds (0.1f);
		
		for(int i = 0; i < chrModel.Length; i++){
			chrModel[i].SetActive(false);
			// Selects i = activeLodIdx + 1, or i = 0 when activeLodIdx is the last index; e.g.
			// with 6 models and activeLodIdx 5, 5 - 0 == 5 picks model 0.
			if(i-1 == activeLodIdx || activeLodIdx-i == chrModel.Length-1){
				chrModel[i].SetActive(true);
				// The new model takes the old one's position and rotation and becomes both the
				// camera target and the source of the mesh info.
				chrModel[i].transform.position = chrModel[activeLodIdx].transform.position;
				chrModel[i].transform.rotation = chrModel[activeLodIdx].transform.rotation;
				chrModel[i].GetComponent<SantaAnimatorControl>().PlayClip(stateName[0], needItem[0]);


				meshInfoMsg = "\n"+chrModel[i].GetComponent<SantaAnimatorControl>().GetMeshData();

				gameObject.GetComponent<CamControl>().target = chrModel[i].transform;
			}
			
		}

		// Advanced only after the loop, so the loop can still read the previous model's transform.
		activeLodIdx++;
		if(activeLodIdx == chrModel.Length)		activeLodIdx = 0;
	}

	void ChangeCharacterTex(int posX, int posY){
		if(GUI.Button(new Rect(posX, posY, btnSize.x, btnSize.y), "Color Change")){
			chrModel[activeLodIdx].GetComponent<SantaAnimatorControl>().ChangeTexture();
		}
	}


	/// <summary>
	/// Applied to every model, so a later model switch keeps the current mode's controller.
	/// </summary>
	void ChangeAnimator(int idx){
		for(int i = 0; i < chrModel.Length; i++){
			chrModel[i].GetComponent<SantaAnimatorControl>().ControllerChange(idx);
		}
	}

	void SetMsg(){
		iModeMsg[0] = "\nYou can use follow keys to control Character.\n\n";
		iModeMsg[0] += "arrow : walk\n";
		iModeMsg[0] += "Left Alt : take items from bag.\n";
		iModeMsg[0] += "Left Ctrl : Through items.\n";
		iModeMsg[0] += "Space Bar : Jump\n\n";
		iModeMsg[0] += "z key + Arrow : Run\n";
		iModeMsg[0] += "z key + Left Ctrl : Prezent items.\n";
		iModeMsg[0] += "Left Ctrl + Left Alt : Through items.(Special)\n\n";
		iModeMsg[0] += "x key : Guard\n";
		iModeMsg[0] += "c key : Damage\n\n";
		iModeMsg[0] += "(Only when do not have the item.)\n";
		iModeMsg[0] += "v key : Failed\n";
		iModeMsg[0] += "b key : Success";
	}
}
