// Stand-in for NGUI's tweens (a stand-in, not NGUI's code): UITweener runs a factor from 0 to 1 (or back)
// over `duration` seconds of the simulated clock, after `delay`, in the style Once, Loop or PingPong; a Once
// tween that ends disables itself and runs onFinished. TweenAlpha, TweenScale, TweenPosition and
// TweenRotation apply the factor to a widget's or panel's alpha, localScale, localPosition and localRotation.
// Like NGUI's default (ignoreTimeScale), the clock is the unscaled one.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;
    bool mStarted;
    float mStartTime;
    bool mPlayed;

    // A tween that code never started (a blank one on a placeholder) stays still: in a scene, a tween that
    // code plays is saved disabled. Begin and Play mark the tween as started, also on an inactive object
    // whose Awake comes later.
    protected virtual void Awake()
    {
        if (!mPlayed) enabled = false;
    }

    void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.unscaledTime + delay;
        }
        if (Time.unscaledTime < mStartTime) return;

        mFactor += mDirection * (duration > 0f ? Time.unscaledDeltaTime / duration : 1f);
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -1;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = 1;
            }
        }
        else if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        OnUpdate(mFactor);
    }

    protected abstract void OnUpdate(float factor);

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        EventDelegate.Add(onFinished, callback);
    }

    public void Play(bool forward)
    {
        mPlayed = true;
        mDirection = forward ? 1 : -1;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
    }

    public void PlayForward() { Play(true); }

    // Back to the start of the current direction: factor 0 going forward, 1 going back; the delay
    // counts again.
    public void ResetToBeginning()
    {
        mPlayed = true;
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        OnUpdate(mFactor);
    }

    // Adds the tween to the object or reuses the one there, and starts it forward from the beginning
    // as a Once tween; the caller sets from and to.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.mPlayed = true;
        tween.mStarted = false;
        tween.mFactor = 0f;
        tween.mDirection = 1;
        tween.duration = duration;
        tween.style = Style.Once;
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;
    float mAlpha = 1f;

    // The object's widget or panel, else the first one below it.
    UIRect rect
    {
        get
        {
            if (mRect == null) mRect = GetComponent<UIRect>();
            if (mRect == null) mRect = GetComponentInChildren<UIRect>();
            return mRect;
        }
    }

    public float value
    {
        get { return rect != null ? rect.alpha : mAlpha; }
        set { if (rect != null) rect.alpha = value; else mAlpha = value; }
    }

    protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}

// As in NGUI, from and to are Euler angles and each angle is interpolated on its own.
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tween = Begin<TweenRotation>(go, duration);
        tween.from = go.transform.localRotation.eulerAngles;
        tween.to = rot.eulerAngles;
        return tween;
    }
}
