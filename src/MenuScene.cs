/*
 * Runs the main menu: the play button, a language flag with a language picker, a settings bar with
 * music and sound toggles, credits, and an exit window. Awake hides the credits and language
 * windows. onStart reads saved settings from GameManager, then lays out and localizes the UI.
 * onUpdate spins the sun and runs handleInput, which acts on menu buttons on finger down and on
 * language picks, play and exit-window buttons on finger up, chosen by collider name. Private
 * visibility flags are checked by onBackButtonPressed and the handlers; while
 * forceLanguagesDisplayed is set, play, settings, credits and the flag are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class MenuScene : BaseScene
{
    [Header("Language:")]
    public SpriteRenderer flagSpriteRenderer;
    public Sprite gb;
    public Sprite pl;
    public Sprite es;
    public Sprite tl;
    public Sprite ru;
    public Sprite it;
    public Sprite de;
    public Sprite fr;
    public Sprite tr;
    public Sprite po;

    public TMPro.TextMeshPro selectLanguageText;
    public TMPro.TextMeshPro infoText;

    [Space(10f)]
    public SpriteRenderer playButton1;
    public Transform sunTransform;
    /// <summary>
    /// Disabled whenever the language window or the exit window is open.
    /// </summary>
    public BoxCollider2D playButtonCollider;
    public GameObject creditsWindow;
    public GameObject settingsBar;
    public GameObject languagesWindow;
    public GameObject exitWindow;
    public ExitWindow exitWindowScript;

    [Header("Settings bar:")]
    public SpriteRenderer musicRenderer;
    public SpriteRenderer soundRenderer;
    public Sprite musicON;
    public Sprite musicOFF;
    public Sprite soundON;
    public Sprite soundOFF;

    public Animator animFlag;
    public Animator animInfo;
    public Animator animSettings;

    /// <summary>
    /// Captured in Awake from the exit text's font, before onStart runs exitWindowScript.initText.
    /// </summary>
    [HideInInspector]
    public TMPro.TextMeshProFont defaultFont;

    private GameManager gameManager;
    private bool playButtonPressed;
    private bool musicEnabled;
    private bool soundEnabled;
    private bool creditsVisible;
    private bool languagesVisible;
    private bool exitVisible;
    private bool forceLanguagesDisplayed; //true if player didn't choose yet text language
    /// <summary>
    /// Loaded from Resources per language code; handleInput assigns one of them to the play button
    /// every frame.
    /// </summary>
    private Sprite playPressed;
    private Sprite playNotPressed;

    private void Awake()
    {
        //set credits visibility
        creditsWindow.SetActive(false);
        languagesWindow.SetActive(false);

        defaultFont = exitWindowScript.exitText.font;
    }

    public override void onStart()
    {
        // The exit window starts hidden here, in onStart rather than Awake.
        exitWindow.SetActive(false);

        // gameManager is assigned here, so every method that uses it must run after onStart.
        gameManager = GameManager.getInstance;
        musicEnabled = gameManager.SETTING_MUSIC_ENABLED;
        soundEnabled = gameManager.SETTING_SOUND_ENABLED;

        prepareSettingButtons();
        // Runs before initText and the exit window's text, and loads the secondary font for the
        // languages that need one, so later text setup can use it.
        updateLanguageIcon();
        updatePlayButton();
        initText();
        exitWindowScript.initText();

        // With no saved language choice, the picker opens in forced mode and the back button
        // cannot close it.
        if (!gameManager.languageSelected)
        {
            forceLanguagesWindowDisplayed();
        }
    }

    public override void onUpdate()
    {
        handleSunAnimation();
        handleInput();
    }

    public override void onBackButtonPressed()
    {
        // While the picker is forced, a back press skips this case and falls through to the
        // credits or exit-window cases.
        if (languagesVisible && !forceLanguagesDisplayed) //if languages window is displayed
        {
            setLanguagesBarDisplayed(false);
        }
        else if (creditsVisible) //close credits
        {
            creditsWindow.SetActive(false);
            creditsVisible = false;
        }
        else if (exitVisible) //close exit window if opened
        {
            setExitWindowVisible(false);
        }
        else //open exit window
        {
            // With nothing else open, back opens the exit window; a second back closes it again.
            setExitWindowVisible(true);
        }
    }

    private void initText()
    {
        TextLoader textLoader = gameManager.getTextLoader();
        // The version label is followed by the credit lines, with names coloured yellow by
        // rich-text tags; onLanguageSelected rebuilds this text.
        infoText.text = textLoader.INFO_VERSION + " 1.5.3" + "\n" +
            textLoader.INFO_PRODUCTION + "\n<color=yellow>alex example</color>\n" +
            textLoader.INFO_DESIGN + "\n<color=yellow>robin SAMPLE</color>\n" +
        "WWW.ZENMEVIO.COM";
    }

    private void updateLanguageIcon()
    {
        selectLanguageText.text = gameManager.getTextLoader().SELECT_LANGUAGE;
        // Six codes (sp, ru, tl, de, tr, po) also load a secondary font under their own key; an
        // unknown code leaves the current flag sprite unchanged.
        switch (gameManager.SETTING_LANGUAGE)
        {
            case "gb":
                flagSpriteRenderer.sprite = gb;
                break;
            case "pl":
                flagSpriteRenderer.sprite = pl;
                break;
            case "sp":
                flagSpriteRenderer.sprite = es;
                gameManager.loadSecondaryFont("espana");
                break;
            case "ru":
                flagSpriteRenderer.sprite = ru;
                gameManager.loadSecondaryFont("russia");
                break;
            case "it":
                flagSpriteRenderer.sprite = it;
                break;
            case "tl":
                flagSpriteRenderer.sprite = tl;
                gameManager.loadSecondaryFont("tl");
                break;
            case "de":
                flagSpriteRenderer.sprite = de;
                gameManager.loadSecondaryFont("de");
                break;
            case "fr":
                flagSpriteRenderer.sprite = fr;
                break;
            case "tr":
                flagSpriteRenderer.sprite = tr;
                gameManager.loadSecondaryFont("turk");
                break;
            case "po":
                flagSpriteRenderer.sprite = po;
                gameManager.loadSecondaryFont("port");
                break;
        }
    }

    private void updatePlayButton()
    {
        // For example, language "pl" loads "gfx/menu/play/pl1" as unpressed and "pl2" as pressed;
        // a missing resource yields null.
        playNotPressed = Resources.Load<Sprite>("gfx/menu/play/" + gameManager.SETTING_LANGUAGE + "1");
        playPressed = Resources.Load<Sprite>("gfx/menu/play/" + gameManager.SETTING_LANGUAGE + "2");
        playButton1.sprite = playNotPressed;
    }

    public void forceLanguagesWindowDisplayed()
    {
        // The flag is set before the window opens, so handleInput blocks the other menu buttons
        // from the next tap on.
        forceLanguagesDisplayed = true;
        setLanguagesBarDisplayed(true);
    }

    private void setLanguagesBarDisplayed(bool displayed)
    {
        languagesWindow.SetActive(displayed);
        // Disabling the play collider keeps taps on the language window from reaching the play
        // button underneath.
        playButtonCollider.enabled = !displayed;
        languagesVisible = displayed;
    }

    private void onLanguageSelected(string language, Sprite newSprite)
    {
        // Reloads the play sprites for the new code, using the same path scheme as
        // updatePlayButton.
        playNotPressed = Resources.Load<Sprite>("gfx/menu/play/" + language + "1");
        playPressed = Resources.Load<Sprite>("gfx/menu/play/" + language + "2");
        playButton1.sprite = playNotPressed;

        // The language is reloaded before SELECT_LANGUAGE and initText are read, so both show the
        // new language's strings.
        gameManager.reloadLanguage(language);
        setLanguagesBarDisplayed(false);
        // Clearing the forced flag lets the play, settings, credits and flag buttons respond
        // again.
        forceLanguagesDisplayed = false;
        flagSpriteRenderer.sprite = newSprite;
        selectLanguageText.text = gameManager.getTextLoader().SELECT_LANGUAGE;
        initText();
    }

    private void updateFlagSprite(Sprite newSprite)
    {
        flagSpriteRenderer.sprite = newSprite;
    }

    private void prepareSettingButtons()
    {
        Vector3 settingsPos = settingsBar.transform.position;
        // Right-aligns the settings bar flush with the screen edge: x = half-width minus the bar's
        // sprite half-extent.
        settingsPos.x = gameManager.screenHalfWidth - settingsBar.GetComponent<SpriteRenderer>().bounds.extents.x;
        settingsBar.transform.position = settingsPos;

        // Sprites are only changed for settings that are off, so the ON state is whatever sprite
        // the renderers start with.
        if (!musicEnabled)
        {
            musicRenderer.sprite = musicOFF;
        }
        if (!soundEnabled)
        {
            soundRenderer.sprite = soundOFF;
        }
    }

    private void handleFlagButton()
    {
        setLanguagesBarDisplayed(!languagesVisible);
        gameManager.playButtonClickSound();
    }

    private void handleSettingsButton()
    {
        gameManager.playButtonClickSound();
        // Settings lives in scene index 3.
        SceneAnimator.loadLevel(3, .5f, .5f, Color.black);
    }

    private void handleCreditsButton()
    {
        if (creditsVisible)
        {
            creditsWindow.SetActive(false);
            creditsVisible = false;
        }
        else
        {
            // Opening the credits also hides the language window.
            setLanguagesBarDisplayed(false);
            creditsWindow.SetActive(true);
            creditsVisible = true;
        }
        gameManager.playButtonClickSound();
    }

    private void handleMusicButton()
    {
        if (musicEnabled)
        {
            musicEnabled = false;
            musicRenderer.sprite = musicOFF;
            // Music is started or stopped at once on GameManager's menu music source, then the
            // choice is saved through setMusicEnabled.
            gameManager.menuMusic.Stop();
        }
        else
        {
            musicEnabled = true;
            musicRenderer.sprite = musicON;
            gameManager.menuMusic.Play();
        }
        gameManager.playButtonClickSound();
        gameManager.setMusicEnabled(musicEnabled);
    }

    private void handleSoundButton()
    {
        if (soundEnabled)
        {
            soundEnabled = false;
            // Only the flag and icon change here; the setting takes effect through
            // setSoundEnabled.
            soundRenderer.sprite = soundOFF;
        }
        else
        {
            soundEnabled = true;
            soundRenderer.sprite = soundON;
        }
        gameManager.playButtonClickSound();
        gameManager.setSoundEnabled(soundEnabled);
    }

    private void handleInput()
    {
        if (Input.GetMouseButtonDown(0)) //finger down
        {
            Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 touchPosition = new Vector2(v3.x, v3.y);
            RaycastHit2D hitInformation = Physics2D.Raycast(touchPosition, Vector2.zero);

            // Any press while the credits are open only closes them and returns, so the same tap
            // does not also press a button underneath.
            if (creditsVisible) //immediately close credits if opened
            {
                creditsWindow.SetActive(false);
                creditsVisible = false;
                animInfo.SetTrigger("start");
                gameManager.playButtonClickSound();
                return;
            }

            if (hitInformation.collider != null)
            {
                switch (hitInformation.collider.gameObject.name)
                {
                    case "play":
                        // The forced-language guard covers play, settings, credit and flag; music
                        // and sound stay usable.
                        if (!forceLanguagesDisplayed)
                        {
                            gameManager.playButtonClickSound();
                            // Play only marks the pressed state here; the game scene loads on
                            // release over "play".
                            playButtonPressed = true;
                        }
                        break;
                    case "settings":
                        if (!forceLanguagesDisplayed)
                        {
                            handleSettingsButton();
                            animSettings.SetTrigger("start");
                        }
                        break;
                    case "credit":
                        if (!forceLanguagesDisplayed)
                        {
                            setExitWindowVisible(false);
                            handleCreditsButton();
                            animInfo.SetTrigger("start");
                        }
                        break;
                    case "flag":
                        if (!forceLanguagesDisplayed)
                        {
                            setExitWindowVisible(false);
                            handleFlagButton();
                            animFlag.SetTrigger("start");
                        }
                        break;
                    case "music":
                        handleMusicButton();
                        break;
                    case "sound":
                        handleSoundButton();
                        break;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0)) //finger up
        {
            Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 touchPosition = new Vector2(v3.x, v3.y);
            // Reset on every release, so the pressed sprite clears even when the finger lifts off
            // the button.
            playButtonPressed = false;
            RaycastHit2D hitInformation = Physics2D.Raycast(touchPosition, Vector2.zero);
            if (hitInformation.collider != null)
            {
                switch (hitInformation.collider.gameObject.name)
                {
                    case "gb":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("gb", gb);
                        // Each language pick also re-inits the exit window's text so it matches
                        // the new language.
                        exitWindowScript.initText();
                        break;
                    case "pl":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("pl", pl);
                        exitWindowScript.initText();
                        break;
                    case "ru":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("ru", ru);
                        // The secondary font is loaded after onLanguageSelected, for the same six
                        // codes that updateLanguageIcon handles.
                        gameManager.loadSecondaryFont("russia");
                        exitWindowScript.initText();
                        break;
                    case "sp":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("sp", es);
                        gameManager.loadSecondaryFont("espana");
                        exitWindowScript.initText();
                        break;
                    case "de":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("de", de);
                        gameManager.loadSecondaryFont("de");
                        exitWindowScript.initText();
                        break;
                    case "it":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("it", it);
                        exitWindowScript.initText();
                        break;
                    case "tl":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("tl", tl);
                        gameManager.loadSecondaryFont("tl");
                        exitWindowScript.initText();
                        break;
                    case "fr":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("fr", fr);
                        exitWindowScript.initText();
                        break;
                    case "tr":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("tr", tr);
                        gameManager.loadSecondaryFont("turk");
                        exitWindowScript.initText();
                        break;
                    case "po":
                        gameManager.playButtonClickSound();
                        onLanguageSelected("po", po);
                        gameManager.loadSecondaryFont("port");
                        exitWindowScript.initText();
                        break;
                    case "play":
                        // Scene index 1 is loaded on release over the play collider.
                        SceneAnimator.loadLevel(1, .5f, .5f, Color.black);
                        break;
                    case "exit":
                        Application.Quit();
                        break;
                    case "continue":
                        setExitWindowVisible(false);
                        break;
                    case "rate":
                        // Opens an external store page in the browser.
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenmevio.constructioncity2");
                        break;
                    case "share":
                        {
                            // Shares the store link with an empty title and description and no
                            // image; ShareCallback ignores the result.
                            FacebookDelegate<IShareResult> callback = ShareCallback;
                            FB.ShareLink(new System.Uri("https://play.google.com/store/apps/details?id=com.zenmevio.constructioncity2"),
                                string.Empty,
                                string.Empty,
                                null,
                            callback);
                        }                        
                        break;
                }
            }
        }

        // Runs every frame, with or without a touch, so the play sprite always follows
        // playButtonPressed.
        if (playButtonPressed)
        {
            playButton1.sprite = playPressed;
        }
        else
        {
            playButton1.sprite = playNotPressed;
        }
    }

    private void handleSunAnimation()
    {
        // Scaled by deltaTime, the sun turns at 15 degrees per second, a full turn every 24
        // seconds, at any frame rate.
        sunTransform.Rotate(0f, 0f, 15 * Time.deltaTime);
    }

     private void ShareCallback(IShareResult result)
    {
    }

    /// <summary>
    /// The banner ad is shown while the exit window is open and hidden when it closes; the play
    /// collider is disabled so taps do not start the game, and stays so while the language window
    /// is open.
    /// </summary>
    private void setExitWindowVisible(bool visible)
    {
        if (visible)
        {
             // The banner is requested as a SmartBanner at the top centre; schowajBaner is called
             // when the window closes.
             GameManager.getInstance.pokazBaner( admob.AdSize.SmartBanner , admob.AdPosition.TOP_CENTER);
        }
        else
        {
           GameManager.getInstance.schowajBaner();
        }
        exitWindow.SetActive(visible);
        exitVisible = visible;
        playButtonCollider.enabled = !visible && !languagesVisible;
    }
}
