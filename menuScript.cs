/*
 * Runs the title screen: a timed attract loop of logos, enemy introductions, dot animations and
 * the high-score table; coffee-break cutscenes started through the public startCoffeeBreak; and
 * the continue or new-game menu. Update adds frame time to the current phase and moves to the next
 * step when CutTime runs out. A tap in any phase below 100 freezes the loop and starts startGame,
 * which either opens the menu or calls initGame(1) on the Player object's PlayerScript. With the
 * menu open, buttons call pushmenubutton and side-by-side mode reads raw touches in Update; both
 * paths end in startGame2. allOff is the reset that hides every intro element.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Title-screen state machine driven from Update. OPnum picks the phase (see the table above init),
/// Cutnum is the step inside a phase, and NowTime counts up to CutTime before each step advances.
/// Any code that changes OPnum must also reset NowTime, Cutnum, CutTime and shown, or the new phase
/// starts mid-step.
/// </summary>
public class menuScript : MonoBehaviour {

    /// <summary>
    /// Phases 100 and 101 fade these two logos in and out by changing the alpha of their color.
    /// </summary>
    public Image IPLogoImage;
    public Image PrironoLogoImage;

    public Image LogoImage;
    public Text CN;

    /// <summary>
    /// MonsterImage.Length sets how many rows the enemy introduction has, and rowNum indexes the
    /// four text arrays in parallel, so each needs at least that many entries.
    /// </summary>
    public Image[] MonsterImage;
    public Text[] MonsterCharaJ;
    public Text[] MonsterNameJ;
    public Text[] MonsterCharaE;
    public Text[] MonsterNameE;

    public Image[] Dot;
    public Text[] DotText;

    public GameObject DotAnime;
    public GameObject PMAnime;
    public GameObject BlinkyAnime;
    public GameObject PinkyAnime;
    public GameObject InkyAnime;
    public GameObject ClydeAnime;
    public GameObject CoffeeBreakPin;

    public AudioClip[] BGM;

    /// <summary>
    /// Start writes five score rows and phase 2 walks SCOREINDEX.Length rows, so both arrays need
    /// at least five entries.
    /// </summary>
    public Text[] SCOREINDEX;
    public Text[] SCORETEXT;
    public GameObject tapText;
    public GameObject cText;

    /// <summary>
    /// OPnum starts at -1, so Update skips the phase switch until init picks a phase on the first
    /// frame.
    /// </summary>
    private int OPnum=-1,Cutnum;
    private float NowTime,CutTime;
    /// <summary>
    /// shown is set once a step's "show" block has run on the step's first frame. Every transition
    /// clears it so the next step can show its own elements.
    /// </summary>
    private bool shown;
    /// <summary>
    /// passNum counts finished passes of phase 1 (0 shows the J texts, 1 shows the E texts).
    /// stepNum is the sub-step within one monster or score row, and rowNum is the monster or
    /// score row index.
    /// </summary>
    private int passNum,stepNum,rowNum;

    /// <summary>
    /// MenuUpper is the selected menu item: true for the continue line and false for new game. Its
    /// initial true matches the colors Start sets.
    /// </summary>
    private bool MenuUpper=true;

    /// <summary>
    /// firstPos is the x where the current touch began and holdTime is its duration in seconds.
    /// pastPos is the x stored on the touch's first tracked frame, and 0 means no touch is being
    /// tracked.
    /// </summary>
    private float firstPos,holdTime;
    private float pastPos = 0;

    /// <summary>
    /// openMenu is true from when startGame shows the menu until startGame2 hides it. It blocks the
    /// tap that starts the game and enables the side-by-side touch branch.
    /// </summary>
    private bool openMenu;
    /// <summary>
    /// stageNum is the highest stage read in startGame, and it is the stage that continue passes to
    /// initGame.
    /// </summary>
    private int stageNum;
    private bool sidebyside;

    public GameObject menuImage;
    public Text ContinueText;
    public Text NewGameText;
    public Image[] menuBlinky;

    public GameObject[] menuButton;

    private AudioSource aSource;
    private bool initFlag;
    /// <summary>
    /// centerButton latches after the first choice, so a later tap or button press cannot start
    /// startGame2 a second time.
    /// </summary>
    private bool centerButton;
    /// <summary>
    /// menuArea stays true while the current touch still counts as a tap: the selection has not
    /// changed and the finger has not drifted more than 15 px from firstPos.
    /// </summary>
    private bool menuArea=true;

    void Start(){

        // The mute setting maps straight to the global listener volume, 0 or 1, for every sound in
        // the scene.
        if(!selectLenzScript.getMute()){
            AudioListener.volume=1;
        }else{
            AudioListener.volume=0;
        }

        // Every clip goes through this one AudioSource, so starting a new clip replaces whatever
        // was playing.
        aSource = GetComponent<AudioSource>();

        // The continue line starts highlighted to match MenuUpper being true.
        menuBlinky[1].enabled=false;
        NewGameText.color=Color.white;
        ContinueText.color=Color.yellow;

        menuImage.SetActive(false);
        for(int ii=0;ii<menuButton.Length;ii++){
            menuButton[ii].SetActive(false);
        }

        // Alpha 0 makes the first fade-in start from fully transparent.
        IPLogoImage.color=new Color(1,1,1,0);
        PrironoLogoImage.color=new Color(1,1,1,0);

        IPLogoImage.enabled=false;
        PrironoLogoImage.enabled=false;

        LogoImage.enabled=false;
        CN.enabled=false;

        for(int ii=0;ii<MonsterImage.Length;ii++){
            MonsterImage[ii].enabled=false;
            MonsterCharaJ[ii].enabled=false;
            MonsterNameJ[ii].enabled=false;
            MonsterCharaE[ii].enabled=false;
            MonsterNameE[ii].enabled=false;
        }

        for(int ii=0;ii<Dot.Length;ii++){
            Dot[ii].enabled=false;
        }

        for(int ii=0;ii<DotText.Length;ii++){
            DotText[ii].enabled=false;
        }

        DotAnime.GetComponent<SpriteRenderer>().enabled=false;
        PMAnime.GetComponent<SpriteRenderer>().enabled=false;
        BlinkyAnime.GetComponent<SpriteRenderer>().enabled=false;
        PinkyAnime.GetComponent<SpriteRenderer>().enabled=false;
        InkyAnime.GetComponent<SpriteRenderer>().enabled=false;
        ClydeAnime.GetComponent<SpriteRenderer>().enabled=false;
        CoffeeBreakPin.GetComponent<SpriteRenderer>().enabled=false;

        // Speed is set back to 1 because a tap raises it to 5.
        tapText.GetComponent<Animator>().speed=1;
        tapText.SetActive(false);

        cText.SetActive(false);

        //ハイスコアの値を格納する配列に値を代入
        int [] scores = new int[5]{PlayerPrefs.GetInt("HighScore", 0),PlayerPrefs.GetInt("Score2nd", 0),PlayerPrefs.GetInt("Score3rd", 0),PlayerPrefs.GetInt("Score4th", 0),PlayerPrefs.GetInt("Score5th", 0)};

        //ハイスコアの値をセットし表示
        for(int ii=0;ii<scores.Length;ii++){//ハイスコアの値
            // N0 formats with digit grouping and no decimals, for example 12345 becomes 12,345
            // under an English culture. The texts stay hidden until phase 2 reveals them.
            SCORETEXT[ii].text=scores[ii].ToString("N0");
            SCORETEXT[ii].enabled=false;
            SCOREINDEX[ii].enabled=false;
        }

        // This 1 s is the fade-in length when the first play enters phase 100, because init leaves
        // CutTime alone on that path.
        CutTime = 1f;

    }

    // Update is called once per frame
    void Update () {

        // Runs on the first Update rather than in Start, so selectLenzScript.getFirstPlay is read
        // one frame later.
        if(!initFlag){
            init();
        }

        // Phases run only while OPnum is 0 or more. At -1, while the menu is open or a game is
        // running, the else branch handles side-by-side touches instead.
        if(OPnum>=0){
            switch(OPnum){
                case 0:
                    // Each phase first adds the frame time, so timeouts are counted in seconds
                    // whatever the frame rate.
                    NowTime+=Time.deltaTime;
                    if(!shown){
                        // The logo holds for CutTime, which is 5 s when phase 0 is reached from
                        // 101 or 200.
                        LogoImage.enabled=true;
                        tapText.SetActive(true);
                        cText.SetActive(true);
                        shown=true;
                    }
                    if(NowTime>=CutTime){
                        NowTime=0;
                        OPnum=1;
                        Cutnum=0;
                        CutTime=1f;
                        // Only the logo is hidden, so the tap prompts stay visible through phases
                        // 1 and 2.
                        LogoImage.enabled=false;
                        shown=false;
                    }
                    break;
                case 1:
                    NowTime+=Time.deltaTime;
                    // Cutnum 0 holds for CutTime: 1 s on the first pass, set when phase 0 ends,
                    // and 0.5 s on the second, set when Cutnum 4 ends.
                    if(Cutnum==0){
                        if(!shown){
                            CN.enabled=true;
                            shown=true;
                        }
                        if(NowTime>=CutTime){
                            NowTime=0;
                            Cutnum=1;
                            // The first beat lasts 0.75 s, like every other beat that starts a
                            // monster.
                            CutTime=0.75f;
                            shown=false;
                        }
                    }else if(Cutnum==1){
                        if(!shown){
                            // Each monster is revealed in three 0.5–0.75 s beats: picture, then
                            // character line, then name. passNum picks the J texts on the first
                            // pass and the E texts on the second.
                            if(stepNum==0){
                                MonsterImage[rowNum].enabled=true;
                            }else if(stepNum==1){
                                if(passNum==0)MonsterCharaJ[rowNum].enabled=true;
                                else MonsterCharaE[rowNum].enabled=true;
                            }else if(stepNum==2){
                                if(passNum==0)MonsterNameJ[rowNum].enabled=true;
                                else MonsterNameE[rowNum].enabled=true;
                            }
                            shown=true;
                        }
                        // Example with stepNum 2 on row 0: stepNum becomes 3, wraps to 0 and
                        // rowNum becomes 1, so the next beat shows row 1's picture.
                        if(NowTime>=CutTime){
                            NowTime=0;
                            stepNum++;
                            if(stepNum>2){
                                stepNum=0;
                                rowNum++;
                            }
                            // A beat that begins a new monster (stepNum back to 0) lasts 0.75 s,
                            // and the other two last 0.5 s.
                            CutTime = (stepNum!=0) ? 0.5f : 0.75f;
                            // Reaching MonsterImage.Length ends the reveal. rowNum goes back to 0
                            // for the second pass and for phase 2, and stepNum is already 0
                            // because rows only advance on a wrap.
                            if(rowNum==MonsterImage.Length){
                                Cutnum=2;
                                CutTime=1f;
                                rowNum=0;
                            }
                            shown=false;
                        }
                    }else if(Cutnum==2){
                        if(!shown){
                            // All dots and their texts appear together and hold for 1 s.
                            for(int ii=0;ii<Dot.Length;ii++){
                                Dot[ii].enabled=true;
                            }
                            for(int ii=0;ii<DotText.Length;ii++){
                                DotText[ii].enabled=true;
                            }
                            shown=true;
                        }
                        if(NowTime>=CutTime){
                            NowTime=0;
                            Cutnum=3;
                            CutTime=1f;
                            shown=false;
                        }
                    }else if(Cutnum==3){
                        if(!shown){
                            // The dot animation sprite shows alone for 1 s before the other actors
                            // join it.
                            DotAnime.GetComponent<SpriteRenderer>().enabled=true;
                            shown=true;
                        }
                        if(NowTime>=CutTime){
                            NowTime=0;
                            Cutnum=4;
                            CutTime=12f;
                            shown=false;
                        }
                    }else if(Cutnum==4){
                        // This array holds the six actors driven together. It is rebuilt every
                        // frame this step runs.
                        GameObject[] animes = {DotAnime,PMAnime,BlinkyAnime,PinkyAnime,InkyAnime,ClydeAnime};
                        if(!shown){
                            PMAnime.GetComponent<SpriteRenderer>().enabled=true;
                            BlinkyAnime.GetComponent<SpriteRenderer>().enabled=true;
                            PinkyAnime.GetComponent<SpriteRenderer>().enabled=true;
                            InkyAnime.GetComponent<SpriteRenderer>().enabled=true;
                            ClydeAnime.GetComponent<SpriteRenderer>().enabled=true;
                            for(int ii=0;ii<animes.Length;ii++){
                                Animator anim = animes[ii].GetComponent<Animator>();
                                // Every animator restarts from time 0 on the same frame, so the
                                // actors stay in step for the 12 s step.
                                anim.SetBool("isAnime",true);
                                anim.Play(0,0,0f);
                            }
                            shown=true;
                        }
                        if(NowTime>=CutTime){
                            // isAnime is cleared before allOff hides the sprites, so the animators
                            // stop at the moment they disappear.
                            for(int ii=0;ii<animes.Length;ii++){
                                animes[ii].GetComponent<Animator>().SetBool("isAnime",false);
                            }
                            allOff();
                            NowTime=0;
                            Cutnum=0;
                            // This 0.5 s is either the second pass's Cutnum 0 hold or, after the
                            // second pass, the length of each score reveal in phase 2.
                            CutTime=0.5f;
                            // After the first pass passNum is 1 and phase 1 repeats with the E
                            // texts; allOff has already hidden the J texts. After the second pass
                            // it reaches 2, which moves to phase 2 and resets passNum for the next
                            // loop.
                            passNum++;
                            shown=false;
                            if(passNum==2){
                                OPnum=2;
                                passNum=0;
                            }else{
                                OPnum=1;
                            }
                        }
                    }
                    break;
                case 2:
                    NowTime+=Time.deltaTime;
                    if(Cutnum==0){
                        if(!shown){
                            // Even steps show a row's index and odd steps show its value. With
                            // five rows that is ten beats of 0.5 s, about 5 s in all.
                            if(stepNum%2==0)SCOREINDEX[rowNum].enabled=true;
                            else SCORETEXT[rowNum].enabled=true;
                            shown=true;
                        }
                        if(NowTime>=CutTime){
                            // The row advances only after its odd (value) step, so each row takes
                            // two beats.
                            if(stepNum%2==1)rowNum++;
                            stepNum++;
                            NowTime=0;
                            shown=false;
                            // Once rowNum equals SCOREINDEX.Length the whole table is up, and it
                            // holds for 5 s.
                            if(rowNum==SCOREINDEX.Length){
                                Cutnum=1;
                                CutTime=5f;
                                stepNum=0;
                                rowNum=0;
                            }
                        }
                    }else if(Cutnum==1 && NowTime>=CutTime){
                        allOff();
                        NowTime=0;
                        OPnum=100;
                        Cutnum=0;
                        CutTime=1f;
                        shown=false;
                        tapText.SetActive(false);
                        cText.SetActive(false);
                    }
                    break;
                case 3:
                    break;
                case 100:
                    NowTime+=Time.deltaTime;
                    // The show block only enables the image. Its visibility comes from the alpha
                    // set below.
                    if(!shown){
                        IPLogoImage.enabled=true;
                        shown=true;
                    }
                    if(Cutnum==0){
                        // Mathf.Lerp clamps t to 0..1, so alpha is 0.25 at NowTime 0.25 of a 1 s
                        // fade and stops at 1.
                        float alpha = Mathf.Lerp(0f,1f,NowTime/CutTime);
                        IPLogoImage.color=new Color(1,1,1,alpha);
                        if(NowTime>=CutTime){
                            NowTime=0;
                            Cutnum=1;
                            // The logo holds at full alpha for 3 s, then fades out over 1 s.
                            CutTime=3f;
                        }
                    }else if(Cutnum==1){
                        if(NowTime>=CutTime){
                            NowTime=0;
                            Cutnum=2;
                            CutTime=1f;
                        }
                    }else if(Cutnum==2){
                        // Clamping makes alpha end at exactly 0 even when NowTime overshoots
                        // CutTime.
                        float alpha = Mathf.Lerp(1f,0f,NowTime/CutTime);
                        IPLogoImage.color=new Color(1,1,1,alpha);
                        if(NowTime>=CutTime){
                            // The first logo stays enabled at alpha 0 until allOff hides it.
                            OPnum=101;
                            Cutnum=0;
                            NowTime=0;
                            CutTime=1f;
                            shown=false;
                        }
                    }
                    break;
                case 101:
                    NowTime+=Time.deltaTime;
                    if(!shown){
                        PrironoLogoImage.enabled=true;
                        shown=true;
                    }
                    // Same fade-in, 3 s hold and fade-out as phase 100.
                    if(Cutnum==0){
                        float alpha = Mathf.Lerp(0f,1f,NowTime/CutTime);
                        PrironoLogoImage.color=new Color(1,1,1,alpha);
                        if(NowTime>=CutTime){
                            NowTime=0;
                            Cutnum=1;
                            CutTime=3f;
                        }
                    }else if(Cutnum==1){
                        if(NowTime>=CutTime){
                            NowTime=0;
                            Cutnum=2;
                            CutTime=1f;
                        }
                    }else if(Cutnum==2){
                        float alpha = Mathf.Lerp(1f,0f,NowTime/CutTime);
                        PrironoLogoImage.color=new Color(1,1,1,alpha);
                        if(NowTime>=CutTime){
                            // The second logo ends the intro; phase 0 then holds the main logo for
                            // 5 s.
                            OPnum=0;
                            Cutnum=0;
                            NowTime=0;
                            CutTime=5f;
                            shown=false;
                        }
                    }
                    break;
                case 110:
                    NowTime+=Time.deltaTime;
                    // breakKey comes from Cutnum, the cutscene number given to startCoffeeBreak.
                    // For example, 2 gives coffeebreak2 and plays pmCoffeeBreak2 and
                    // blinkyCoffeeBreak2.
                    string breakKey = "coffeebreak"+Cutnum.ToString();
                    if(!shown){
                        // CutTime is set in the show block because startCoffeeBreak does not set
                        // it. Number 2 runs 6 s with BGM[2] and the pin sprite; any other number
                        // runs 11 s with BGM[1].
                        if(Cutnum==2){
                            CutTime=6f;
                            aSource.clip=BGM[2];
                            CoffeeBreakPin.GetComponent<SpriteRenderer>().enabled=true;
                            CoffeeBreakPin.GetComponent<Animator>().SetBool(breakKey,true);
                            CoffeeBreakPin.GetComponent<Animator>().Play("CoffeeBreak2PinAnimation",0,0f);
                        }else{
                            CutTime=11f;
                            aSource.clip=BGM[1];
                        }
                        PMAnime.GetComponent<SpriteRenderer>().enabled=true;
                        BlinkyAnime.GetComponent<SpriteRenderer>().enabled=true;
                        PMAnime.GetComponent<Animator>().SetBool(breakKey,true);
                        PMAnime.GetComponent<Animator>().Play("pmCoffeeBreak"+Cutnum.ToString(),0,0f);
                        BlinkyAnime.GetComponent<Animator>().SetBool(breakKey,true);
                        BlinkyAnime.GetComponent<Animator>().Play("blinkyCoffeeBreak"+Cutnum.ToString(),0,0f);
                        // The cutscene music plays once and is not looped.
                        aSource.loop=false;
                        aSource.Play();
                        shown=true;
                    }
                    if(NowTime>=CutTime){
                        // The bools are cleared, and the Cutnum==2 check made, before allOff,
                        // because allOff resets Cutnum to 0 and the pin's bool would then stay
                        // set.
                        PMAnime.GetComponent<Animator>().SetBool(breakKey,false);
                        BlinkyAnime.GetComponent<Animator>().SetBool(breakKey,false);
                        if(Cutnum==2){
                            CoffeeBreakPin.GetComponent<Animator>().SetBool(breakKey,false);
                        }
                        allOff();
                        NowTime=0;
                        CutTime=0;
                        // -1 stops the phases, and endCoffeeBreak hands control back to
                        // PlayerScript.
                        OPnum=-1;
                        shown=false;
                        endCoffeeBreak();
                    }
                    break;
                case 200:
                    NowTime+=Time.deltaTime;
                    if(!shown){
                        // Phase 200 shows the logo and cText but not tapText, for the 1 s that
                        // init sets, then goes to phase 0.
                        LogoImage.enabled=true;
                        cText.SetActive(true);
                        shown=true;
                    }
                    if(NowTime>=CutTime){
                        NowTime=0;
                        OPnum=0;
                        Cutnum=0;
                        CutTime=5f;
                        shown=false;
                    }
                    break;
            }

            //タップでゲーム開始
            if(OPnum!=-1 && OPnum<100 && !openMenu && Input.GetMouseButtonUp(0)){
                // Setting -1 at once freezes the attract loop with its current elements showing
                // until startGame calls allOff one second later.
                OPnum=-1;
                tapText.GetComponent<Animator>().speed=5;
                aSource.clip = BGM[0];
                aSource.loop = false;
                aSource.Play();
                StartCoroutine (startGame());
            }

        //メニューを開いているとき（サイドバイサイド）
        }else if(openMenu && sidebyside && Input.touchCount>0){
            if(Input.GetTouch(0).phase==TouchPhase.Began){
                // firstPos is set only on Began, so it marks where the finger first came down.
                firstPos=Input.GetTouch(0).position.x;
            }

            switch(Input.GetTouch(0).phase){
                case TouchPhase.Began:
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    // holdTime adds up over Began, Moved and Stationary frames and is cleared on
                    // release.
                    holdTime += Time.deltaTime;
                    // pastPos is not updated while the finger is down, so tmpPos is the total
                    // displacement from the first tracked frame; a positive value means the finger
                    // moved left.
                    if(pastPos==0){
                        pastPos=Input.GetTouch(0).position.x;
                        menuArea=true;
                    }else{
                        float tmpPos = pastPos - Input.GetTouch(0).position.x;

                        // Displacements over 700 px and between 15 and 700 px map direction to
                        // opposite items. Dragging right 100 px gives tmpPos -100 and selects new
                        // game; dragging right 800 px gives -800 and selects continue. Any change
                        // clears menuArea so the touch cannot also count as a tap.
                        if(Mathf.Abs(tmpPos) > 700f){
                            if(tmpPos<0){
                                if(!MenuUpper){
                                    menuBlinky[0].enabled=true;
                                    menuBlinky[1].enabled=false;
                                    ContinueText.color=Color.yellow;
                                    NewGameText.color=Color.white;

                                    MenuUpper = true;
                                    menuArea=false;
                                }
                            }else{
                                if(MenuUpper){
                                    menuBlinky[0].enabled=false;
                                    menuBlinky[1].enabled=true;
                                    ContinueText.color=Color.white;
                                    NewGameText.color=Color.yellow;

                                    MenuUpper = false;
                                    menuArea=false;
                                }
                            }

                        }else if(tmpPos<-15f){
                            if(MenuUpper){
                                menuBlinky[0].enabled=false;
                                menuBlinky[1].enabled=true;
                                ContinueText.color=Color.white;
                                NewGameText.color=Color.yellow;

                                MenuUpper = false;
                                menuArea=false;
                            }
                        }else if(tmpPos>15f){
                            if(!MenuUpper){
                                menuBlinky[0].enabled=true;
                                menuBlinky[1].enabled=false;
                                ContinueText.color=Color.yellow;
                                NewGameText.color=Color.white;

                                MenuUpper = true;
                                menuArea=false;
                            }
                        }

                        // Once drift from firstPos exceeds 15 px, menuArea goes false and stays
                        // false for this touch, because this check runs only while it is true.
                        if(menuArea){
                            float tmpPos2 = firstPos - Input.GetTouch(0).position.x;
                            if(Mathf.Abs(tmpPos2) > 15f){
                                menuArea=false;
                            }else{
                                menuArea=true;
                            }
                        }

                    }

                    break;
                case TouchPhase.Ended:

                    // pastPos goes back to 0 so the next touch stores a new starting x.
                    pastPos=0;
                    bool bb=true;

                    // A release counts as a tap only if the touch lasted 1 s or less, stayed
                    // within the tap area and no choice was made before. For example, a 0.4 s
                    // touch that moves 10 px counts, and a 1.2 s hold does not.
                    if(holdTime <= 1f && menuArea && !centerButton){
                        centerButton=true;
                        if(MenuUpper){
                            Debug.Log("Upper Tapped");
                            // The chosen item turns red. bb stays true for continue and becomes
                            // false for new game.
                            ContinueText.color = Color.red;
                        }
                        else{
                            Debug.Log("Lower Tapped");
                            NewGameText.color = Color.red;
                            bb=false;
                        }

                        aSource.clip = BGM[0];
                        aSource.loop = false;
                        aSource.Play();
                        StartCoroutine (startGame2(bb));

                    }

                    // menuArea and holdTime reset on every release, tap or not.
                    menuArea=true;
                    holdTime=0;

                    break;
            }

        }

        //Androidのホームキーで終了
        if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Home)){
            // The Home key check runs every frame in every state, including while the menu is
            // open.
            Application.Quit();
            return;
        }

	}

    //-1----停止中
    //0-----ロゴ
    //1-----敵キャラ紹介・ドット・アニメ
    //2-----ハイスコア
    //100---IPLogoImage
    //101---PrironoLogoImage
    //110---コーヒーブレイク
    //200---3Dのとき
    public void init(){

        // The first play gets the logo intro (100); after a game, the short logo path (200).
        bool firstPlay = selectLenzScript.getFirstPlay();
        // Setting initFlag makes Update call init only once.
        initFlag=true;

        if(firstPlay){
            OPnum = 100;
        }else{
            // 200 shows its logo for 1 s; the first-play path keeps the 1 s that Start set for the
            // fade-in.
            CutTime = 1f;
            OPnum = 200;
        }

    }

    public void startCoffeeBreak(int ii){
        // The cutscene number is stored in Cutnum, which case 110 reads to choose clips, duration
        // and animator states. NowTime and shown are reset so the show block runs on the next
        // frame.
        Cutnum=ii;
        OPnum = 110;
        NowTime=0;
        shown=false;
    }

    void endCoffeeBreak(){

        allOff();
        tapText.SetActive(false);
        cText.SetActive(false);

        // Needs a GameObject named Player that carries PlayerScript, and it is looked up by name
        // on each call.
        GameObject.Find("Player").GetComponent<PlayerScript>().endCoffeeBreak();
    }

    IEnumerator startGame(){
        // The 1 s wait runs with tapText animating at speed 5 and BGM[0] playing before the screen
        // is cleared.
        yield return new WaitForSeconds(1f);
        allOff();
        tapText.SetActive(false);
        cText.SetActive(false);
        stageNum = GameObject.Find("Player").GetComponent<PlayerScript>().getHighStageNum();
        bool debugplay = GameObject.Find("Player").GetComponent<PlayerScript>().getDebugPlay();
        // The menu opens only when the highest stage is above 1 or debug play is set; otherwise
        // stage 1 starts at once.
        if(stageNum>1 || debugplay){
            sidebyside = GameObject.Find("Player").GetComponent<PlayerScript>().getSidebyside();
            ContinueText.text = "CONTINUE STAGE "+stageNum.ToString();
            menuImage.SetActive(true);
            // With buttons, neither item is highlighted until one is pressed. In side-by-side mode
            // Start's continue highlight stays, so swipes start from MenuUpper true.
            if(!sidebyside){
                menuBlinky[0].enabled=false;
                ContinueText.color=Color.white;
                for(int ii=0;ii<menuButton.Length;ii++){
                    menuButton[ii].SetActive(true);
                }
            }
            openMenu = true;
        }else{
            GameObject.Find("Player").GetComponent<PlayerScript>().initGame(1);
        }
    }

    /// <summary>
    /// Hides every intro and cutscene visual and resets Cutnum. tapText, cText, the menu, OPnum,
    /// NowTime, stepNum, rowNum and passNum are left for callers to set.
    /// </summary>
    void allOff(){

        IPLogoImage.enabled=false;
        PrironoLogoImage.enabled=false;

        LogoImage.enabled=false;
        CN.enabled=false;

        for(int ii=0;ii<MonsterImage.Length;ii++){
            MonsterImage[ii].enabled=false;
            MonsterCharaJ[ii].enabled=false;
            MonsterNameJ[ii].enabled=false;
            MonsterCharaE[ii].enabled=false;
            MonsterNameE[ii].enabled=false;
        }

        for(int ii=0;ii<Dot.Length;ii++){
            Dot[ii].enabled=false;
        }

        for(int ii=0;ii<DotText.Length;ii++){
            DotText[ii].enabled=false;
        }

        DotAnime.GetComponent<SpriteRenderer>().enabled=false;
        PMAnime.GetComponent<SpriteRenderer>().enabled=false;
        BlinkyAnime.GetComponent<SpriteRenderer>().enabled=false;
        PinkyAnime.GetComponent<SpriteRenderer>().enabled=false;
        InkyAnime.GetComponent<SpriteRenderer>().enabled=false;
        ClydeAnime.GetComponent<SpriteRenderer>().enabled=false;
        CoffeeBreakPin.GetComponent<SpriteRenderer>().enabled=false;

        for(int ii=0;ii<SCORETEXT.Length;ii++){
            SCORETEXT[ii].enabled=false;
            SCOREINDEX[ii].enabled=false;
        }

        Cutnum=0;

    }

    /// <summary>
    /// Button handler for the non-side-by-side menu: true means continue and false means new game.
    /// centerButton is never cleared, so only the first press or menu tap has any effect.
    /// </summary>
    public void pushmenubutton(bool bb){
        // In side-by-side mode the choice comes only from the touch branch in Update, so button
        // presses are ignored.
        if(sidebyside)return;

        if(centerButton)return;
        centerButton=true;

        // The pressed item is highlighted at once so it shows during the 1 s delay.
        if(!bb){
            menuBlinky[0].enabled=false;
            menuBlinky[1].enabled=true;
            ContinueText.color=Color.white;
            NewGameText.color=Color.yellow;
        }else{
            menuBlinky[0].enabled=true;
            menuBlinky[1].enabled=false;
            ContinueText.color=Color.yellow;
            NewGameText.color=Color.white;
        }

        aSource.clip = BGM[0];
        aSource.loop = false;
        aSource.Play();
        StartCoroutine (startGame2(bb));
    }

    IEnumerator startGame2(bool bb){
        // After the 1 s wait, the menu is hidden and openMenu cleared before initGame, so the
        // touch branch and tap check stop acting on the title screen.
        yield return new WaitForSeconds(1f);

        for(int ii=0;ii<menuButton.Length;ii++){
            menuButton[ii].SetActive(false);
        }

        menuImage.SetActive(false);
        openMenu = false;
        // Continue starts at stageNum from startGame; new game always starts at stage 1.
        if(bb)GameObject.Find("Player").GetComponent<PlayerScript>().initGame(stageNum);
        else GameObject.Find("Player").GetComponent<PlayerScript>().initGame(1);
    }
}
