// Stand-in for NGUI's UIPlayTween (a stand-in, not NGUI's code): Play(forward) plays every UITweener on the
// tween target (its own object when none is set), from the beginning when resetOnPlay, and runs onFinished
// once all of them have ended. With no tween to play, it has finished at once.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mPlaying;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        mPlaying = 0;
        foreach (UITweener tween in go.GetComponents<UITweener>())
        {
            tween.Play(forward);
            if (resetOnPlay) tween.ResetToBeginning();
            EventDelegate.Add(tween.onFinished, OnTweenFinished);
            ++mPlaying;
        }
        if (mPlaying == 0) EventDelegate.Execute(onFinished);
    }

    void OnTweenFinished()
    {
        if (mPlaying > 0 && --mPlaying == 0) EventDelegate.Execute(onFinished);
    }
}
