/*
 * Scales a Transform uniformly on all three axes with values from BaseModifier, so the scale read
 * in the constructor is fully replaced from the first step.
 */
using UnityEngine;

public class ScaleModifier3D : BaseModifier
{
    private Transform spriteTransform;

    private Vector3 tempScale;

    public ScaleModifier3D(Transform spriteTransform, float duration, float fromValue, float toValue)
        : this(spriteTransform, duration, fromValue, toValue, EaseLinear.getInstance)
    {
    }

    public ScaleModifier3D(Transform spriteTransform, float duration, float fromValue, float toValue, IEaseFunction easeFunction)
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
        this.tempScale.z = scale;
        // A value of 0.5 gives a local scale of (0.5, 0.5, 0.5), and elastic eases can push it
        // briefly past the end values.
        spriteTransform.localScale = this.tempScale;
    }
}
