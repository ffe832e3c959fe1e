/*
 * Scales a Transform uniformly in X and Y with values from BaseModifier, while Z keeps the local
 * scale read in the constructor.
 */
using UnityEngine;

public class ScaleModifier : BaseModifier
{
    private Transform spriteTransform;

    private Vector3 tempScale;

    public ScaleModifier(Transform spriteTransform, float duration, float fromValue, float toValue)
        : this(spriteTransform, duration, fromValue, toValue, EaseLinear.getInstance)
    {
    }

    public ScaleModifier(Transform spriteTransform, float duration, float fromValue, float toValue, IEaseFunction easeFunction)
        : base(duration, fromValue, toValue, easeFunction)
    {
        this.spriteTransform = spriteTransform;
        this.tempScale = spriteTransform.localScale;
    }


    protected override void onSetInitialValue(float value)
    {
        this.setScale(value);
    }

    protected override void onSetValue(float percentageDone, float value)
    {
        this.setScale(value);
    }

    private void setScale(float scale)
    {
        this.tempScale.x = scale;
        this.tempScale.y = scale;
        // A value of 1.5 with a stored Z of 1 sets the local scale to (1.5, 1.5, 1). X and Y set
        // elsewhere are replaced on each step.
        spriteTransform.localScale = this.tempScale;
    }
}
