using UnityEngine;

/// <summary>
/// Base of the menu and map scenes: Start calls onStart; Update calls onBackButtonPressed when
/// the back key goes down, then onUpdate.
/// </summary>
public abstract class BaseScene : MonoBehaviour
{
    public abstract void onStart();
    public abstract void onUpdate();
    public abstract void onBackButtonPressed();

    private void Start()
    {
        onStart();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onBackButtonPressed();
        }
        onUpdate();
    }
}
