// Tweens of the NGUI stand-in: UITweener and the tween types the game's scripts start.

using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mDelayLeft = 0f;
    float mFactor = 0f;
    bool mForward = true;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    float amountPerDelta
    {
        get
        {
            float amount = duration > 0f ? 1f / duration : 1000f;
            return mForward ? amount : -amount;
        }
    }

    protected void Update()
    {
        // Scaled Time.deltaTime is used, so a Time.timeScale of zero stops every tween in this
        // stub; NGUI's tweens by default ignore the time scale.
        float delta = Time.deltaTime;

        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
            delta = 0f;
        }

        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += duration > 0f ? amountPerDelta * delta : (mForward ? 1f : -1f);

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor = Mathf.Repeat(mFactor, 1f);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - Mathf.Repeat(mFactor, 1f);
                mForward = false;
            }
            else if (mFactor < 0f)
            {
                mFactor = Mathf.Repeat(-mFactor, 1f);
                mForward = true;
            }
        }

        if (style == Style.Once && (duration <= 0f || mFactor > 1f || mFactor < 0f))
        {
            Finish();
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    // Applies the final value, disables the tween, then runs the onFinished delegates.
    protected void Finish()
    {
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, true);
        enabled = false;

        // A delegate may change the list or start the tween again, so run a copy.
        EventDelegate.Execute(new List<EventDelegate>(onFinished));
    }

    protected void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);

        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            float pi2 = Mathf.PI * 2f;
            val = val - Mathf.Sin(val * pi2) / pi2;
        }
        else if (method == Method.BounceIn)
        {
            val = BounceLogic(val);
        }
        else if (method == Method.BounceOut)
        {
            val = 1f - BounceLogic(1f - val);
        }

        OnUpdate(val, isFinished);
    }

    static float BounceLogic(float val)
    {
        if (val < 0.363636f)
        {
            val = 7.5685f * val * val;
        }
        else if (val < 0.727272f)
        {
            val -= 0.545454f;
            val = 7.5625f * val * val + 0.75f;
        }
        else if (val < 0.90909f)
        {
            val -= 0.818181f;
            val = 7.5625f * val * val + 0.9375f;
        }
        else
        {
            val -= 0.9545454f;
            val = 7.5625f * val * val + 0.984375f;
        }
        return val;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    void Play(bool forward)
    {
        mForward = forward;

        if (!enabled)
        {
            mStarted = false;
            enabled = true;
        }
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();

        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mForward = true;
        comp.duration = duration;
        comp.enabled = true;
        return comp;
    }

    // Used by the Begin helpers: a tween without duration ends at once.
    protected void FinishIfInstant()
    {
        // A zero or negative duration ends the tween here at once and also runs its onFinished
        // delegates; NGUI's Begin helpers in that case only apply the end value and disable the
        // tween, without running them.
        if (duration > 0f) return;
        mFactor = 1f;
        Finish();
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = comp.transform.localPosition;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Quaternion from = Quaternion.identity;
    public Quaternion to = Quaternion.identity;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Slerp(from, to, factor);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
        comp.from = comp.transform.localRotation;
        comp.to = rot;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
        comp.from = comp.transform.localScale;
        comp.to = scale;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    UIWidget widget
    {
        get
        {
            if (mWidget == null) mWidget = GetComponent<UIWidget>();
            return mWidget;
        }
    }

    Renderer mRenderer;

    Renderer ren
    {
        get
        {
            if (mRenderer == null) mRenderer = GetComponent<Renderer>();
            return mRenderer;
        }
    }

    // a widget's colour, else a renderer's material colour
    Color value
    {
        get { return widget != null ? widget.color : ren != null ? ren.material.color : Color.white; }
        set
        {
            if (widget != null) widget.color = value;
            else if (ren != null) ren.material.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;

    UIWidget widget
    {
        get
        {
            if (mWidget == null) mWidget = GetComponent<UIWidget>();
            return mWidget;
        }
    }

    float value
    {
        get { return widget != null ? widget.alpha : 1f; }
        set { if (widget != null) widget.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    // The object's own values, used as the start when 'from' is null.
    bool mCaptured = false;
    Vector3 mPos;
    Quaternion mRot;
    Vector3 mScale;

    void Capture()
    {
        mPos = transform.position;
        mRot = transform.rotation;
        mScale = transform.localScale;
        mCaptured = true;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;

        if (from != null)
        {
            transform.position = from.position * (1f - factor) + to.position * factor;
            transform.localScale = from.localScale * (1f - factor) + to.localScale * factor;
            transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
        }
        else
        {
            if (!mCaptured) Capture();
            transform.position = mPos * (1f - factor) + to.position * factor;
            transform.localScale = mScale * (1f - factor) + to.localScale * factor;
            transform.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
        }
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform to)
    {
        return Begin(go, duration, null, to);
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = UITweener.Begin<TweenTransform>(go, duration);
        comp.Capture();
        comp.from = from;
        comp.to = to;
        comp.FinishIfInstant();
        return comp;
    }
}
