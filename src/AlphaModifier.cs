/*
 * Fades a SpriteRenderer by driving only the alpha of its color through the shared modifier
 * timeline; BaseModifier supplies each eased value, and both callbacks here write it as alpha.
 */
using UnityEngine;

public class AlphaModifier : BaseModifier
{
    private SpriteRenderer spriteRenderer;
    
    private Color tempColor;
    
    public AlphaModifier(SpriteRenderer spriteRenderer, float duration, float fromValue, float toValue)
        : this(spriteRenderer, duration, fromValue, toValue, EaseLinear.getInstance)
    {
    }
    
    public AlphaModifier(SpriteRenderer spriteRenderer, float duration, float fromValue, float toValue, IEaseFunction easeFunction)
        : base(duration, fromValue, toValue, easeFunction)
    {
        this.spriteRenderer = spriteRenderer;
        this.tempColor = spriteRenderer.color;
    }


    protected override void onSetInitialValue(float value) 
    {
        this.setAlpha(value);
    }

    protected override void onSetValue(float percentageDone, float value) 
    {
        this.setAlpha(value);
    }

    private void setAlpha(float alpha)
    {
        // The color is read again on every step, so red, green and blue changes made elsewhere
        // while the fade runs are kept.
        this.tempColor = spriteRenderer.color;

        this.tempColor.a = alpha;
        spriteRenderer.color = this.tempColor;
    }
}
