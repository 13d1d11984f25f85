using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class startmenuScript : MonoBehaviour {
	public Camera cam;
	public GameObject[] tapObj;
	public Material loadingMtl;
	public GameObject[] startButtonObj;
	public Material[] startButtonMtl;
	public GameObject[] loadingbarUI;
	RectTransform[] loadingbarRect;
	bool loadingFlag=false;

	float percentX = 0;

	// Use this for initialization
	void Start () {
		GameObject[] loadingObj = GameObject.FindGameObjectsWithTag("loadingbar");
		loadingbarRect = new RectTransform[loadingObj.Length];
		for(int i=0;i<loadingObj.Length;i++){
			loadingbarRect[i] = loadingObj[i].GetComponent<RectTransform>();
		}

		for(int i=0;i<loadingbarUI.Length;i++){
			loadingbarUI[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!loadingFlag){
			//check if we tap on the objects, and respond accordingly
			Ray ray = new Ray(cam.transform.position, cam.transform.forward);
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(ray, out hit)) {
				for(int i=0;i<tapObj.Length;i++){
					tapObj[i].GetComponent<Renderer>().enabled = true;
					startButtonObj[i].GetComponent<Renderer>().sharedMaterial = startButtonMtl[1];
				}
				if(Input.GetMouseButtonUp(0))
				{
					for(int i=0;i<tapObj.Length;i++){
						tapObj[i].GetComponent<Renderer>().sharedMaterial = loadingMtl;
					}
					StartCoroutine(playGame());
				}
			}else{
				for(int i=0;i<tapObj.Length;i++){
					tapObj[i].GetComponent<Renderer>().enabled = false;
					startButtonObj[i].GetComponent<Renderer>().sharedMaterial = startButtonMtl[0];
				}
			}
		}else{
			percentX += 0.05f;
			if(percentX>1){
				percentX = 1;
			}
			for(int i=0;i<loadingbarRect.Length;i++){
				loadingbarRect[i].localScale = new Vector3(percentX, 1, 1);
			}
		}
		#if !UNITY_EDITOR
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape)){
				Application.Quit();
			}
		}
		#endif
	}
	IEnumerator playGame()
	{
		for(int i=0;i<loadingbarUI.Length;i++){
			loadingbarUI[i].SetActive(true);
		}
		loadingFlag = true;
		Application.LoadLevelAsync (1);

		yield return null;
	}
}
