/*
 * loadLevel creates a cover sprite kept across scene loads and scales it to the screen width. It
 * attaches a SceneAnimator and an AlphaModifier fading from 0 to 1, with the animator listening.
 * Each frame Update centres the cover on the camera and steps the modifier. The first finish
 * requests the scene load and reuses the same modifier to fade from 1 to 0. The second finish
 * destroys the cover.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades a full-screen sprite in, loads a scene under it, then fades it out and goes away.
/// </summary>
public class SceneAnimator : CustomMonoBehaviour, IModifierListener
{
    private int levelIndex;
    private float fadeInSeconds;
    private bool levelLoaded;

    /// <summary>
    /// The cover fades in over fadeOutSeconds, the scene loads, and it fades out over
    /// fadeInSeconds.
    /// </summary>
    public static void loadLevel(int levelIndex, float fadeOutSeconds, float fadeInSeconds, Color color)
    {
        GameObject gameObject = new GameObject("SceneAnimator");
        DontDestroyOnLoad(gameObject);
        SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = Resources.Load<Sprite>("gfx/blank");
        spriteRenderer.color = color;
        // For example, 12.8 units divided by the sprite's width, applied equally to both axes.
        float scale = 2 * GameManager.getInstance.screenHalfWidth / spriteRenderer.sprite.size.x;
        gameObject.transform.localScale = new Vector3(scale, scale, 1);

        SceneAnimator sceneAnimator = gameObject.AddComponent<SceneAnimator>();
        sceneAnimator.levelIndex = levelIndex;
        sceneAnimator.fadeInSeconds = fadeInSeconds;
        AlphaModifier fade = new AlphaModifier(spriteRenderer, fadeOutSeconds, 0, 1);
        fade.addModifierListener(sceneAnimator);
        sceneAnimator.registerModifier(fade);
    }

    private void Update()
    {
        if (Camera.main != null)
        {
            // The cast to Vector2 drops z, so the cover keeps z 0.
            transform.position = (Vector2)Camera.main.transform.position;
        }
        updateModifiers();
    }

    public void onModifierStarted(BaseModifier modifier)
    {
    }

    public void onModifierFinished(BaseModifier modifier)
    {
        if (!this.levelLoaded)
        {
            this.levelLoaded = true;
            SceneManager.LoadScene(this.levelIndex);
            // Reusing the modifier keeps this object as its listener, so the end of the fade-out
            // arrives here again and takes the else branch.
            modifier.reset(this.fadeInSeconds, 1, 0);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
