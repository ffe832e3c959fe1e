/*
 * Runs the world map: the player drags the view across a map of world buttons, the view is kept
 * within bounds, and tapping a world opens its level selection window. Input comes through
 * onUpdate into handleTouch. On press, it raycasts the touch point and forwards press, move and
 * release to the matching WorldTextButton. It pans with the drag when the finger is over empty
 * space, and on release it picks the world by collider name. The levelSelectionOpened flag is
 * shared between the display and hide methods, handleTouch and onBackButtonPressed. Labels and
 * fonts are localized once in Awake.
 */
using UnityEngine;

public class MapScene : BaseScene
{
    public LevelSelectionWindow levelSelectionWindow;
    /// <summary>
    /// Parent of the map's world buttons; it is deactivated while a level or bonus window is open,
    /// so its colliders no longer answer the touch raycasts.
    /// </summary>
    public GameObject worldsLayer;
    public WorldTextButton mountains;
    public WorldTextButton docks;
    public WorldTextButton city;
    public WorldTextButton forest;
    public WorldTextButton snowland;
    public WorldTextButton hardcore;
    public WorldTextButton bonus;
    public WorldTextButton premium;

    /// <summary>
    /// World labels that initText retitles, and for some languages refonts, whenever the language
    /// is not "en".
    /// </summary>
    public TMPro.TextMeshPro mountainsText;
    public TMPro.TextMeshPro docksText;
    public TMPro.TextMeshPro cityText;
    public TMPro.TextMeshPro forestText;
    public TMPro.TextMeshPro snowlandText;
    public TMPro.TextMeshPro hardcoreText;
    public TMPro.TextMeshPro bonusText;
    public TMPro.TextMeshPro premiumText;
    public TMPro.TextMeshPro bonusInfoText;
    /// <summary>
    /// While this popup is active, the back button closes it first and finger-up actions on the map
    /// are skipped.
    /// </summary>
    public GameObject popup;
    public GameObject backButton;
    public GameObject moreLevels;

    private GameManager gameManager;
    
    
    //default camera settings
    private float mouseSensitivity = 0.01f;
    /// <summary>
    /// Screen position at the last drag step; finger down resets it, so the first move delta is
    /// measured from the press point.
    /// </summary>
    private Vector3 lastPosition;
    /// <summary>
    /// Chooses which branch of handleTouch runs and which case onBackButtonPressed takes.
    /// </summary>
    private bool levelSelectionOpened;
    private float xCameraOffset;

    private void Awake()
    {
        gameManager = GameManager.getInstance;
        // Worked example: a screen half-width of 4.8 gives an offset of 1.6, so LateUpdate allows
        // x from -1.6 to 9.2; a half-width of 6.4 gives 0 and a range of 0 to 7.6.
        xCameraOffset = 6.4f - GameManager.getInstance.screenHalfWidth;
        
        initText();
        adjustBackButton();
    }

    public override void onUpdate()
    {
        handleTouch();
    }

    private void LateUpdate()
    {
        // LateUpdate runs after the frame's Update callbacks, so any move made by the drag is
        // pulled back into range before the frame renders.
        Vector3 clampedPosition = transform.position;
        // The narrower the screen, the larger xCameraOffset and the wider the range the camera may
        // scroll sideways.
        clampedPosition.x = Mathf.Clamp(clampedPosition.x, -xCameraOffset, 7.6f + xCameraOffset);
        // Vertical range is fixed at 0 to 3, whatever the screen size.
        clampedPosition.y = Mathf.Clamp(clampedPosition.y, 0f, 3f);
        transform.position = clampedPosition;
    }

    public override void onBackButtonPressed()
    {
        // Back presses unwind one layer at a time: the popup first, then an open level window, and
        // only then leave the map.
        if (popup.activeSelf)
        {
            popup.SetActive(false);
        }
        else if (levelSelectionOpened) //if level selection is opened
        {
            hideLevelSelectionWindow();
        }
        else
        {
            // Leaves the map for scene index 0, the same call the "back" map button makes.
            SceneAnimator.loadLevel(0, .5f, .5f, Color.black);
        }
    }

    public override void onStart()
    {

    }

    /// <summary>
    /// Public, so code outside this class can open world 6's level list directly; it does not check
    /// premiumUnlocked itself.
    /// </summary>
    public void purchasePremium()
    {
        displayLevelSelectionWindow(gameManager.world6MaxUnlockedLevel, 6);
        Debug.Log("premium unlocked!");
    }
    
    private void handlePremiumPressed()
    {
        // When premium is locked, the tap starts a purchase through IAPManager instead of opening
        // world 6.
        if (gameManager.premiumUnlocked)
        {
            displayLevelSelectionWindow(gameManager.world6MaxUnlockedLevel, 6);
        }
        else
        {
            IAPManager.Instance.buyPremium();
        }
    }

    private void adjustBackButton()
    {
        Vector3 position = backButton.transform.localPosition;
        // Right-aligns the button with a 0.25-unit margin: with a half-width of 6.4 and a sprite
        // half-extent of 0.5, x becomes 5.65.
        position.x = gameManager.screenHalfWidth - backButton.GetComponent<SpriteRenderer>().bounds.extents.x - .25f;
        backButton.transform.localPosition = position;
    }

    public void initText()
    {
         // For "en", the labels keep the scene's own text and font; every other language gets its
         // strings from TextLoader below, and some also get a different font.
         if (gameManager.SETTING_LANGUAGE != "en")
        {
            // Filipino ("tl") gets the secondary font plus bold on every label, including
            // bonusInfoText.
            if (gameManager.SETTING_LANGUAGE == "tl")
            {
                var font = gameManager.secondaryFont;
                mountainsText.font = font;
                docksText.font = font;
                cityText.font = font;
                snowlandText.font = font;
                forestText.font = font;
                bonusText.font = font;
                hardcoreText.font = font;
                 bonusInfoText.font = font;
                 premiumText.font = font;

                //darker font
                mountainsText.fontStyle = TMPro.FontStyles.Bold;
                docksText.fontStyle = TMPro.FontStyles.Bold;
                cityText.fontStyle = TMPro.FontStyles.Bold;
                snowlandText.fontStyle = TMPro.FontStyles.Bold;
                forestText.fontStyle = TMPro.FontStyles.Bold;
                hardcoreText.fontStyle = TMPro.FontStyles.Bold;
                bonusText.fontStyle = TMPro.FontStyles.Bold;
                premiumText.fontStyle = TMPro.FontStyles.Bold;
                bonusInfoText.fontStyle = TMPro.FontStyles.Bold;
            }

            // These four languages swap to the secondary font only, with no style change.
            if (gameManager.SETTING_LANGUAGE == "sp"
                || gameManager.SETTING_LANGUAGE == "de"
                || gameManager.SETTING_LANGUAGE == "tr"|| gameManager.SETTING_LANGUAGE == "po")
            {
                var font = gameManager.secondaryFont;
                mountainsText.font = font;
                docksText.font = font;
                cityText.font = font;
                snowlandText.font = font;
                forestText.font = font;
                hardcoreText.font = font;
                bonusText.font = font;
                bonusInfoText.font = font;
                premiumText.font = font;
            }
            // Russian gets the secondary font and also shrinks bonusInfoText to size 5.
            if (gameManager.SETTING_LANGUAGE == "ru")
            {
                var font = gameManager.secondaryFont;
                mountainsText.font = font;
                docksText.font = font;
                cityText.font = font;
                snowlandText.font = font;
                forestText.font = font;
                bonusText.font = font;
                hardcoreText.font = font;
                bonusInfoText.font = font;
                premiumText.font = font;
                 bonusInfoText.fontSize = 5;
            }

            // Runs for every non-"en" code, including codes with no font branch above (for example
            // "pl"), which keep the scene's font with translated text.
            TextLoader textLoader = gameManager.getTextLoader();
            mountainsText.text = textLoader.WORLD_MOUNTAINS;
            docksText.text = textLoader.WORLD_DOCKS;
            cityText.text = textLoader.WORLD_CITY;
            snowlandText.text = textLoader.WORLD_SNOWLAND;
            forestText.text = textLoader.WORLD_FOREST;
            hardcoreText.text = textLoader.WORLD_HARDCORE;
            bonusText.text = textLoader.WORLD_BONUS;
            premiumText.text = textLoader.WORLD_PREMIUM;
            bonusInfoText.text = textLoader.INFO_BONUS;
        }
    }

    public void onZoomAnimationFinished()
    {
        // Removing the Animator stops the zoom animation from writing to this object again, so
        // dragging and the LateUpdate clamp take over; the camera size is then fixed at 3.6.
        Destroy(GetComponent<Animator>());
        Camera.main.orthographicSize = 3.6f;
    }

    //---------------------------------
    // LEVEL SELECTION
    //---------------------------------

    private void displayLevelSelectionWindow(int maxEnabledLevel, int worldID)
    {
        // Hiding the map layer and back button takes their colliders out of the raycasts, and
        // setting the flag switches handleTouch to the branch that only answers "close".
        backButton.SetActive(false);
        worldsLayer.SetActive(false);
        levelSelectionWindow.displayLevels(maxEnabledLevel, worldID);
        levelSelectionWindow.gameObject.SetActive(true);
        levelSelectionOpened = true;
    }

    private void displayBonusWindow()
    {
        backButton.SetActive(false);
        worldsLayer.SetActive(false);
        // Same layout switch as the level window, but fills it with bonus content; the flag is
        // still set so "close" and the back button can dismiss it.
        levelSelectionWindow.displayBonus();
        levelSelectionWindow.gameObject.SetActive(true);
        levelSelectionOpened = true;
    }

    private void hideLevelSelectionWindow()
    {
        backButton.SetActive(true);
        worldsLayer.SetActive(true);
        levelSelectionWindow.gameObject.SetActive(false);
        levelSelectionOpened = false;
    }

    //---------------------------------
    // TOUCH
    //---------------------------------

    private void handleTouch()
    {
        // Map branch: handles presses on world buttons, dragging and releases; the else branch
        // handles the open level window.
        if (!levelSelectionOpened)
        {
            if (Input.GetMouseButtonDown(0)) //finger down
            {
                lastPosition = Input.mousePosition;

                // A raycast with a zero direction only finds colliders overlapping the touch
                // point, which makes it a point test.
                Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 touchPosition = new Vector2(v3.x, v3.y);
                RaycastHit2D hitInformation = Physics2D.Raycast(touchPosition, Vector2.zero);

                if (hitInformation.collider != null)
                {
                    // A press only gives visual feedback and a click sound; the window itself
                    // opens on release, further below. Cases match the GameObject names of the
                    // colliders.
                    switch (hitInformation.collider.name)
                    {
                        case "mountains":
                            mountains.onFingerPressed();
                            gameManager.playButtonClickSound();
                            break;
                        case "docks":
                            docks.onFingerPressed();
                            gameManager.playButtonClickSound();
                            break;
                        case "forest":
                            forest.onFingerPressed();
                            gameManager.playButtonClickSound();
                            break;
                        case "city":
                            city.onFingerPressed();
                            gameManager.playButtonClickSound();
                            break;
                        case "snowland":
                            snowland.onFingerPressed();
                            gameManager.playButtonClickSound();
                            break;
                        case "bonus":
                            bonus.onFingerPressed();
                            gameManager.playButtonClickSound();
                            break;
                        case "hard":
                            hardcore.onFingerPressed();
                            gameManager.playButtonClickSound();
                            break;
                        case "close":
                            gameManager.playButtonClickSound();
                            hideLevelSelectionWindow();
                            break;
                        case "premium":
                            premium.onFingerPressed();
                            gameManager.playButtonClickSound();
                            break;
                    }
                }
            }
            // True on every frame the finger is held, including the press frame, so buttons get
            // onFingerMoved and the view can pan in the same frame as the press.
            if (Input.GetMouseButton(0)) //finger move
            {
                
                mountains.onFingerMoved();
                forest.onFingerMoved();
                docks.onFingerMoved();
                city.onFingerMoved();
                snowland.onFingerMoved();
                bonus.onFingerMoved();
                hardcore.onFingerMoved();
                premium.onFingerMoved();

                Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 touchPosition = new Vector2(v3.x, v3.y);
                RaycastHit2D hitInformation = Physics2D.Raycast(touchPosition, Vector2.zero);
                // Pans only while the finger is over empty space; lastPosition is not updated
                // while over a collider, so after leaving a button the next delta includes the
                // movement made over it.
                if (hitInformation.collider == null)
                {
                    Vector3 pos = Input.mousePosition - lastPosition;
                    // The delta is negated so the map follows the finger, and the horizontal step
                    // is capped at 5 units per frame: a 200-pixel drag right gives -2, so the view
                    // moves 2 units left.
                    float xPos = Mathf.Clamp(pos.x * mouseSensitivity * -1f, -5f, 5f);
                    transform.Translate(xPos, pos.y * mouseSensitivity * -1f, 0);
                    lastPosition = Input.mousePosition;
                }
            }
            // The release is judged only by where the finger lifts, so lifting over a world opens
            // it even if the press began elsewhere.
            if (Input.GetMouseButtonUp(0) && !popup.activeSelf) //finger up
            {
                Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 touchPosition = new Vector2(v3.x, v3.y);
                RaycastHit2D hitInformation = Physics2D.Raycast(touchPosition, Vector2.zero);
                if (hitInformation.collider != null)
                {
                    switch (hitInformation.collider.name)
                    {
                        case "mountains":
                            // World IDs used here: mountains 1, docks 2, city 3, snowland 4,
                            // forest 5, hard 7; premium uses 6 through handlePremiumPressed.
                            displayLevelSelectionWindow(gameManager.world1MaxUnlockedLevel, 1);
                            break;
                        case "docks":
                            displayLevelSelectionWindow(gameManager.world2MaxUnlockedLevel, 2);
                            break;
                        case "city":
                            displayLevelSelectionWindow(gameManager.world3MaxUnlockedLevel, 3);
                            break;
                        case "snowland":
                            displayLevelSelectionWindow(gameManager.world4MaxUnlockedLevel, 4);
                            break;
                        case "forest":
                            displayLevelSelectionWindow(gameManager.world5MaxUnlockedLevel, 5);
                            break;
                        case "hard":
                            displayLevelSelectionWindow(gameManager.world7MaxUnlockedLevel, 7);
                            break;
                       case "premium":
                            handlePremiumPressed();
                            break;
                        case "bonus":
                            displayBonusWindow();
                            break;
                        case "back":
                            gameManager.playButtonClickSound();
                            SceneAnimator.loadLevel(0, 0.5f, .5f, Color.black);
                            break;
                        // Opens an external store page in the browser.
                        case "more":
                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenmevio.constructioncity2.winter");
                            break;
                    }
                }
                // Every button gets the release, hit or not, so any pressed state they hold is
                // cleared.
                mountains.onFingerReleased();
                forest.onFingerReleased();
                docks.onFingerReleased();
                city.onFingerReleased();
                snowland.onFingerReleased();
                hardcore.onFingerReleased();
                bonus.onFingerReleased();
                premium.onFingerReleased();
            }
        }
        else //if level selection window is opened
        {
            // While the window is open, dragging and world buttons are ignored; only a press on
            // "close" is handled, and not while the popup is showing.
            if (Input.GetMouseButtonDown(0)) //finger down
            {
                lastPosition = Input.mousePosition;

                Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 touchPosition = new Vector2(v3.x, v3.y);
                RaycastHit2D hitInformation = Physics2D.Raycast(touchPosition, Vector2.zero);

                if (hitInformation.collider != null && !popup.activeSelf)
                {
                    switch (hitInformation.collider.name)
                    {
                        case "close":
                            gameManager.playButtonClickSound();
                            hideLevelSelectionWindow();
                            break;
                    }
                }
            }
        }
    }
}
