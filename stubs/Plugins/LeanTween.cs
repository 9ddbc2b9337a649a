// Stand-in for the LeanTween plug-in: move and scale tweens with an ease, run frame by frame by the
// engine stand-in; each ends exactly on its target.
using System;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack, easeInOutBack }

public class LTDescr
{
    internal LeanTweenType ease = LeanTweenType.linear;
    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }

    internal float Eased(float t)
    {
        const float c1 = 1.70158f, c2 = c1 * 1.525f;
        switch (ease)
        {
            case LeanTweenType.easeOutBack:
                return 1 + (c1 + 1) * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
            case LeanTweenType.easeInOutBack:
                return t < 0.5f
                    ? (float)(Math.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2)) / 2
                    : (float)(Math.Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
            default:
                return t;
        }
    }
}

public static class LeanTween
{
    /// <summary>
    /// Tweens localPosition, whereas LeanTween's RectTransform move tweens anchoredPosition.
    /// </summary>
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        Vector3 from = rectTransform.localPosition;
        return Run(rectTransform, time, k => rectTransform.localPosition = Vector3.Lerp(from, to, k));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localScale;
        return Run(gameObject, time, k => gameObject.transform.localScale = Vector3.Lerp(from, to, k));
    }

    static LTDescr Run(UnityEngine.Object target, float time, Action<float> apply)
    {
        var descr = new LTDescr();
        float elapsed = 0;
        Engine.tweens.Add(dt =>
        {
            if (!target) return true;
            elapsed += dt;
            bool done = elapsed >= time;
            apply(done ? 1 : descr.Eased(elapsed / time));
            return done;
        });
        return descr;
    }
}
