/*
 * Moves a point between two positions along one of four easing curves: EaseByType scales the
 * straight offset by Curve's value, which is 0 at t = 0 and 1 at t = 1.
 */
using UnityEngine;

public class Ease
{
    public enum Easing
    {
        OutQuad,
        InCirc,
        OutCirc,
        OutBack
    }

    // From 'from' at t = 0 to 'to' at t = 1 along the curve
    public static Vector3 EaseByType(Easing easing, Vector3 from, Vector3 to, float t)
    {
        return from + (to - from) * Curve(easing, t);
    }

    private static float Curve(Easing easing, float t)
    {
        switch (easing)
        {
            case Easing.OutQuad:
                return t * (2.0f - t);
            case Easing.InCirc:
                return 1.0f - Mathf.Sqrt(1.0f - t * t);
            case Easing.OutCirc:
                return Mathf.Sqrt((2.0f - t) * t);
            default: // OutBack
                const float s = 1.70158f;
                t -= 1.0f;
                // OutBack passes the target: at t = 0.5 it gives about 1.088, an overshoot of
                // 8.8%.
                return t * t * ((s + 1.0f) * t + s) + 1.0f;
        }
    }
}
