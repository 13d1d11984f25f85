/*
 * Controls one enemy's look in the cutscene. While isNormal is true, the two enemyBody renderers
 * take turns every whole second. enemyBodyChange stops this and shows the alphabet body instead.
 * eyeup, enemyBodyChange and EyeNormal set the eye material's texture and offset, and
 * OnApplicationQuit restores the normal texture and offset.
 */
using UnityEngine;

/// <summary>
/// 256の特殊回の回想シーンの処理
/// </summary>
public class enemy256Script : MonoBehaviour {

    public GameObject[] enemyBody;
    public GameObject enemyBodyAlphabet;
    public Material enemyEyeMaterial;
    public Texture2D eyeTexture;
    public Texture2D eyeNormal;
    private float nowTime;
    private bool isNormal = true;

	void Start () {
        enemyBody[0].GetComponent<Renderer>().enabled = true;
        enemyBody[1].GetComponent<Renderer>().enabled = false;
        enemyBodyAlphabet.GetComponent<Renderer>().enabled = false;
	}
	
	void Update () {
        if(isNormal){
            nowTime += Time.deltaTime;
            // Truncating gives 0 from 0 to 0.99 s and 1 from 1 to 1.99 s, so body 0 shows in even
            // seconds and body 1 in odd ones.
            int rem = (int)nowTime % 2;
            if(rem == 0){
                enemyBody[0].GetComponent<Renderer>().enabled = true;
                enemyBody[1].GetComponent<Renderer>().enabled = false;
            }
            else{
                enemyBody[1].GetComponent<Renderer>().enabled = true;
                enemyBody[0].GetComponent<Renderer>().enabled = false;
            }
        }
	}

    public void eyeup(){
        // Changes only the offset. The texture stays whatever was last assigned.
        enemyEyeMaterial.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
    }
    public void EyeNormal(){
        enemyEyeMaterial.mainTexture = eyeNormal;
        enemyEyeMaterial.SetTextureOffset("_MainTex", new Vector2(0.25f, 0.25f)); 
    }

    public void enemyBodyChange(){
        // Clearing isNormal stops Update from switching the two bodies back on.
        isNormal = false;
        enemyBody[0].GetComponent<Renderer>().enabled = false;
        enemyBody[1].GetComponent<Renderer>().enabled = false;
        enemyBodyAlphabet.GetComponent<Renderer>().enabled = true;
        enemyEyeMaterial.mainTexture = eyeTexture;
        enemyEyeMaterial.SetTextureOffset("_MainTex", new Vector2(0f, 0.125f)); 
    }

    void OnApplicationQuit(){
        enemyEyeMaterial.mainTexture = eyeNormal;
        enemyEyeMaterial.SetTextureOffset("_MainTex", new Vector2(0.25f, 0.25f));        
    }

}
