/*
 * Moves the object's local x through the PosX values every 0.06 seconds while it is enabled,
 * wrapping back to the first value. cur is kept across disable, so a re-enabled animation resumes
 * where it stopped.
 */
using UnityEngine;
using System.Collections;

public class OVVoiceAnim : MonoBehaviour {
    public int[] PosX;
    private bool mRuning;
    private int cur;

	void OnEnable()
	{
		mRuning = true;
		StartCoroutine(StartAnim());
	}

    void OnDisable()
    {
		// The loop checks this flag, so the coroutine stops at its next step.
		mRuning = false;
    }

	
    IEnumerator StartAnim()
    {
		Vector3 curPos = this.transform.localPosition;
        if (PosX == null || PosX.Length == 0)
        {
            mRuning = false;
        }
        while (mRuning)
        {
			curPos.x = PosX[cur];
			this.transform.localPosition = curPos;
			cur++;
			// Wraps after the last index.
			if (cur >= PosX.Length) 
			{
				cur = 0;
			}
			yield return new WaitForSeconds (0.06f);
        }
    }
}
