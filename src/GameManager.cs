/*
 * Holds one lazily created GameManager. The first read of getInstance makes a GameObject kept
 * across scene loads, and adding the component runs Awake. Awake reads every setting from
 * PlayerPrefs with its default, builds the TextLoader for the saved language and attaches the
 * music and click AudioSources. Each setter writes its field, stores the pref and saves at once.
 * reloadLanguage replaces the TextLoader, so getTextLoader returns the new language's strings from
 * then on. Awake needs a main camera, because it reads that camera's size and aspect.
 */
using UnityEngine;

/// <summary>
/// Settings, language, sounds, fonts and the banner ad, on one object kept across scene loads.
/// Settings are read from PlayerPrefs when it wakes and saved when they are set.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Only getInstance assigns this.
    /// </summary>
    private static GameManager instance;

    public static GameManager getInstance
    {
        get
        {
            // A destroyed GameManager also compares equal to null here, so a new one is created in
            // its place.
            if (instance == null)
            {
                GameObject gameObject = new GameObject("GameManager");
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<GameManager>();
            }
            return instance;
        }
    }

    public string SETTING_LANGUAGE;
    public bool languageSelected;
    public bool SETTING_MUSIC_ENABLED;
    public bool SETTING_SOUND_ENABLED;
    /// <summary>
    /// Default 1: in LevelSelectionWindow only the first level button of a world shows as unlocked.
    /// </summary>
    public int world1MaxUnlockedLevel;
    public int world2MaxUnlockedLevel;
    public int world3MaxUnlockedLevel;
    public int world4MaxUnlockedLevel;
    public int world5MaxUnlockedLevel;
    public int world6MaxUnlockedLevel;
    public int world7MaxUnlockedLevel;
    /// <summary>
    /// 3.6 × 1280 / 720 = 6.4 units. SceneAnimator scales its cover to twice this width.
    /// </summary>
    public float screenHalfWidth;
    public AudioSource menuMusic;
    public TMPro.TextMeshProFont secondaryFont;

    /// <summary>
    /// Awake fills this straight from the pref; only the premiumUnlocked setter stores it.
    /// </summary>
    private bool premium;
    private AudioSource clickSound;
    private TextLoader textLoader;

    /// <summary>
    /// Saved as soon as it is set.
    /// </summary>
    public bool premiumUnlocked
    {
        get { return this.premium; }
        set
        {
            this.premium = value;
            Utils.setPrefsBool("premiumUnlocked", value);
            PlayerPrefs.Save();
        }
    }

    private void Awake()
    {
        this.SETTING_LANGUAGE = PlayerPrefs.GetString("SETTING_LANGUAGE", "gb");
        this.languageSelected = Utils.getPrefsBool("languageSelected", 0);
        this.SETTING_MUSIC_ENABLED = Utils.getPrefsBool("SETTING_MUSIC_ENABLED", 1);
        this.SETTING_SOUND_ENABLED = Utils.getPrefsBool("SETTING_SOUND_ENABLED", 1);
        this.premium = Utils.getPrefsBool("premiumUnlocked", 0);
        this.world1MaxUnlockedLevel = PlayerPrefs.GetInt("world1MaxUnlockedLevel", 1);
        this.world2MaxUnlockedLevel = PlayerPrefs.GetInt("world2MaxUnlockedLevel", 1);
        this.world3MaxUnlockedLevel = PlayerPrefs.GetInt("world3MaxUnlockedLevel", 1);
        this.world4MaxUnlockedLevel = PlayerPrefs.GetInt("world4MaxUnlockedLevel", 1);
        this.world5MaxUnlockedLevel = PlayerPrefs.GetInt("world5MaxUnlockedLevel", 1);
        this.world6MaxUnlockedLevel = PlayerPrefs.GetInt("world6MaxUnlockedLevel", 1);
        this.world7MaxUnlockedLevel = PlayerPrefs.GetInt("world7MaxUnlockedLevel", 1);
        // Camera.main must exist at this point; if it does not, this line throws.
        this.screenHalfWidth = Camera.main.orthographicSize * Camera.main.aspect;
        // The texts file for the saved language must exist, or building the TextLoader throws.
        this.textLoader = new TextLoader(this.SETTING_LANGUAGE);

        this.menuMusic = gameObject.AddComponent<AudioSource>();
        this.menuMusic.clip = Resources.Load<AudioClip>("sounds/menuMusic");
        this.menuMusic.loop = true;
        this.clickSound = gameObject.AddComponent<AudioSource>();
        this.clickSound.clip = Resources.Load<AudioClip>("sounds/click");
        // Music starts only on wake. setMusicEnabled changes the flag and the pref but neither
        // starts nor stops menuMusic.
        if (this.SETTING_MUSIC_ENABLED)
        {
            this.menuMusic.Play();
        }
    }

    public TextLoader getTextLoader()
    {
        return this.textLoader;
    }

    /// <summary>
    /// Sets and saves the language, marks it as picked and loads its texts.
    /// </summary>
    public void reloadLanguage(string language)
    {
        this.SETTING_LANGUAGE = language;
        this.languageSelected = true;
        // The language is saved before its texts are loaded, so the choice stays stored even if
        // the TextLoader throws.
        PlayerPrefs.SetString("SETTING_LANGUAGE", language);
        Utils.setPrefsBool("languageSelected", true);
        PlayerPrefs.Save();
        this.textLoader = new TextLoader(language);
    }

    public void loadSecondaryFont(string fontName)
    {
        // The font is loaded from fonts/<fontName> under Resources; it is null when no such file
        // exists.
        this.secondaryFont = Resources.Load<TMPro.TextMeshProFont>("fonts/" + fontName);
    }

    public void playButtonClickSound()
    {
        if (this.SETTING_SOUND_ENABLED)
        {
            // Play starts the click from the beginning, even if it is already sounding.
            this.clickSound.Play();
        }
    }

    public void setMusicEnabled(bool enabled)
    {
        this.SETTING_MUSIC_ENABLED = enabled;
        Utils.setPrefsBool("SETTING_MUSIC_ENABLED", enabled);
        PlayerPrefs.Save();
    }

    public void setSoundEnabled(bool enabled)
    {
        this.SETTING_SOUND_ENABLED = enabled;
        Utils.setPrefsBool("SETTING_SOUND_ENABLED", enabled);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows the banner ad at that size and position.
    /// </summary>
    public void pokazBaner(admob.AdSize size, admob.AdPosition position)
    {
        admob.Admob.showBanner(size, position);
    }

    public void schowajBaner()
    {
        admob.Admob.hideBanner();
    }
}
