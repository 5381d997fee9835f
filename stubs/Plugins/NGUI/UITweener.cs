// Stands in for NGUI's UITweener: the base of the tweens. Once enabled, it advances a factor from 0 to 1 over duration
// seconds (after delay) on each frame's Update, eases it by method, hands it to OnUpdate, and at the end of a Once
// tween disables itself and runs onFinished (and callWhenFinished on eventReceiver).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    /// <summary>The tween whose onFinished is running.</summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    float mDirection = 1f;

    /// <summary>How far the tween has gone, 0 to 1 (before easing).</summary>
    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -1f; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = 1f; }
        }

        if (style == Style.Once && (duration == 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else Sample(mFactor, false);
    }

    void Finish()
    {
        UITweener before = current;
        current = this;
        EventDelegate.Execute(onFinished);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        current = before;
    }

    /// <summary>Applies the tween at factor (0 start, 1 end), eased by method.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: val = 1f - Mathf.Cos(val * Mathf.PI * 0.5f); break;
            case Method.EaseOut: val = Mathf.Sin(val * Mathf.PI * 0.5f); break;
            case Method.EaseInOut: val = 0.5f - 0.5f * Mathf.Cos(val * Mathf.PI); break;
            case Method.BounceIn: val = Bounce(val); break;
            case Method.BounceOut: val = 1f - Bounce(1f - val); break;
        }
        OnUpdate(val, isFinished);
    }

    // A ball dropped from 1: three shrinking bounces ending at 1 (values above 1 never occur).
    static float Bounce(float x)
    {
        if (x < 0.3636f) return 7.5625f * x * x;
        if (x < 0.7273f) { x -= 0.5454f; return 7.5625f * x * x + 0.75f; }
        if (x < 0.9091f) { x -= 0.8182f; return 7.5625f * x * x + 0.9375f; }
        x -= 0.9545f;
        return 7.5625f * x * x + 0.984375f;
    }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Runs the tween towards its end (forward) or its start.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Turns the tween around from where it stands.</summary>
    public void Toggle()
    {
        if (mFactor > 0f) mDirection = -mDirection;
        else mDirection = 1f;
        enabled = true;
    }

    /// <summary>Goes back to the start of the current direction; the next update starts over (delay included).</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Adds (or reuses) a T on the object and starts it forward from 0 over duration seconds.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }
}
