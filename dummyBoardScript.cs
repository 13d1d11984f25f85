/*
 * Cycles a UI image through DummySprite in order, wrapping back to the start, with a fresh random
 * 0.5 to 2 s wait between changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class dummyBoardScript : MonoBehaviour {

    private float nowTime;
    private float cutTime;
    public Image IMG;
    public Sprite[] DummySprite;
    private int spriteNum;

	void Start () {
        cutTime = Random.Range(0.5f, 2f);
	}
	void Update () {
        nowTime += Time.deltaTime;
        if(nowTime >= cutTime){
            changeBoard();
        }
	}

    private void changeBoard(){
        // spriteNum starts at 0, so the first change shows DummySprite[1].
        spriteNum++;
        if(spriteNum == DummySprite.Length){
            spriteNum = 0;
        }
        IMG.sprite = DummySprite[spriteNum];
        nowTime = 0;
        cutTime = Random.Range(0.5f, 2f);
    }
}
