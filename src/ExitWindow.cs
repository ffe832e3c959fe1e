using UnityEngine;

/// <summary>
/// The exit dialog's question, in the current language.
/// </summary>
public class ExitWindow : MonoBehaviour
{
    public TMPro.TextMeshPro exitText;

    /// <summary>
    /// The languages whose font the menu loads get the secondary font; the others the menu's
    /// default font.
    /// </summary>
    public void initText()
    {
        GameManager gameManager = GameManager.getInstance;
        exitText.text = gameManager.getTextLoader().EXIT_QUESTION;
        switch (gameManager.SETTING_LANGUAGE)
        {
            case "sp":
            case "ru":
            case "tl":
            case "de":
            case "tr":
            case "po":
                exitText.font = gameManager.secondaryFont;
                break;
            default:
                exitText.font = FindObjectOfType<MenuScene>().defaultFont;
                break;
        }
    }
}
