/// <summary>
/// Linear ease, shared through one lazily created instance; the fraction equals elapsed time over
/// duration.
/// </summary>
public class EaseLinear : IEaseFunction
{
    private EaseLinear() { }

    #region Singleton

    private static EaseLinear instance = null;

    private static readonly object padlock = new object();

    public static EaseLinear getInstance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new EaseLinear();
                }
                return instance;
            }
        }
    }

    #endregion

    public float getPercentage(float pSecondsElapsed, float pDuration)
    {
        // For 0.5 seconds of 2 this returns 0.25, and no clamping is applied.
        return pSecondsElapsed / pDuration;
    }
}
