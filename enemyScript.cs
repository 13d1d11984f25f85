/*
 * Moves one NavMeshAgent enemy with a chase pattern picked by enemyNum, and tracks its mode
 * string, which is normal, eyeonly or ijike. While not paused and after startFlag is set, Update
 * picks destinations either every frame or each time the agent arrives. It also raises speed on a
 * stage-based timer, blinks materials in ijike mode and alternates two body renderers every
 * second. Outside code sets the stage with setStartPos and supplies corner points with
 * bigDotDefine, which must happen before enemies 1 to 3 or ijike mode read them. It switches modes
 * with modeChange and blinkMat, and these calls reset flags such as actionFlag, toPoint and toBig
 * that Update depends on.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemyScript : MonoBehaviour {
  //敵の数字
  public int enemyNum;
  //追いかける対象
  public GameObject target;
  //NavMeshAgentのルート格納用変数
  NavMeshAgent agent;
  //敵Obj
  public GameObject[] enemyBody;
  //塗られてるかとかの絵を見せるオブジェクト
  public GameObject mouthObj;
  //マテリアル
  public Material[] enemyMaterial;
  //目マテリアル
  public Material enemyEyeMaterial;
  //目テクスチャ
  public Texture2D[] eyeTexture;
  //初期出現場所
  Vector3 enemyStartPos;
  //動く速さ
  float agentSpeed;
  /// <summary>
  /// Speed read from the agent at Start. setStartPos with startStage true restores agentSpeed to
  /// it, and ijike mode always runs at it.
  /// </summary>
  float agentSpeedOri;
  //指定する大きい点
  Vector3[] bigDot;
  /// <summary>
  /// Alternate point for each index, used when the same index is picked twice in a row. Enemy 3 and
  /// the ijike branch index these arrays 0 to 3, so each needs at least four entries.
  /// </summary>
  Vector3[] bigDot2;
  //大きい点確認
  bool toBig;
  //時間カウント
  float nowTime;
  //点滅タイム
  float blinkTime;
  /// <summary>
  /// Seconds counted in eyeonly mode. Enemy 0 counts every frame; the others count only while
  /// within 5 units of the destination. Reaching 3 calls modeChange("timeup"), and only
  /// modeChange("attack") sets it back to zero.
  /// </summary>
  float eyeTime;
  //点滅フラグ
  bool isBlink;
  /// <summary>
  /// Number of material swaps since blinkMat; the next swap is due when blinkTime reaches 0.5 s
  /// times this count.
  /// </summary>
  int blinkCount;
  //スタート
  bool startFlag;
  //アクション
  bool actionFlag;
  /// <summary>
  /// Set by setStartPos; picks the speed-up interval, the speed-up step and the enemy start delays.
  /// </summary>
  int stageNum;

  /// <summary>
  /// Caps speed-ups at 5 between calls to setStartPos with startStage true.
  /// </summary>
  int enemySpeedCount;
  /// <summary>
  /// Seconds since the last speed-up or the last setStartPos call.
  /// </summary>
  float enemySpeedTimer;
  /// <summary>
  /// While true, Update only holds the agent still.
  /// </summary>
  bool isPause;

  PlayerScript PScript;
  //過去の場所
  int toPoint = 99;
  /// <summary>
  /// Once nowTime passes this, the per-enemy patterns stop and the enemy chases the player directly
  /// until nowTime reaches 120.
  /// </summary>
  float modeTime = 90; //モード説
  string ijikeMode = "normal"; //normal->eyeonly->ijike
  //ステージごとの時間
  float enemy1startTime= 5;
  float enemy2startTime =10;
  float enemy3startTime =20;

  void Start() {
    //自分のNavMeshAgentコンポーネントを取得
    agent = GetComponent<NavMeshAgent>();
    enemyStartPos = transform.position;
    mouthObj.SetActive(false);
    agentSpeed = agent.speed;
    agentSpeedOri = agentSpeed;
    // Needs a scene object named Player that carries PlayerScript.
    PScript = GameObject.Find("Player").GetComponent<PlayerScript>();
	}
	
	// Update is called once per frame
	void Update () {
    if (!isPause)
    {
      nowTime += Time.deltaTime;
      // Until enemyFlag(true) or pauseAction(false) sets startFlag, the else branch holds agent
      // speed at 0.
      if (startFlag)
      {
        enemySpeedTimer += Time.deltaTime;
        if (ijikeMode != "ijike")
        {
          //ステージ番号ごとに追いかける事をさせる
          if (nowTime < modeTime)
          {
            switch (enemyNum)
            {
              case 0:
                // Enemy 0 re-targets the player's current position every frame.
                if (ijikeMode == "normal")
                {
                  agent.speed = agentSpeed;
                  //プレイヤーを目指す
                  agent.destination = target.transform.position;
                }
                else if (ijikeMode == "eyeonly")
                {
                  eyeTime += Time.deltaTime;
                  // After modeChange("attack") the destination is the origin, so this returns to
                  // normal once the enemy is within 5 units and 3 s have passed.
                  if (Vector3.Distance(agent.destination, transform.position) <= 5 && eyeTime >= 3)
                  {
                    modeChange("timeup");
                  }
                }
                break;
              case 1:
                if (nowTime > enemy1startTime)
                {
                  // A true actionFlag means a destination is in flight. The else branch clears it
                  // on arrival, and the next frame picks a new corner.
                  if (!actionFlag)
                  {
                    //プレイヤーの位置を取得
                    Vector3 playerPos = target.transform.position;
                    //プレイヤーの角度を取得
                    Vector3 playerRot = target.transform.rotation.eulerAngles;
                    // eulerAngles.y lies in 0 to 360, so after WrapAngle it lies in -180 to 180;
                    // for example 270 becomes -90.
                    float playerAngleY = WrapAngle(playerRot.y);
                    int posNum = 0;
                    //どこにプレイヤーがいるかで目的地を変える
                    //プレイヤーがどこにいるか
                    if (playerPos.x > 0 && playerPos.z > 0)
                    {
                      posNum = 1;
                    }
                    else if (playerPos.x < 0 && playerPos.z < 0)
                    {
                      posNum = 2;
                    }
                    else if (playerPos.x > 0 && playerPos.z < 0)
                    {
                      posNum = 3;
                    }

                    int returnNum = 0;
                    // Maps quadrant and facing to a corner index. Example: a player at (3,0,-4)
                    // gives posNum 3, and facing 300 degrees wraps to -60, which lands in the -135
                    // to -45 band, so returnNum is 2.
                    if (posNum == 0)
                    {
                      if (playerAngleY > 45f && playerAngleY < 135f) //左側
                      {
                        returnNum = 1;
                      }
                      else if ((playerAngleY > 135f && playerAngleY < 225f) || (playerAngleY > -225 && playerAngleY < -135)) //後ろ
                      {
                        returnNum = 2;
                      }
                      else //右,前
                      {
                        returnNum = 0;
                      }
                    }
                    else if (posNum == 1)
                    {
                      if (playerAngleY > -135f && playerAngleY < -45f) //左側
                      {
                        returnNum = 0;
                      }
                      else if ((playerAngleY > -225f && playerAngleY < -135) || (playerAngleY > 135f && playerAngleY < 225f)) //後ろ
                      {
                        returnNum = 3;
                      }
                      else //右,前
                      {
                        returnNum = 1;
                      }
                    }
                    else if (posNum == 2)
                    {
                      if (playerAngleY > -45f && playerAngleY < 45f) //左側
                      {
                        returnNum = 0;
                      }
                      else if (playerAngleY > 45f && playerAngleY < 135) //後ろ
                      {
                        returnNum = 3;
                      }
                      else //右,前
                      {
                        returnNum = 2;
                      }
                    }
                    else if (posNum == 3)
                    {
                      if (playerAngleY > -45f && playerAngleY < 45f) //左側
                      {
                        returnNum = 1;
                      }
                      else if (playerAngleY > -135f && playerAngleY < -45) //後ろ
                      {
                        returnNum = 2;
                      }
                      else //右,前
                      {
                        returnNum = 3;
                      }
                    }
                    //目的地をセット
                    if (returnNum != toPoint) //前と違うなら
                    {
                      agent.SetDestination(bigDot[returnNum]);
                      toBig = true;
                    }
                    else //前と同じなら
                    {
                      if (toBig)
                      {
                        agent.SetDestination(bigDot2[returnNum]);
                      }
                      else
                      {
                        agent.SetDestination(bigDot[returnNum]);
                      }
                      toBig ^= true;
                    }
                    toPoint = returnNum;

                    agent.speed = agentSpeed;
                    actionFlag = true;
                  }
                  else
                  {
                    // Arrival means being within 5 units of the destination. In eyeonly mode the
                    // enemy stays put, with actionFlag still true, until eyeTime reaches 3.
                    if (Vector3.Distance(agent.destination, transform.position) <= 5)
                    {
                      if (ijikeMode == "eyeonly")
                      {
                        eyeTime += Time.deltaTime;
                        if (eyeTime >= 3)
                        {
                          actionFlag = false;
                          modeChange("timeup");
                        }
                      }
                      else
                      {
                        actionFlag = false;
                      }
                    }
                  }
                }
                break;
              // Enemy 2 heads to the corner opposite the player's quadrant; for example, a player
              // in +x+z (posNum 1) sends it to index 2.
              case 2:
                if (nowTime > enemy2startTime)
                {
                  if (!actionFlag)
                  {
                    //プレイヤーの位置を取得
                    Vector3 playerPos = target.transform.position;
                    int posNum = 0;
                    //どこにプレイヤーがいるかで目的地を変える
                    //プレイヤーがどこにいるか
                    if (playerPos.x > 0 && playerPos.z > 0)
                    {
                      posNum = 1;
                    }
                    else if (playerPos.x < 0 && playerPos.z < 0)
                    {
                      posNum = 2;
                    }
                    else if (playerPos.x > 0 && playerPos.z < 0)
                    {
                      posNum = 3;
                    }
                    //逆位置を指定
                    int returnNum = 0;
                    if (posNum == 0)
                    {
                      returnNum = 3;
                    }
                    else if (posNum == 1)
                    {
                      returnNum = 2;
                    }
                    else if (posNum == 2)
                    {
                      returnNum = 1;
                    }
                    else if (posNum == 3)
                    {
                      returnNum = 0;
                    }

                    //前と目的地が違うなら
                    if (returnNum != toPoint)
                    {
                      agent.SetDestination(bigDot[returnNum]);
                      toBig = true;
                    }
                    else //前と同じなら
                    {
                      if (toBig)
                      {
                        agent.SetDestination(bigDot2[returnNum]);
                      }
                      else
                      {
                        agent.SetDestination(bigDot[returnNum]);
                      }
                      toBig ^= true;
                    }
                    toPoint = returnNum;

                    agent.speed = agentSpeed;
                    actionFlag = true;
                  }
                  else
                  {
                    if (Vector3.Distance(agent.destination, transform.position) <= 5)
                    {
                      if (ijikeMode == "eyeonly")
                      {
                        eyeTime += Time.deltaTime;
                        if (eyeTime >= 3)
                        {
                          actionFlag = false;
                          modeChange("timeup");
                        }
                      }
                      else
                      {
                        actionFlag = false;
                      }
                    }
                  }
                }
                break;
              case 3:
                if (nowTime > enemy3startTime)
                {
                  if (!actionFlag)
                  {
                    // Enemy 3 picks any index from 0 to 3 at random on each arrival. It ignores
                    // toPoint and bigDot2.
                    int returnNum = Random.Range(0, 4);
                    agent.SetDestination(bigDot[returnNum]);

                    agent.speed = agentSpeed;
                    actionFlag = true;
                  }
                  else
                  {
                    if (Vector3.Distance(agent.destination, transform.position) <= 5)
                    {
                      if (ijikeMode == "eyeonly")
                      {
                        eyeTime += Time.deltaTime;
                        if (eyeTime >= 3)
                        {
                          actionFlag = false;
                          modeChange("timeup");
                        }
                      }
                      else
                      {
                        actionFlag = false;
                      }
                    }
                  }
                }
                break;
              default:
                break;
            }
          }
          else //時間終了
          {
            // Between modeTime and 120 s the enemy chases the player. At 120 s nowTime is rewound
            // to 30, below modeTime, so the patterns run for another 60 s before the next chase.
            if (nowTime < 120)
            {
              //プレイヤーを目指す
              agent.destination = target.transform.position;
            }
            else
            {
              actionFlag = false;
              nowTime = 30;
            }

          }
        }
        else //いきり時
        {
          //絶対逃れる
          //大きい点見る
          Vector3 playerPos = target.transform.position;
          // In ijike mode, every frame, the enemy flees to the corner opposite the player's
          // quadrant at base speed, whatever enemyNum is.
          int returnNum = 0;
          //どこにプレイヤーがいるかで目的地を変える
          //プレイヤーがどこにいるか
          if (playerPos.x > 0 && playerPos.z > 0)
          {
            returnNum = 1;
          }
          else if (playerPos.x < 0 && playerPos.z < 0)
          {
            returnNum = 2;
          }
          else if (playerPos.x > 0 && playerPos.z < 0)
          {
            returnNum = 3;
          }
          //逆位置を指定
          if (returnNum == 0)
          {
            agent.SetDestination(bigDot[3]);
          }
          else if (returnNum == 1)
          {
            agent.SetDestination(bigDot[2]);
          }
          else if (returnNum == 2)
          {
            agent.SetDestination(bigDot[1]);
          }
          else if (returnNum == 3)
          {
            agent.SetDestination(bigDot[0]);
          }

          agent.speed = agentSpeedOri;
        }

        int sNum = stageNum;
        if (sNum > 20)
        {
          sNum = 20;
        }
        // Speed-up interval in seconds: stage 1 gives 30, stage 12 gives 19, and every stage from
        // 20 on gives 11. There are at most 5 steps until setStartPos is called with startStage
        // true, which also drops the speed back to its start. For example, stage 12 adds 1.75
        // every 19 s, so up to +8.75.
        float speedTimer = 30 - (sNum - 1);
        if (enemySpeedTimer >= speedTimer && enemySpeedCount < 5)
        {
          enemySpeedCount++;
          float speedUp = 1;
          // Step size by stage: 1 for stages up to 4, 1.5 for 5 to 9, 1.75 for 10 to 14, 2 for 15
          // to 19 and 3 from 20 on.
          if (stageNum > 19)
          {
            speedUp = 3;
          }else if (stageNum > 14)
          {
            speedUp = 2;
          }
          else if (stageNum > 9)
          {
            speedUp = 1.75f;
          }
          else if (stageNum > 4)
          {
            speedUp = 1.5f;
          }
          agentSpeed += speedUp;
          // In ijike mode the raised agentSpeed is only stored; modeChange("timeup") or the next
          // normal-mode pick applies it.
          if (ijikeMode != "ijike")
          {
            agent.speed = agentSpeed;
          }
          enemySpeedTimer = 0;
          // Only enemy 0 calls the player, so each speed-up step reaches the player once.
          if (enemyNum == 0)
          {
            PScript.enemySpeedUP();
          }
        }
      }
      else
      {
        agent.speed = 0;
      }
      // Since nextBlinkTime is 0.5 times blinkCount, the first swap comes at once and later swaps
      // come every 0.5 s. The material index alternates 2, 1, 2, 1.
      if (isBlink && ijikeMode=="ijike")
      {
        blinkTime += Time.deltaTime;
        float nextBlinkTime = 0.5f * blinkCount;
        if (blinkTime >= nextBlinkTime)
        {
          blinkCount++;
          int matNum = blinkCount % 2 + 1;
          for (int x = 0; x < enemyBody.Length; x++)
          {
            enemyBody[x].GetComponent<Renderer>().sharedMaterial = enemyMaterial[matNum];
          }
        }
      }

      // Whole seconds of nowTime decide which body renderer shows. For example, 3.4 gives 1 and
      // shows enemyBody[1]; in normal mode the eye texture offset flips at the same moment.
      int timer = (int)nowTime % 2;
      if (timer == 0)
      {
        enemyBody[0].GetComponent<Renderer>().enabled = true;
        enemyBody[1].GetComponent<Renderer>().enabled = false;
        if (ijikeMode == "normal")
        {
          enemyEyeMaterial.SetTextureOffset("_MainTex", new Vector2(0.25f, 0.25f));
        }
      }
      else
      {
        enemyBody[1].GetComponent<Renderer>().enabled = true;
        enemyBody[0].GetComponent<Renderer>().enabled = false;
        if (ijikeMode == "normal")
        {
          enemyEyeMaterial.SetTextureOffset("_MainTex", new Vector2(-0.25f, 0.25f));
        }
      }
    }
    else
    {
      // Zeroing velocity as well as calling Stop keeps the agent from sliding on while paused.
      agent.velocity = Vector3.zero;
      agent.Stop();
    }
  }
  //初期位置登録
  public void setStartPos(int stagenum,bool startStage)
  {
    // With startStage false this only warps back and resets per-run state. With true it also
    // clears speed-ups and sets start delays by stage, and stages below 5 fall into the stageNum <
    // 13 branch.
    stageNum = stagenum;
    enemySpeedTimer = 0;
    if (startStage)
    {
      enemySpeedCount = 0;
      agentSpeed = agentSpeedOri;
      if (stageNum > 4 && stageNum < 9)
      {
        enemy3startTime = 18;
        enemy2startTime = 9;
        enemy1startTime = 4.5f;
      }
      else if (stageNum < 13)
      {
        enemy3startTime = 16;
        enemy2startTime = 8;
        enemy1startTime = 4f;
      }
      else if (stageNum < 17)
      {
        enemy3startTime = 14;
        enemy2startTime = 7;
        enemy1startTime = 3.5f;
      }
      else if (stageNum < 21)
      {
        enemy3startTime = 12;
        enemy2startTime = 6;
        enemy1startTime = 3f;
      }
      else if (stageNum >= 21)
      {
        enemy3startTime = 10;
        enemy2startTime = 5;
        enemy1startTime = 2.5f;
      }
    }

    // Warp moves the agent at once rather than pathing there. Clearing toPoint, toBig and
    // actionFlag makes the next frame pick a fresh destination.
    transform.rotation = Quaternion.identity;
    agent.Warp(enemyStartPos);
    agent.speed = agentSpeedOri;
    toPoint = 99;
    toBig = false;
    actionFlag = false;
  }
  //スタートフラグ
  public void enemyFlag(bool bb)
  {
    // Setting nowTime to 0 makes the enemy start delays and the modeTime clock count from this
    // call.
    startFlag = bb;
    nowTime = 0;
    actionFlag = false;
    if (!bb)
    {
      agent.velocity = Vector3.zero;
      agent.Stop();
    }
    else
    {
      agent.Resume();
    }
  }
  //大きくする場所指定
  public void bigDotDefine(Vector3[] v3,Vector3[] vs3)
  {
    // Stores references to the caller's arrays; indexes 0 to 3 of each are read later.
    bigDot = v3;
    bigDot2 = vs3;
  }
  public string IjikeMode()
  {
    return ijikeMode;
  }
  //エネミー位置教える
  public Vector3 enemyPos()
  {
    return transform.position;
  }
  //モード変化
  public void modeChange(string ss)
  {
    // Any string other than timeup, ijike or attack leaves the state as it is.
    if (ss == "timeup")
    {
      ijikeMode = "normal";
      isBlink = false;
      // Applies the raised agentSpeed that ijike mode held back.
      agent.speed = agentSpeed;
      for (int x = 0; x < enemyBody.Length; x++)
      {
        enemyBody[x].GetComponent<Renderer>().sharedMaterial = enemyMaterial[0];
      }
      enemyEyeMaterial.mainTexture = eyeTexture[0];
      enemyEyeMaterial.SetTextureOffset("_MainTex", new Vector2(0.25f, 0.25f));
      mouthObj.SetActive(false);
      actionFlag = false;
    }
    else if (ss == "ijike")
    {
      // This does not set isBlink, so blinking waits for blinkMat.
      ijikeMode = "ijike";
      agent.speed = agentSpeedOri;
      for (int x = 0; x < enemyBody.Length; x++)
      {
        enemyBody[x].GetComponent<Renderer>().sharedMaterial = enemyMaterial[1];
      }
      enemyEyeMaterial.mainTexture = eyeTexture[1];
      enemyEyeMaterial.SetTextureOffset("_MainTex", new Vector2(0f, 0.125f));
      mouthObj.SetActive(true);
    }
    else if (ss == "attack")
    {
      // Uses enemyMaterial[3], so the array needs four entries.
      ijikeMode = "eyeonly";
      isBlink = false;
      for (int x = 0; x < enemyBody.Length; x++)
      {
        enemyBody[x].GetComponent<Renderer>().sharedMaterial = enemyMaterial[3];
      }
      mouthObj.SetActive(false);
      eyeTime = 0;
      //私は帰ります
      agent.SetDestination(Vector3.zero);
      agent.Warp(Vector3.zero);
    }
  }
  //点滅始める
  public void blinkMat()
  {
    // Restarts the blink schedule; it has visible effect only while the mode is ijike.
    isBlink = true;
    blinkTime = 0;
    blinkCount = 0;
  }
  public void pauseAction(bool bb)
  {
    // Unpausing also sets startFlag and clears actionFlag, so a new destination is picked, but
    // nowTime keeps its value.
    isPause = bb;
    if (!isPause)
    {
      agent.Resume();
      actionFlag = false;
      startFlag = true;
    }
  }
  //角度計算
  public float WrapAngle(float degree)
  {
    // Applies a single 360-degree correction, so inputs from -540 to 540 end in -180 to 180; for
    // example 300 gives -60.
    if (degree < -180f)
    {
      degree += 360f;
    }
    if (degree > 180f)
    {
      degree -= 360f;
    }
    return degree;
  }
  //角度制限
  public float ClampAngle(float degree, float min, float max)
  {
    // Wraps first, so a 350-degree input is clamped as -10.
    return Mathf.Clamp(WrapAngle(degree), min, max);
  }
}
