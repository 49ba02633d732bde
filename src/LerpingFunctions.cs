/*
 * Easing curves that map progress t, meant to be in 0 to 1, to an eased value. At t=0.5, EaseIn
 * gives 0.25 and EaseOut gives 0.75.
 */
using UnityEngine;

public class LerpingFunctions
{
    public static float EaseIn(float t)
    {
        return t * t;
    }

    public static float EaseOut(float t)
    {
        return Flip(Flip(t) * Flip(t));
    }

    public static float EaseInOut(float t)
    {
        return Mathf.Lerp(EaseIn(t), EaseOut(t), t);
    }

    public static float SmoothStep(float t)
    {
        return t * t * (3.0f - 2.0f * t);
    }

    private static float Flip(float t)
    {
        return 1 - t;
    }
}
