// Stand-in for the LeanTween tweening library, with only the members the game calls. There is no
// engine loop here, so every tween ends at once: the end value is applied when the tween is made,
// an OnComplete runs when it is set, and a delayed call runs straight away.
using System;
using UnityEngine;

public static class LeanTween
{
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        gameObject.transform.position = to;
        return new LTDescr();
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        gameObject.transform.localScale = to;
        return new LTDescr();
    }

    public static void delayedCall(float delayTime, Action callback)
    {
        callback();
    }

    // Tweens have ended by the time this can be called, so there is nothing left to cancel.
    public static void cancel(GameObject gameObject)
    {
    }
}

public class LTDescr
{
    public LTDescr setOnComplete(Action onComplete)
    {
        onComplete();
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }
}

public enum LeanTweenType
{
    easeInCubic,
    easeOutCubic
}
