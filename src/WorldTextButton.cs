using UnityEngine;

/// <summary>
/// A world button on the map: it scales down while pressed and back when released.
/// </summary>
public class WorldTextButton : CustomMonoBehaviour
{
    private const float PRESSED_SCALE = .9f;
    private const float SCALE_SECONDS = .1f;

    private bool pressed;
    private float normalScale;

    private void Awake()
    {
        this.normalScale = transform.localScale.x;
    }

    private void Update()
    {
        updateModifiers();
    }

    public void onFingerPressed()
    {
        this.pressed = true;
        this.scaleTo(this.normalScale * PRESSED_SCALE);
    }

    /// <summary>
    /// Releases the button once the finger is no longer over its own collider.
    /// </summary>
    public void onFingerMoved()
    {
        Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hitInformation = Physics2D.Raycast(new Vector2(v3.x, v3.y), Vector2.zero);
        if (this.pressed && hitInformation.collider != GetComponent<BoxCollider2D>())
        {
            onFingerReleased();
        }
    }

    public void onFingerReleased()
    {
        if (this.pressed)
        {
            this.pressed = false;
            this.scaleTo(this.normalScale);
        }
    }

    private void scaleTo(float scale)
    {
        clearModifiers();
        registerModifier(new ScaleModifier(transform, SCALE_SECONDS, transform.localScale.x, scale));
    }
}
