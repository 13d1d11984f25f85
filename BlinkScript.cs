/*
 * Hides the renderer at start with a one-in-two chance. After that it flips visibility each time a
 * random wait of 1 to 20 seconds runs out, then draws a new wait.
 */
using UnityEngine;

public class BlinkScript : MonoBehaviour {
  float nowTime;
  float cutTime;
  // Use this for initialization
  void Start () {
    int ish = Random.Range(0, 2);
    if (ish == 0)
    {
      GetComponent<Renderer>().enabled = false;
    }
    cutTime = Random.Range(1f, 20f);
  }
  
  // Update is called once per frame
  void Update () {
    nowTime += Time.deltaTime;
    if (nowTime >= cutTime)
    {
      changeRenderer();
    }
  }
  void changeRenderer()
  {
    bool isEn = GetComponent<Renderer>().enabled;
    GetComponent<Renderer>().enabled = !isEn;
    nowTime = 0;
    cutTime = Random.Range(1f, 20f);
  }
}
