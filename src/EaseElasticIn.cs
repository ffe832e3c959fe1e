/*
 * Elastic ease-in oscillates around zero with growing amplitude and reaches 1 at the end. The
 * in-out ease also uses the static getValue.
 */
using UnityEngine;

public class EaseElasticIn : IEaseFunction
{
    private EaseElasticIn() { }

    private static float PI_TWICE = Mathf.PI + Mathf.PI;

    #region Singleton

    private static EaseElasticIn instance = null;

    private static readonly object padlock = new object();

    public static EaseElasticIn getInstance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new EaseElasticIn();
                }
                return instance;
            }
        }
    }

    #endregion

    public float getPercentage(float pSecondsElapsed, float pDuration)
    {
        return getValue(pSecondsElapsed, pDuration, pSecondsElapsed / pDuration);
    }

    public static float getValue(float pSecondsElapsed, float pDuration, float pPercentage)
    {
        // The endpoints return exactly 0 and 1 when the elapsed time compares equal to them.
        if (pSecondsElapsed == 0)
        {
            return 0;
        }
        else if (pSecondsElapsed == pDuration)
        {
            return 1;
        }

        // The period is 0.3 of the duration, so duration cancels inside the sine. At half the
        // duration the result is -(2^-5) * sin(π/6) = -0.015625, briefly below zero.
        float p = pDuration * .3f;
        float s = p / 4;

        float postFix = pPercentage - 1;
        return -Mathf.Pow(2, 10 * postFix) * Mathf.Sin((postFix * pDuration - s) * PI_TWICE / p);
    }
}
