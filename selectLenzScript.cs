using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class selectLenzScript : MonoBehaviour {

	private static bool twoLenz=true;
	private static bool firstPlay = true;
	private static bool isMute=false;
	private bool loadingFlag = false;
	private AsyncOperation asyncOp;
	public Text loadingText;
	float nowTime=0;
	bool pushFlag=false;
	public Sprite[] Manual1;
	public Sprite[] Manual2;
	public Image manualPanel;
	public Image manualImg;
	float manualTime=3;
	int manualCut = 0;
	bool isCut=false;
	public Image[] soundBt;
	public Text[] soundText;
	public Sprite[] smallBt;
	public Image SoundImg;
	public Sprite[] SoundSp;
	public Image SettingBase;
	float setBasePos;
	string slideMode=string.Empty;
	float slideTime=0.25f;
	float startParam;
	float endParam;
	bool isSetting=false;
	public Image manual1Base;
	float setManual1Pos;
	public Image manual1Sc;
	float setManual1ScPos;
	public Image manual2Base;
	float setManual2Pos;
	public Image manual2Sc;
	float setManual2ScPos;
	bool isManual=false;
	public Image creditsBase;
	float setCreditsPos;
	public Image creditsSc;
	float setCreditsScPos;

	// Use this for initialization
	void Start () {
		loadingText.enabled = false;
		setBasePos = (Screen.height+1)*-1;
		Vector2 tmpVect2 = SettingBase.rectTransform.anchoredPosition;
		SettingBase.rectTransform.anchoredPosition = new Vector2(tmpVect2.x, setBasePos);

		setCreditsPos = setBasePos;
		creditsBase.rectTransform.anchoredPosition = new Vector2(tmpVect2.x, setCreditsPos);

		setManual1Pos = setBasePos;
		manual1Base.rectTransform.anchoredPosition = new Vector2(tmpVect2.x, setManual1Pos);
		setManual2Pos = setBasePos;
		manual2Base.rectTransform.anchoredPosition = new Vector2(tmpVect2.x, setManual2Pos);
		tmpVect2 = manual1Sc.rectTransform.anchoredPosition;

		setManual1ScPos = tmpVect2.y;
		tmpVect2 = manual2Sc.rectTransform.anchoredPosition;
		setManual2ScPos = tmpVect2.y;

		tmpVect2 = creditsSc.rectTransform.anchoredPosition;
		setCreditsScPos = tmpVect2.y;


		manualPanel.color = new Color(0,0,0,0);
		manualImg.color = new Color(1,1,1,0);
		manualPanel.gameObject.SetActive (false);
		StartCoroutine(playGame());
	}

	// Update is called once per frame
	void Update () {
		#if !UNITY_EDITOR
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape)){
				Application.Quit();
				return;
			}
		}
		#endif
		nowTime+=Time.deltaTime;
		if (pushFlag){
			if (manualCut == 0) {
				float fade = nowTime / 1.0f;
				fade = Mathf.Lerp (0, 1, fade);
				manualPanel.color = new Color (0, 0, 0, fade);
				manualImg.color = new Color (1, 1, 1, fade);
				if(nowTime>=1){
					manualCut++;
					nowTime = 0;
				}
			} else {
				int maxManCut = Manual1.Length+1;
				if(twoLenz){
					maxManCut = Manual2.Length+1;
				}
				if(manualCut!=1 && !isCut){
					if(twoLenz){
						manualImg.sprite = Manual2 [manualCut-1];
					}else{
						manualImg.sprite = Manual1 [manualCut-1];
					}
					manualCut++;
					isCut=true;
				}
				if(manualCut==maxManCut && nowTime>=manualTime){
					pushFlag = false;
					asyncOp.allowSceneActivation = true;
				}else if(nowTime>=manualTime){
					if(manualCut==1){
						manualCut++;
					}
					nowTime = 0;
					isCut=false;
				}
			}
		}

		if (slideMode == "setting") {
			float tmpTime = nowTime / slideTime;
			tmpTime = Mathf.Lerp (startParam, endParam, tmpTime);
			Vector2 tmpVect2 = SettingBase.rectTransform.anchoredPosition;
			SettingBase.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, tmpTime);
			if(nowTime>=slideTime){
				nowTime = 0;
				slideMode = string.Empty;
			}
		} else if (slideMode == "credits") {
			float tmpTime = nowTime / slideTime;
			tmpTime = Mathf.Lerp (startParam, endParam, tmpTime);
			Vector2 tmpVect2 = creditsBase.rectTransform.anchoredPosition;
			creditsBase.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, tmpTime);
			if(nowTime>=slideTime){
				if(!isManual){
					tmpVect2 = creditsSc.rectTransform.anchoredPosition;
					creditsSc.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, setCreditsScPos);
					tmpVect2 = creditsBase.rectTransform.anchoredPosition;
					creditsBase.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, setCreditsPos);
				}
				nowTime = 0;
				slideMode = string.Empty;
			}
		} else if (slideMode == "manual1") {
			float tmpTime = nowTime / slideTime;
			tmpTime = Mathf.Lerp (startParam, endParam, tmpTime);
			Vector2 tmpVect2 = manual1Base.rectTransform.anchoredPosition;
			manual1Base.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, tmpTime);
			if(nowTime>=slideTime){
				if(!isManual){
					tmpVect2 = manual1Sc.rectTransform.anchoredPosition;
					manual1Sc.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, setManual1ScPos);
					tmpVect2 = manual1Base.rectTransform.anchoredPosition;
					manual1Base.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, setManual1Pos);
				}
				nowTime = 0;
				slideMode = string.Empty;
			}
		} else if (slideMode == "manual2") {
			float tmpTime = nowTime / slideTime;
			tmpTime = Mathf.Lerp (startParam, endParam, tmpTime);
			Vector2 tmpVect2 = manual2Base.rectTransform.anchoredPosition;
			manual2Base.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, tmpTime);
			if(nowTime>=slideTime){
				if(!isManual){
					tmpVect2 = manual2Sc.rectTransform.anchoredPosition;
					manual2Sc.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, setManual2ScPos);
					tmpVect2 = manual2Base.rectTransform.anchoredPosition;
					manual2Base.rectTransform.anchoredPosition = new Vector2 (tmpVect2.x, setManual2Pos);
				}
				nowTime = 0;
				slideMode = string.Empty;
			}
		}
	}
	public static bool getLenz(){
		return twoLenz;
	}
	public static void setFirstPlay(bool bb){
		firstPlay=bb;
	}
	public static bool getFirstPlay(){
		return firstPlay;
	}
	public static bool getMute(){
		return isMute;
	}
	public void soundButtonPressed(bool bb){
		if(isMute==bb){
			return;
		}
		isMute=bb;
		if (!isMute) {
			soundBt [0].sprite = smallBt [0];
			soundText [0].color = new Color (1, 1, 1, 1);
			soundBt [1].sprite = smallBt [1];
			soundText [1].color = new Color (0, 0, 0, 1);
			SoundImg.sprite = SoundSp [0];
		} else {
			soundBt [1].sprite = smallBt [0];
			soundText [1].color = new Color (1, 1, 1, 1);
			soundBt [0].sprite = smallBt [1];
			soundText [0].color = new Color (0, 0, 0, 1);
			SoundImg.sprite = SoundSp [1];
		}
	}
	public void setLenz(bool bb){
		if(pushFlag){
			return;
		}
		if (loadingFlag) {
			twoLenz = bb;
			loadingText.enabled = true;
			manualPanel.gameObject.SetActive (true);
			if (twoLenz) {
				manualImg.sprite = Manual2 [0];
			} else {
				manualImg.sprite = Manual1 [0];
			}
			nowTime = 0;
			pushFlag = true;
		}
	}
	public void settingBtPressed(bool bb){
		if(pushFlag){
			return;
		}
		isSetting = bb;
		Vector2 tmpVect2 = SettingBase.rectTransform.anchoredPosition;
		startParam = tmpVect2.y;
		if (isSetting) {
			endParam = 0;
		} else {
			endParam = setBasePos;
		}
		nowTime=0;
		slideMode="setting";
	}
	public void manual1btPressed(bool bb){
		isManual=bb;
		Vector2 tmpVect2 = manual1Base.rectTransform.anchoredPosition;
		startParam = tmpVect2.y;
		if (bb) {
			endParam = 0;
		} else {
			tmpVect2 = manual1Sc.rectTransform.anchoredPosition;
			endParam = setManual1Pos+setManual1ScPos-tmpVect2.y;
		}
		nowTime=0;
		slideMode = "manual1";
	}
	public void manual2btPressed(bool bb){
		isManual=bb;
		Vector2 tmpVect2 = manual2Base.rectTransform.anchoredPosition;
		startParam = tmpVect2.y;
		if (bb) {
			endParam = 0;
		} else {
			tmpVect2 = manual2Sc.rectTransform.anchoredPosition;
			endParam = setManual2Pos+setManual2ScPos-tmpVect2.y;
		}
		nowTime=0;
		slideMode = "manual2";
	}
	public void creditsPressed(bool bb){
		isManual=bb;
		Vector2 tmpVect2 = creditsBase.rectTransform.anchoredPosition;
		startParam = tmpVect2.y;
		if (bb) {
			endParam = 0;
		} else {
			tmpVect2 = creditsSc.rectTransform.anchoredPosition;
			endParam = setCreditsPos+setCreditsScPos-tmpVect2.y;
		}
		nowTime=0;
		slideMode = "credits";
	}

	IEnumerator playGame()
	{
		loadingFlag = true;
		asyncOp = Application.LoadLevelAsync (1);
		asyncOp.allowSceneActivation = false;
		while (asyncOp.isDone==false) {
			yield return new WaitForSeconds (0.0f);
		}
		yield return asyncOp;
	}
}
