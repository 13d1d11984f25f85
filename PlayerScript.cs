/*
 * Runs a maze chase game loop. Each frame while a stage is playing, it moves along the level
 * facing of its LCVRHead, hides any dot or big dot within eatDistance, times the ijike period,
 * settles enemy contacts by their IjikeMode string, and clears the stage once nothing is left
 * active. Start must run first, since it gathers the tagged dots and the enemyScript components
 * and gives each enemy the big-dot points. initGame begins a run; miss, stageClear and gameOver
 * then chain lives, stages and saved rankings through PlayerPrefs, and menu or items256 resume
 * play through endCoffeeBreak and end256break.
 */
using UnityEngine;

/// <summary>
/// The player: moves where its LCVRHead looks, eats dots, big dots and frightened enemies, loses a
/// life to a chasing enemy, and starts, clears and ends the stages.
/// </summary>
public class PlayerScript : MonoBehaviour {
  //敵
  public GameObject[] enemyObj;
  //タイトルとコーヒーブレイク
  public menuScript menu;
  //256面の回想シーン
  public Items256Script items256;
  //メニューを常に開く
  public bool debugPlay = false;
  //動く速さ
  public float playerSpeed = 6f;
  /// <summary>
  /// Added to speed by enemySpeedUP; startStage puts speed back to playerSpeed.
  /// </summary>
  public float speedUpStep = 0.5f;
  //食べられる距離
  public float eatDistance = 1.5f;
  /// <summary>
  /// Contact counts when the level distance is at most this value.
  /// </summary>
  public float hitDistance = 1.5f;
  //いじけ時間
  public float ijikeTime = 8f;

  enemyScript[] eScript;
  LCVRHead head;
  GameObject[] dots;
  GameObject[] bigDots;
  Vector3 playerStartPos;
  float speed;
  int score;
  int life;
  int stageNum;
  /// <summary>
  /// Set by stageClear and started later by endCoffeeBreak or end256break.
  /// </summary>
  int nextStage;
  /// <summary>
  /// Update returns at once while false, which holds the player between stopEnemies and the next
  /// startStage.
  /// </summary>
  bool isPlay;
  //いじけ
  bool isIjike;
  /// <summary>
  /// Ensures blinkMat is sent only once in each ijike period.
  /// </summary>
  bool isBlink;
  float ijikeTimer;
  /// <summary>
  /// Enemies eaten since the last big dot; this sets the score doubling.
  /// </summary>
  int eatCount;

  void Start() {
    head = GetComponentInChildren<LCVRHead>();
    head.ViewMode = getSidebyside() ? LCVRHead.VIEW_MODE.SIDE_BY_SIDE : LCVRHead.VIEW_MODE.SINGLE;
    playerStartPos = transform.position;
    speed = playerSpeed;
    // FindGameObjectsWithTag returns only active objects, so every dot must be active when Start
    // runs.
    dots = GameObject.FindGameObjectsWithTag("dot");
    bigDots = GameObject.FindGameObjectsWithTag("bigdot");
    eScript = new enemyScript[enemyObj.Length];
    for (int i = 0; i < enemyObj.Length; i++)
    {
      eScript[i] = enemyObj[i].GetComponent<enemyScript>();
    }
    // Big dots by quadrant as enemyScript reads them; the second point lies halfway to the centre
    // in the same quadrant.
    Vector3[] v3 = new Vector3[4];
    Vector3[] vs3 = new Vector3[4];
    for (int i = 0; i < bigDots.Length; i++)
    {
      Vector3 pos = bigDots[i].transform.position;
      // Quadrant index: x<0,z>0 is 0; x>=0,z>0 is 1; x<0,z<=0 is 2; otherwise 3. A big dot at
      // (-20,0,20) goes to 0, with its second point at (-10,0,10). A later big dot in the same
      // quadrant overwrites an earlier one.
      int posNum = pos.x < 0 ? (pos.z > 0 ? 0 : 2) : (pos.z > 0 ? 1 : 3);
      v3[posNum] = pos;
      vs3[posNum] = pos * 0.5f;
    }
    for (int i = 0; i < eScript.Length; i++)
    {
      eScript[i].bigDotDefine(v3, vs3);
    }
  }

  void Update() {
    if (!isPlay)
    {
      return;
    }
    //頭の向きに進む
    Vector3 forward = head.transform.forward;
    // Dropping y keeps looking up or down from lifting the player, and the size check skips
    // normalizing a near-zero vector when looking straight up or down.
    forward.y = 0;
    if (forward.sqrMagnitude > 0.0001f)
    {
      transform.position += forward.normalized * speed * Time.deltaTime;
    }
    //点を食べる
    for (int i = 0; i < dots.Length; i++)
    {
      if (dots[i].activeSelf && flatDistance(dots[i].transform.position) <= eatDistance)
      {
        dots[i].SetActive(false);
        score += 10;
      }
    }
    for (int i = 0; i < bigDots.Length; i++)
    {
      if (bigDots[i].activeSelf && flatDistance(bigDots[i].transform.position) <= eatDistance)
      {
        bigDots[i].SetActive(false);
        score += 50;
        // Eating another big dot mid-period restarts the timer and the score chain.
        startIjike();
      }
    }
    //いじけ時間
    if (isIjike)
    {
      ijikeTimer += Time.deltaTime;
      // With ijikeTime 8, blinking starts at 6 seconds.
      if (!isBlink && ijikeTimer >= ijikeTime - 2f)
      {
        isBlink = true;
        for (int i = 0; i < eScript.Length; i++)
        {
          eScript[i].blinkMat();
        }
      }
      // Only enemies still in "ijike" get "timeup"; eaten ones keep their mode.
      if (ijikeTimer >= ijikeTime)
      {
        isIjike = false;
        for (int i = 0; i < eScript.Length; i++)
        {
          if (eScript[i].IjikeMode() == "ijike")
          {
            eScript[i].modeChange("timeup");
          }
        }
      }
    }
    //敵に当たる
    for (int i = 0; i < eScript.Length; i++)
    {
      if (flatDistance(eScript[i].enemyPos()) > hitDistance)
      {
        continue;
      }
      // Any mode other than "ijike" or "normal" has no effect on contact.
      string mode = eScript[i].IjikeMode();
      if (mode == "ijike")
      {
        eScript[i].modeChange("attack");
        // 200 << min(eatCount, 3) gives 200, 400, 800, 1600, then 1600 for each further enemy.
        score += 200 << System.Math.Min(eatCount, 3);
        eatCount++;
      }
      else if (mode == "normal")
      {
        miss();
        // Returning skips the clear check for the rest of this frame.
        return;
      }
    }
    //クリア
    if (!anyActive(dots) && !anyActive(bigDots))
    {
      stageClear();
    }
  }

  float flatDistance(Vector3 pos)
  {
    Vector3 diff = pos - transform.position;
    diff.y = 0;
    return diff.magnitude;
  }

  bool anyActive(GameObject[] objs)
  {
    for (int i = 0; i < objs.Length; i++)
    {
      if (objs[i].activeSelf) return true;
    }
    return false;
  }

  void startIjike()
  {
    isIjike = true;
    isBlink = false;
    ijikeTimer = 0;
    eatCount = 0;
    for (int i = 0; i < eScript.Length; i++)
    {
      eScript[i].modeChange("ijike");
    }
  }

  //ゲーム開始
  public void initGame(int stage)
  {
    score = 0;
    life = 3;
    startStage(stage);
  }

  void startStage(int stage)
  {
    stageNum = stage;
    speed = playerSpeed;
    isIjike = false;
    transform.position = playerStartPos;
    for (int i = 0; i < dots.Length; i++)
    {
      dots[i].SetActive(true);
    }
    for (int i = 0; i < bigDots.Length; i++)
    {
      bigDots[i].SetActive(true);
    }
    if (stageNum > getHighStageNum())
    {
      PlayerPrefs.SetInt("HighStage", stageNum);
      PlayerPrefs.Save();
    }
    for (int i = 0; i < eScript.Length; i++)
    {
      if (eScript[i].IjikeMode() != "normal")
      {
        eScript[i].modeChange("timeup");
      }
      eScript[i].setStartPos(stageNum, true);
      eScript[i].enemyFlag(true);
    }
    isPlay = true;
  }

  void stopEnemies()
  {
    isPlay = false;
    for (int i = 0; i < eScript.Length; i++)
    {
      eScript[i].enemyFlag(false);
    }
  }

  //やられた
  void miss()
  {
    // life starts at 3, so the third miss calls gameOver.
    stopEnemies();
    life--;
    if (life <= 0)
    {
      gameOver();
      return;
    }
    transform.position = playerStartPos;
    for (int i = 0; i < eScript.Length; i++)
    {
      eScript[i].setStartPos(stageNum, false);
      eScript[i].enemyFlag(true);
    }
    isPlay = true;
  }

  void stageClear()
  {
    stopEnemies();
    nextStage = stageNum + 1;
    int[] breakStage = { 2, 5, 9, 13, 17 };
    int[] breakNum = { 1, 2, 3, 3, 3 };
    // Clearing stage 2 shows coffee break 1, stage 5 shows break 2, and stages 9, 13 and 17 show
    // break 3. Play then stays stopped until menu calls endCoffeeBreak.
    int index = System.Array.IndexOf(breakStage, stageNum);
    if (index >= 0)
    {
      menu.startCoffeeBreak(breakNum[index]);
    }
    else if (nextStage == 256)
    {
      items256.start256Event();
    }
    else
    {
      startStage(nextStage);
    }
  }

  //ゲームオーバー：スコアを順位に入れてタイトルへ
  void gameOver()
  {
    // Each slot keeps the larger value and pushes the smaller one down. With 500,300,100,0,0
    // saved, a score of 400 gives 500,400,300,100,0.
    string[] keys = { "HighScore", "Score2nd", "Score3rd", "Score4th", "Score5th" };
    int carry = score;
    for (int i = 0; i < keys.Length; i++)
    {
      int old = PlayerPrefs.GetInt(keys[i], 0);
      if (carry > old)
      {
        PlayerPrefs.SetInt(keys[i], carry);
        carry = old;
      }
    }
    PlayerPrefs.Save();
    selectLenzScript.setFirstPlay(false);
    // Build index 1 is the title and game scene in Scenes.Index.
    Application.LoadLevel(1);
  }

  public void endCoffeeBreak()
  {
    startStage(nextStage);
  }

  public void end256break()
  {
    startStage(nextStage);
  }

  public void enemySpeedUP()
  {
    speed += speedUpStep;
  }

  public int getHighStageNum()
  {
    // Returns 1 when no stage has been saved yet.
    return PlayerPrefs.GetInt("HighStage", 1);
  }

  public bool getDebugPlay()
  {
    return debugPlay;
  }

  public bool getSidebyside()
  {
    return selectLenzScript.getLenz();
  }

  void OnApplicationPause(bool pauseStatus)
  {
    for (int i = 0; i < eScript.Length; i++)
    {
      eScript[i].pauseAction(pauseStatus);
    }
  }
}
