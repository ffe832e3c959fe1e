/*
 * Animates a UI Image's fillAmount from one value to another through BaseModifier, writing each
 * eased value straight to the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFillModifier : BaseModifier
{
    private SpriteRenderer spriteRenderer;

    private Image image;

    public ImageFillModifier(Image image, float duration, float fromValue, float toValue)
        : this(image, duration, fromValue, toValue, EaseLinear.getInstance)
    {
    }

    public ImageFillModifier(Image image, float duration, float fromValue, float toValue, IEaseFunction easeFunction)
        : base(duration, fromValue, toValue, easeFunction)
    {
        this.image = image;
    }


    protected override void onSetInitialValue(float value)
    {
        this.setFill(value);
    }

    protected override void onSetValue(float percentageDone, float value)
    {
        this.setFill(value);
    }

    private void setFill(float value)
    {
        // Image clamps fillAmount to 0..1, so elastic overshoot past either end is flattened.
        this.image.fillAmount = value;
    }
}
