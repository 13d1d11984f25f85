/*
 * Starts loading scene index 1 in the background when this object starts, from a coroutine that
 * then yields one frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LCVRKit;
using LCVRKitEx;

/// <summary>
/// ロード画面の処理
/// </summary>
public class loadScript : MonoBehaviour {

    void Start () {
        StartCoroutine(playGame());
	}
	void Update () {
    }

    //次のシーンを非同期でロードして表示する
    IEnumerator playGame(){
        Application.LoadLevelAsync(1);
        yield return null;
    }
}
