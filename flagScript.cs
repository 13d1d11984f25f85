/*
 * Loops an object through three phases. It spins 3 degrees per frame until one full turn, then
 * rises from y0 to y1 over half a second, then falls back over half a second. Objects with isSmall
 * false bob lower and over a shorter span.
 */
using UnityEngine;

public class flagScript : MonoBehaviour {
  float nowTime;
  int cutNum;
  float cutTime=2;
  float y0 = 15;//15
  float y1 = 20;//20
  float rot;
  //depend on the object palce
  public bool isSmall = true;
  // Use this for initialization
  void Start () {
	  if(!isSmall)
    {
      y0 = 5;
      y1 = 8;
    }
	}
	
	// Update is called once per frame
	void Update () {
    nowTime += Time.deltaTime;
    float timeRate = nowTime / cutTime;
    if (cutNum == 0)
    {
      // The step is per frame, not per second, so a full turn takes 120 frames whatever the frame
      // rate.
      float rotStep = 3;
      rot += rotStep;
      transform.Rotate(new Vector3(0, rotStep, 0));
      if (rot >= 360)
      {
        nowTime = 0;
        cutNum = 1;
        cutTime = 0.5f;
        rot = 0;
      }
    }
    else if (cutNum == 1)
    {
      // Lerp clamps timeRate at 1, so a frame that overshoots cutTime lands exactly on y1.
      transform.localPosition = new Vector3(0, Mathf.Lerp(y0, y1, timeRate), 0);

      if (nowTime >= cutTime)
      {
        nowTime = 0;
        cutNum = 2;
        cutTime = 0.5f;
      }
    }
    else if (cutNum == 2)
    {
      transform.localPosition = new Vector3(0, Mathf.Lerp(y1, y0, timeRate), 0);

      if (nowTime >= cutTime)
      {
        nowTime = 0;
        cutNum = 0;
        cutTime = 2;
      }
    }
  }
}
