/*
 * Elastic ease-out rises from 0 toward 1 and oscillates around it with shrinking amplitude,
 * settling at 1. The in-out ease also calls getValue, with its own time and fraction.
 */
using UnityEngine;

public class EaseElasticOut : IEaseFunction
{
    private EaseElasticOut() { }

    private static float PI_TWICE = Mathf.PI + Mathf.PI;

    #region Singleton

    private static EaseElasticOut instance = null;

    private static readonly object padlock = new object();

    public static EaseElasticOut getInstance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new EaseElasticOut();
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

	public static float getValue(float pSecondsElapsed, float pDuration, float pPercentageDone)
    {
        if (pSecondsElapsed == 0)
        {
            return 0;
        }
        else if (pSecondsElapsed == pDuration)
        {
            return 1;
        }

        float p = pDuration * .3f;
        float s = p / 4;

        // The period is 0.3 of the duration, so duration cancels inside the sine. At half the
        // duration the result is 1 + 2^-5 * sin(5π/6) = 1.015625, which overshoots the end value.
        return 1 + Mathf.Pow(2, -10 * pPercentageDone) * Mathf.Sin((pPercentageDone * pDuration - s) * PI_TWICE / p);
    }
}
