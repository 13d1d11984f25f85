/*
 * Plays a timed cutscene as a step counter. start256Event sets cutNum to 0, and Update then moves
 * through steps 0 to 13. Each step compares nowTime with cutTime and resets both when it moves on.
 * Along the way the steps turn the camera object found in Start between startRot and two rotations
 * derived from it, switch particle emission, call enemy256Script on each enemy, swap the mazes,
 * and fade or flip the board images. When step 13 finishes, cutNum goes back to -1 and end256Event
 * restores the enemies' eyes and notifies PlayerScript.
 */
using UnityEngine;
using UnityEngine.UI;
using LCVRKit;
using LCVRKitEx;

/// <summary>
/// 256の特殊回の回想シーンの処理
/// </summary>
public class Items256Script : MonoBehaviour {

    //敵
    public GameObject[] enemyObj;
    //アルファベットが反映される迷路
    public GameObject ABCmaze;
    //色が反映される迷路
    public GameObject NormalMaze;
    //全裸の数値たち
    public GameObject[] dummyScore;
    //試験結果と答え
    public Image[] board255;
    public Image[] boardBlack;
    public Sprite[] flip256;
    public GameObject CanvasCenter;
    public ParticleSystem[] codeParticle;

    /// <summary>
    /// Read only in step 3, where it delays particles 0 and 1 until 0.25 s into the 1.5 s camera
    /// tilt.
    /// </summary>
    private float cutTime1 = 0.25f;

    private GameObject campos;
    private GameObject centerCanvas;
    /// <summary>
    /// -1 means idle: Update returns at once until start256Event sets it to 0.
    /// </summary>
    private int cutNum = -1;
    private float nowTime;
    private float cutTime;
    Quaternion startRot;
    Quaternion endRot;
    Quaternion endRot2;
    Vector3 mazeLoc1;
    Vector3 mazeLoc2;

    void Start () {
        campos = GameObject.Find("CameraPos256");
        centerCanvas = GameObject.Find("Canvas_forCenter");
        startRot = campos.transform.localRotation;
        Vector3 rot = startRot.eulerAngles;
        // endRot tilts the x angle by -75 degrees. For example, a start x of 10 gives -65, which
        // is the same angle as 295.
        rot = new Vector3(rot.x - 75, rot.y, rot.z);
        endRot = Quaternion.Euler(rot);

        rot = startRot.eulerAngles;
        // Subtracting 300 from y gives the same orientation as adding 60.
        rot = new Vector3(rot.x, rot.y - 300, rot.z);
        endRot2 = Quaternion.Euler(rot);

        centerCanvas.SetActive(false);
        for(int i = 0; i < dummyScore.Length; i++){
            dummyScore[i].SetActive(false);
        }

        mazeLoc1 = ABCmaze.transform.localPosition;
        // Target for step 9, which slides ABCmaze 100 units down from where it started.
        mazeLoc2 = new Vector3(mazeLoc1.x, mazeLoc1.y - 100f, mazeLoc1.z);
    }
	
	// カットの処理
	void Update () {
        if(cutNum == -1){
            return;
        }
        // Every step change sets nowTime to 0, so it measures time spent in the current step only.
        nowTime += Time.deltaTime;

        //待機
        if(cutNum == 0){
            // Waits the 1 s set by start256Event.
            if(nowTime >= cutTime){
                cutNum = 1;
                nowTime = 0;
                cutTime = 2f;
            }
        }
        //敵の凝視
        else if(cutNum == 1){
            // Step 1 lasts a single frame: it raises every enemy's eyes and moves on without
            // waiting.
            for(int i = 0; i < enemyObj.Length; i++){
                enemyObj[i].GetComponent<enemy256Script>().eyeup();
            }
            cutNum = 2;
            nowTime = 0;
            cutTime = 1.5f;
        }
        else if(cutNum == 2){
            if(nowTime >= cutTime){
                cutNum = 3;
                nowTime = 0;
                cutTime = 1.5f;
            }
        }
        //視点変更
        else if(cutNum == 3){
            // For example, 0.75 s into the 1.5 s step gives a rate of 0.5, which is halfway to
            // endRot. Slerp clamps any rate above 1, so the last frame lands exactly on endRot.
            float rate = nowTime / cutTime;
            campos.transform.localRotation = Quaternion.Slerp(startRot, endRot, rate);
            if(nowTime >= cutTime){
                cutNum = 4;
                nowTime = 0;
                cutTime = 3f;
            }
            else if(nowTime >= cutTime1){
                // Only particle 0 is checked, so both emitters are switched on only once instead
                // of every frame.
                if(!codeParticle[0].enableEmission){
                    codeParticle[0].enableEmission = true;
                    codeParticle[1].enableEmission = true;
                }
            }
        }
        //解答用紙
        else if(cutNum == 4){
            // Holds for 3 s. Then it turns the enemies into their alphabet bodies, shows the dummy
            // scores and replaces the colour maze with the alphabet maze.
            if(nowTime >= cutTime){
                nowTime = 0;
                cutTime = 1.5f;
                cutNum = 5;
                for(int i = 0; i < enemyObj.Length; i++){
                    enemyObj[i].GetComponent<enemy256Script>().enemyBodyChange();
                }
                for(int i = 0; i < dummyScore.Length; i++){
                    dummyScore[i].SetActive(true);
                }
                ABCmaze.SetActive(true);
                NormalMaze.SetActive(false);
            }
        }
        //視点戻す
        else if(cutNum == 5){
            float rate = nowTime / cutTime;
            // Reverses step 3, tilting back from endRot to startRot over 1.5 s.
            campos.transform.localRotation = Quaternion.Slerp(endRot, startRot, rate);
            if(nowTime >= cutTime){
                cutNum = 6;
                nowTime = 0;
                cutTime = 1.5f;
            }
        }
        else if(cutNum == 6){
            // Switches on particles 2 to 4 on the first frame, then holds for 1.5 s.
            if(!codeParticle[2].enableEmission){
                codeParticle[2].enableEmission = true;
                codeParticle[3].enableEmission = true;
                codeParticle[4].enableEmission = true;
            }
            if(nowTime >= cutTime){
                cutNum = 7;
                nowTime = 0;
                cutTime = 4.5f;
                cutTime1 = 1.5f;
            }
        }
        //裏回し
        else if(cutNum == 7){
            float rate = nowTime / cutTime;
            // Turns the camera toward endRot2 over 4.5 s.
            campos.transform.localRotation = Quaternion.Slerp(startRot, endRot2, rate);
            if(nowTime >= cutTime){
                cutNum = 8;
                nowTime = 0;
                cutTime = 0.5f;
            }
        }
        //色を抜く
        else if(cutNum == 8){
            float rate = nowTime / cutTime;
            // Fades the boardBlack images in. For example, 0.25 s into 0.5 s gives an alpha of
            // 0.5, and the clamp keeps it at 1 if the frame overshoots. Setting the colour also
            // forces RGB to white.
            rate = Mathf.Lerp(0.0f, 1.0f, rate);
            for(int i = 0; i < boardBlack.Length; i++){
                boardBlack[i].color = new Color(1,1,1,rate);
            }
            if(nowTime >= cutTime){
                cutNum = 9;
                nowTime = 0;
                cutTime = 0.5f;
                // Once the fade is complete, every board255 image shows flip256[1].
                for(int i = 0; i < board255.Length; i++){
                    board255[i].sprite = flip256[1];
                }
            }
        }
        else if(cutNum == 9){
            float rate = nowTime / cutTime;
            // Drops ABCmaze from mazeLoc1 to mazeLoc2 over 0.5 s.
            ABCmaze.transform.localPosition = Vector3.Lerp(mazeLoc1, mazeLoc2, rate);
            if(nowTime >= cutTime){
                cutNum = 10;
                nowTime = 0;
                cutTime = 2f;
                // Stops every emitter once the maze has finished moving.
                for(int i = 0; i < codeParticle.Length; i++){
                    codeParticle[i].enableEmission = false;
                }
            }
        }
        else if(cutNum == 10){
            float rate = nowTime / cutTime;
            rate = Mathf.Lerp(0.0f, 1.0f, rate);
            // Fades board255 from transparent to opaque over 2 s, in the same way as step 8.
            for(int i = 0; i < board255.Length; i++){
                board255[i].color = new Color(1,1,1,rate);
            }
            if(nowTime >= cutTime){
                cutNum = 11;
                nowTime = 0;
                cutTime = 2f;
            }
        }
        //待機
        else if(cutNum == 11){
            // Steps 11 and 12 are plain 2 s waits. The end of step 12 switches board255 to
            // flip256[2].
            if(nowTime >= cutTime){
                cutNum = 12;
                nowTime = 0;
                cutTime = 2f;
            }
        }
        //待機
        else if(cutNum == 12){
            if(nowTime >= cutTime){
                cutNum = 13;
                nowTime = 0;
                cutTime = 5f;
                for(int i = 0; i < board255.Length; i++){
                    board255[i].sprite = flip256[2];
                }
            }
        }
        //終了
        else if(cutNum == 13){
            if(nowTime >= cutTime){
                // cutNum is set back to -1 before end256Event, so Update goes idle and
                // start256Event can run the sequence again.
                cutNum = -1;
                nowTime = 0;
                cutTime = 0f;
                end256Event();
            }
        }
	}

    /// <summary>
    /// 外部参照用。イベント開始
    /// </summary>
    public void start256Event(){
        // nowTime is not reset here. It relies on it being 0, which holds at the start and after
        // step 13.
        CanvasCenter.SetActive(true);
        cutNum = 0;
        cutTime = 1f;
    }

    /// <summary>
    /// イベント終了
    /// </summary>
    private void end256Event(){
        for(int i = 0; i < enemyObj.Length; i++){
            enemyObj[i].GetComponent<enemy256Script>().EyeNormal();
        }

        // Looks up the object named "Player" by name each time the event ends.
        GameObject.Find("Player").GetComponent<PlayerScript>().end256break();
    }

}
