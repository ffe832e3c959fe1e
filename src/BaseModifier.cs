/// <summary>
/// Runs a single float from a start value to an end value over a duration, in steps fed to onUpdate
/// with the time since the last call. Elapsed time is summed and capped at the duration, and an
/// ease function turns it into a fraction. Subclasses receive fromValue plus that fraction of the
/// span through onSetInitialValue and onSetValue. One optional listener hears when the run starts
/// and when it finishes. reset rearms the run with new numbers and keeps the ease and the listener.
/// </summary>
public abstract class BaseModifier
{
    private bool finished;
    private bool started;
    private float secondsElapsed;
    
    private float valueSpan;

    private float duration;
    private float fromValue;
    
    private IModifierListener modifierListener;
    private IEaseFunction easeFunction;
    
    protected abstract void onSetInitialValue(float value);
    protected abstract void onSetValue(float percentageDone, float value);
    
    public BaseModifier(float duration, float fromValue, float toValue)
        : this(duration, fromValue, toValue, EaseLinear.getInstance)
    {
    }

    public BaseModifier(float duration, float fromValue, float toValue, IEaseFunction easeFunction)
    {
        this.duration = duration;
        this.fromValue = fromValue;
        this.valueSpan = toValue - fromValue;
        this.easeFunction = easeFunction;
    }

    public void onUpdate(float secondsElapsed)
    {
        if (!this.finished)
        {
            // On the first update after construction or reset, the initial value is applied and the
            // listener is told before the first step.
            if (!this.started)
            {
                this.started = true;
                this.onManagedInitialize();
                this.onModifierStarted();
            }

            float secondsElapsedUsed;

            // The last step is cut to what remains. With duration 1, 0.9 already elapsed and a
            // step of 0.2, only 0.1 is used, so the total lands on the duration rather than past
            // it.
            if (this.secondsElapsed + secondsElapsed < duration)
            {
                secondsElapsedUsed = secondsElapsed;
            }
            else
            {
                secondsElapsedUsed = duration - this.secondsElapsed;
            }
            this.secondsElapsed += secondsElapsedUsed;

            this.onManagedUpdate(secondsElapsedUsed);

            // Once finished, later onUpdate calls do nothing until reset.
            if (duration != -1 && this.secondsElapsed >= duration)
            {
                this.finished = true;
                this.onModifierFinished();
            }
        }
    }
    
    protected void onManagedInitialize()
    {
        this.onSetInitialValue(this.fromValue);
    }

    protected void onManagedUpdate(float secondsElapsed)
    {
        float percentageDone = this.easeFunction.getPercentage(this.secondsElapsed, duration);
        // With from 2 and to 6 the span is 4, so a linear ease at 0.25 of the duration yields 2 +
        // 0.25 * 4 = 3.
        this.onSetValue(percentageDone, this.fromValue + (percentageDone * this.valueSpan));
    }

    public void addModifierListener(IModifierListener modifierListener)
    {
        // Only one listener is held, so adding another replaces it.
        this.modifierListener = modifierListener;
    }

    public void removeModifierListener()
    {
        this.modifierListener = null;
    }

    public void onModifierStarted()
    {
        if (this.modifierListener != null)
        {
            this.modifierListener.onModifierStarted(this);
        }
    }

    public void onModifierFinished()
    {
        if (this.modifierListener != null)
        {
            this.modifierListener.onModifierFinished(this);
        }
    }
    
    public void reset(float duration, float fromValue, float toValue)
    {
        this.finished = false;
        this.started = false;
        this.secondsElapsed = 0;

        this.duration = duration;
        this.fromValue = fromValue;
        this.valueSpan = toValue - fromValue;
    }

    public bool isFinished()
    {
        return this.finished;
    }
}
