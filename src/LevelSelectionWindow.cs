using UnityEngine;

/// <summary>
/// Shows one world's name with its level buttons, or the bonus content under the bonus name.
/// </summary>
public class LevelSelectionWindow : MonoBehaviour
{
    public TMPro.TextMeshPro worldNameText;
    public GameObject levels;
    public SpriteRenderer[] levelButtons;
    public Sprite levelUnlocked;
    public Sprite levelLocked;
    public GameObject bonusContent;

    /// <summary>
    /// World 1 is mountains, 2 docks, 3 city, 4 snowland, 5 forest, 6 premium and 7 hardcore; the
    /// first maxEnabledLevel buttons are unlocked.
    /// </summary>
    public void displayLevels(int maxEnabledLevel, int worldID)
    {
        TextLoader textLoader = GameManager.getInstance.getTextLoader();
        string[] worldNames = { textLoader.WORLD_MOUNTAINS, textLoader.WORLD_DOCKS, textLoader.WORLD_CITY,
            textLoader.WORLD_SNOWLAND, textLoader.WORLD_FOREST, textLoader.WORLD_PREMIUM, textLoader.WORLD_HARDCORE };
        worldNameText.text = worldNames[worldID - 1];
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].sprite = i < maxEnabledLevel ? levelUnlocked : levelLocked;
        }
        levels.SetActive(true);
        bonusContent.SetActive(false);
    }

    public void displayBonus()
    {
        worldNameText.text = GameManager.getInstance.getTextLoader().WORLD_BONUS;
        levels.SetActive(false);
        bonusContent.SetActive(true);
    }
}
