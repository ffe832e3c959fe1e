/*
 * Moves a Transform along world X with values from BaseModifier. Each step writes a stored
 * position whose Y and Z were read once in the constructor.
 */
using UnityEngine;

public class MoveXModifier : BaseModifier
{
    private Transform transform;

    private Vector3 tempPos;

    public MoveXModifier(Transform transform, float duration, float fromValue, float toValue)
        : this(transform, duration, fromValue, toValue, EaseLinear.getInstance)
    {
    }

    public MoveXModifier(Transform transform, float duration, float fromValue, float toValue, IEaseFunction easeFunction)
        : base(duration, fromValue, toValue, easeFunction)
    {
        this.transform = transform;
        this.tempPos = transform.position;
    }


    protected override void onSetInitialValue(float value)
    {
        this.setPosition(value);
    }

    protected override void onSetValue(float percentageDone, float value)
    {
        this.setPosition(value);
    }

    private void setPosition(float posX)
    {
        this.tempPos.x = posX;
        // Y or Z changes made by other code after construction are overwritten by this write on
        // every step.
        transform.position = this.tempPos;
    }
}
