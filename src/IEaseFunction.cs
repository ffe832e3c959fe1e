/// <summary>
/// Maps the time elapsed of a tween to the fraction of its value span that is done.
/// </summary>
public interface IEaseFunction
{
    float getPercentage(float pSecondsElapsed, float pDuration);
}
