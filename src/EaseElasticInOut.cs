/// <summary>
/// Splits the duration in half. The first half runs elastic-in on doubled time, scaled to 0..0.5.
/// The second half runs elastic-out on time shifted back by the duration, scaled to 0.5..1.
/// </summary>
public class EaseElasticInOut : IEaseFunction
{
    private EaseElasticInOut() { }

    #region Singleton

    private static EaseElasticInOut instance = null;

    private static readonly object padlock = new object();

    public static EaseElasticInOut getInstance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new EaseElasticInOut();
                }
                return instance;
            }
        }
    }

    #endregion
    
    public float getPercentage(float pSecondsElapsed, float pDuration)
    {
        float pPercentage = pSecondsElapsed / pDuration;
        if (pPercentage < 0.5f)
        {
            return 0.5f * EaseElasticIn.getValue(2 * pSecondsElapsed, pDuration, 2 * pPercentage);
        }
        else
        {
            // At exactly half the duration the shifted time is 0, giving 0.5. At the full duration
            // the shifted time equals the duration, giving 1.
            return 0.5f + (0.5f * EaseElasticOut.getValue(pSecondsElapsed * 2 - pDuration, pDuration, pPercentage * 2 - 1));
        }
    }
}
