/*
 * Runs the game without a window. run registers the two scene builders with PlayerLoop, loads
 * scene 0 and runs one frame. It then turns each input line into Input state followed by one or
 * more frames of FRAME seconds. Named touches aim at a collider's centre by mapping its world
 * position through the main camera to screen pixels, the same mapping Camera.ScreenToWorldPoint
 * undoes. buildMenu and buildMap run while PlayerLoop is loading, so every component's Awake waits
 * until all the scene script fields below are filled.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the menu (scene 0) and the map (scene 1) as their scene files
/// would hold them, runs frames of 1/60 s and passes on the commands read from the input.
/// </summary>
public static class Example
{
    /// <summary>
    /// Every frame run here gets this as Time.deltaTime, about 0.0167 s.
    /// </summary>
    private const float FRAME = 1f / 60;
    /// <summary>
    /// The order sets the language button grid in buildMenu: entries 0 to 4 form the upper row and
    /// 5 to 9 the lower row. These names are also what the press and tap commands look for.
    /// </summary>
    private static readonly string[] LANGUAGES = { "gb", "pl", "ru", "sp", "de", "it", "tl", "fr", "tr", "po" };

    public static void Main()
    {
        run(Console.In);
    }

    /// <summary>
    /// Starts the game at scene 0 and runs the commands until the input ends or the game quits.
    /// </summary>
    public static void run(TextReader input)
    {
        // Float.Parse of command arguments and ToString("0.00") in show then use a dot whatever
        // the machine's culture is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Clears objects, scene builders, the quit flag, held input and cached PlayerPrefs, so a
        // second call to run starts as a fresh program would.
        PlayerLoop.reset();
        // With the camera's orthographicSize of 3.6, 720 pixels cover 7.2 units, so one unit is
        // 100 pixels.
        Screen.width = 1280;
        Screen.height = 720;
        PlayerLoop.registerScene(0, buildMenu);
        PlayerLoop.registerScene(1, buildMap);
        // Builds scene 0 at once and runs its deferred Awake calls; Start waits for the frame
        // below.
        PlayerLoop.loadScene(0);
        // Lets every script's Start run before the first command is read.
        PlayerLoop.runFrame(FRAME);
        string line;
        // Quit is checked before each read, so once Application.Quit runs no further line is
        // consumed.
        while (!PlayerLoop.quit && (line = input.ReadLine()) != null)
        {
            // Empty entries are removed, so a blank line gives an empty array and FirstOrDefault
            // returns null, which the first case ignores.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "press":
                    touch(true, words);
                    break;
                case "release":
                    touch(false, words);
                    break;
                // Two frames: the button goes down in the first and up in the second.
                case "tap":
                    touch(true, words);
                    touch(false, words);
                    break;
                case "drag":
                    // Both offsets are pixels from the screen middle. With fewer than two numbers,
                    // words[2] throws, and nothing here catches it.
                    drag(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "back":
                    // The key counts as down only for the next frame, because Input.endFrame
                    // clears it when that frame ends.
                    Input.pressKey(KeyCode.Escape);
                    PlayerLoop.runFrame(FRAME);
                    break;
                case "wait":
                    // The limit is parsed again on every pass. A wait of 0 runs no frame, any
                    // positive wait runs at least one, and wait 1 runs about 60 frames.
                    for (float waited = 0; waited < float.Parse(words[1]); waited += FRAME)
                    {
                        PlayerLoop.runFrame(FRAME);
                    }
                    break;
                case "show":
                    show();
                    break;
                default:
                    // The line is reported and skipped; reading goes on.
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    //---------------------------------
    // COMMANDS
    //---------------------------------

    private static Vector3 middle => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

    /// <summary>
    /// Finger down or up over the middle of the active collider of that name, or of the screen.
    /// </summary>
    private static void touch(bool pressed, string[] words)
    {
        // With no name given, the touch lands on the screen middle, (640, 360) at 1280x720.
        Vector3 screenPosition = middle;
        if (words.Length > 1)
        {
            // Takes the first object of that name that is active in the hierarchy and has an
            // enabled BoxCollider2D. Only the first BoxCollider2D of each object is looked at.
            BoxCollider2D collider = PlayerLoop.objects.Where(g => g.name == words[1] && g.activeInHierarchy)
                .Select(g => g.GetComponent<BoxCollider2D>()).FirstOrDefault(c => c != null && c.enabled);
            // No touch is set and no frame runs when nothing matches.
            if (collider == null)
            {
                Console.WriteLine("no active " + words[1]);
                return;
            }
            Camera camera = Camera.main;
            // 720 / (2 × 3.6) = 100 pixels a unit.
            float pixelsPerUnit = Screen.height / (2 * camera.orthographicSize);
            // Example: play sits at (0, -0.8) and the camera at the origin, so the touch goes to
            // (0 + 640, -80 + 360) = (640, 280).
            Vector3 fromCamera = collider.transform.position + collider.offset - camera.transform.position;
            screenPosition = new Vector3(fromCamera.x * pixelsPerUnit, fromCamera.y * pixelsPerUnit, 0) + middle;
        }
        Input.setTouch(pressed, screenPosition);
        PlayerLoop.runFrame(FRAME);
    }

    /// <summary>
    /// Touches the middle and then four more points, at 1/4, 2/4, 3/4 and the full offset, one
    /// frame each. It then releases at the end point, for six frames in all.
    /// </summary>
    private static void drag(float dx, float dy)
    {
        const int STEPS = 4;
        for (int step = 0; step <= STEPS; step++)
        {
            // Step 0 is at the middle: the press begins there, and later steps only move the held
            // finger.
            Input.setTouch(true, middle + new Vector3(dx * step / STEPS, dy * step / STEPS, 0));
            PlayerLoop.runFrame(FRAME);
        }
        Input.setTouch(false, middle + new Vector3(dx, dy, 0));
        PlayerLoop.runFrame(FRAME);
    }

    /// <summary>
    /// Prints the scene, the camera, each object active in the hierarchy with what it shows, the
    /// sounds playing and the banner.
    /// </summary>
    private static void show()
    {
        Camera camera = Camera.main;
        Console.WriteLine("scene " + PlayerLoop.scene);
        // There is no camera in a scene whose builder is missing.
        if (camera != null)
        {
            Console.WriteLine($"camera {number(camera.transform.position.x)} {number(camera.transform.position.y)} size {number(camera.orthographicSize)}");
        }
        // Objects print in creation order.
        foreach (GameObject gameObject in PlayerLoop.objects.Where(g => g.activeInHierarchy))
        {
            Transform transform = gameObject.transform;
            string line = $"  {gameObject.name} at {number(transform.position.x)} {number(transform.position.y)}";
            // Scale and rotation are printed only when they differ from 1 and 0.
            if (transform.localScale.x != 1) line += " scale " + number(transform.localScale.x);
            if (transform.eulerAngles.z != 0) line += $" rotation {transform.eulerAngles.z:0.0}";
            SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null && spriteRenderer.sprite != null) line += " sprite " + spriteRenderer.sprite.name;
            if (spriteRenderer != null && spriteRenderer.color.a != 1) line += " alpha " + number(spriteRenderer.color.a);
            TextMeshPro text = gameObject.GetComponent<TextMeshPro>();
            if (text != null)
            {
                // Newlines are escaped so each object stays on one output line. The font name is
                // empty when no font is set.
                line += $" text \"{text.text.Replace("\n", "\\n")}\" font {text.font?.name} {text.fontStyle} size {text.fontSize}";
            }
            if (gameObject.GetComponent<Animator>() != null) line += " animator";
            Console.WriteLine(line);
        }
        // Looks at every object that is not destroyed, including inactive ones. isPlaying already
        // requires a clip, so clip.name is never read from null.
        string[] sounds = PlayerLoop.objects.SelectMany(g => g.GetComponents<AudioSource>())
            .Where(a => a.isPlaying).Select(a => a.clip.name).ToArray();
        Console.WriteLine("sounds: " + string.Join(" ", sounds));
        Console.WriteLine("banner: " + (admob.Admob.bannerShown ? "shown " + admob.Admob.bannerPosition : "none"));
    }

    /// <summary>
    /// Two decimals, with -0 printed as 0.
    /// </summary>
    private static string number(float value)
    {
        // Adding 0f turns an exact -0 into +0, which then formats without a minus sign.
        return (value + 0f).ToString("0.00");
    }

    //---------------------------------
    // SCENES
    //---------------------------------

    private static GameObject add(string name, GameObject parent, float x, float y)
    {
        // The constructor registers the object with PlayerLoop, so it takes part in frames and in
        // show.
        GameObject gameObject = new GameObject(name);
        // With a null parent the object is a root, and roots are destroyed on the next scene load
        // unless kept.
        gameObject.transform.parent = parent?.transform;
        // In the stub the local position is added to the parent's position.
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    private static SpriteRenderer sprite(GameObject gameObject, Sprite sprite)
    {
        SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = sprite;
        return spriteRenderer;
    }

    /// <summary>
    /// A sprite of the given width and height 1 in units; show prints its name.
    /// </summary>
    private static Sprite blank(string name, float width = 1f)
    {
        return new Sprite(name, width, 1f);
    }

    /// <summary>
    /// The collider is centred on the object (offset zero), which is the point that touch aims at.
    /// </summary>
    private static GameObject button(string name, GameObject parent, float x, float y, float width = 1f, float height = 1f)
    {
        GameObject gameObject = add(name, parent, x, y);
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return gameObject;
    }

    private static TextMeshPro text(string name, GameObject parent, float x, float y, TextMeshProFont font)
    {
        TextMeshPro text = add(name, parent, x, y).AddComponent<TextMeshPro>();
        text.font = font;
        return text;
    }

    /// <summary>
    /// 3.6 half height gives a view 7.2 units tall and 12.8 wide at 1280x720.
    /// </summary>
    private static Camera camera()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.orthographicSize = 3.6f;
        return camera;
    }

    private static void buildMenu()
    {
        TextMeshProFont font = new TextMeshProFont { name = "default" };
        camera();
        // MenuScene's Awake is deferred until this builder returns, so the fields set below are
        // filled by then.
        MenuScene menu = add("MenuScene", null, 0, 0).AddComponent<MenuScene>();
        GameObject flag = button("flag", null, -2.5f, -3f);
        menu.flagSpriteRenderer = sprite(flag, null);
        menu.animFlag = flag.AddComponent<Animator>();
        // Each code must name a public field of MenuScene. Otherwise GetField returns null and
        // SetValue throws a NullReferenceException.
        foreach (string code in new[] { "gb", "pl", "es", "tl", "ru", "it", "de", "fr", "tr", "po" })
        {
            typeof(MenuScene).GetField(code).SetValue(menu, blank("flag_" + code));
        }

        menu.languagesWindow = add("languagesWindow", null, 0, 0);
        for (int i = 0; i < LANGUAGES.Length; i++)
        {
            // For i = 0 the button is at (-4, 2), i = 4 at (4, 2) and i = 5 at (-4, 1). Buttons
            // 1.6 units wide on a 2-unit grid leave gaps of 0.4.
            button(LANGUAGES[i], menu.languagesWindow, -4f + 2f * (i % 5), i < 5 ? 2f : 1f, 1.6f, .8f);
        }
        menu.selectLanguageText = text("selectLanguageText", menu.languagesWindow, 0, 2.8f, font);
        menu.creditsWindow = add("creditsWindow", null, 0, 0);
        menu.infoText = text("infoText", menu.creditsWindow, 0, 0, font);

        GameObject play = button("play", null, 0, -.8f, 3f, 1f);
        menu.playButton1 = sprite(play, null);
        menu.playButtonCollider = play.GetComponent<BoxCollider2D>();
        menu.sunTransform = add("sun", null, 4f, 1.5f).transform;
        sprite(menu.sunTransform.gameObject, blank("sun"));
        GameObject settings = button("settings", null, -5.5f, -3f);
        menu.animSettings = settings.AddComponent<Animator>();
        menu.animInfo = button("credit", null, -4f, -3f).AddComponent<Animator>();
        button("rate", null, -5.5f, 3.1f);
        button("share", null, -4f, 3.1f);

        // Music and sound are children at ±0.6, so they sit at (-0.6, 3.1) and (0.6, 3.1) in the
        // world and move with the bar.
        menu.settingsBar = add("settingsBar", null, 0, 3.1f);
        sprite(menu.settingsBar, blank("settingsBar", 2.4f));
        menu.musicON = blank("musicON");
        menu.musicOFF = blank("musicOFF");
        menu.soundON = blank("soundON");
        menu.soundOFF = blank("soundOFF");
        // Both renderers start with the ON sprites.
        menu.musicRenderer = sprite(button("music", menu.settingsBar, -.6f, 0), menu.musicON);
        menu.soundRenderer = sprite(button("sound", menu.settingsBar, .6f, 0), menu.soundON);

        menu.exitWindow = add("exitWindow", null, 0, 0);
        menu.exitWindowScript = menu.exitWindow.AddComponent<ExitWindow>();
        menu.exitWindowScript.exitText = text("exitText", menu.exitWindow, 0, -1f, font);
        button("exit", menu.exitWindow, -2f, -2f, 2f, .8f);
        button("continue", menu.exitWindow, 2f, -2f, 2f, .8f);
    }

    /// <summary>
    /// The collider is 2 by 1.2, the sprite 2 units wide, and the label sits 0.8 below the centre.
    /// The label comes back through out so the caller can store it in its MapScene field.
    /// </summary>
    private static WorldTextButton world(GameObject worldsLayer, string name, float x, float y, TextMeshProFont font, out TextMeshPro label)
    {
        GameObject gameObject = button(name, worldsLayer, x, y, 2f, 1.2f);
        sprite(gameObject, blank(name, 2f));
        label = text(name + "Text", gameObject, 0, -.8f, font);
        return gameObject.AddComponent<WorldTextButton>();
    }

    private static void buildMap()
    {
        TextMeshProFont font = new TextMeshProFont { name = "default" };
        // MapScene, the zoom Animator and the camera share one object. Back, more, popup and the
        // level window are children of it, so they keep their place on screen when the camera
        // moves.
        GameObject camera = Example.camera().gameObject;
        MapScene map = camera.AddComponent<MapScene>();
        Animator zoom = camera.AddComponent<Animator>();
        // After the stub's one clip of 1 s (60 frames), onZoomAnimationFinished is called once on
        // every MonoBehaviour of the camera object.
        zoom.clipEndEvent = "onZoomAnimationFinished";

        map.worldsLayer = add("worldsLayer", null, 0, 0);
        // Worlds span x from -4 to 14. With the camera at x 0 and a half width of 6.4, those past
        // 6.4 start out of view.
        map.mountains = world(map.worldsLayer, "mountains", -4f, -2f, font, out map.mountainsText);
        map.docks = world(map.worldsLayer, "docks", -3f, 2f, font, out map.docksText);
        map.city = world(map.worldsLayer, "city", 3f, -2f, font, out map.cityText);
        map.snowland = world(map.worldsLayer, "snowland", 4f, 2f, font, out map.snowlandText);
        map.forest = world(map.worldsLayer, "forest", 9f, -2f, font, out map.forestText);
        // The object is named hard, and a touch command must use that name.
        map.hardcore = world(map.worldsLayer, "hard", 10f, 2f, font, out map.hardcoreText);
        map.premium = world(map.worldsLayer, "premium", 13f, -2f, font, out map.premiumText);
        map.bonus = world(map.worldsLayer, "bonus", 14f, 2f, font, out map.bonusText);
        map.bonusInfoText = text("bonusInfoText", map.bonus.gameObject, 0, .8f, font);

        map.backButton = button("back", camera, 0, 3f, 1.2f);
        sprite(map.backButton, blank("back", 1.2f));
        map.moreLevels = button("more", camera, -5.5f, 3f, 1.5f);
        map.popup = add("popup", camera, 0, 0);
        // Inactive objects are skipped by show, touch, Raycast and the frame loop until they are
        // activated.
        map.popup.SetActive(false);

        LevelSelectionWindow window = add("levelSelectionWindow", camera, 0, 0).AddComponent<LevelSelectionWindow>();
        map.levelSelectionWindow = window;
        // Its children are inactive in the hierarchy too, so close and the level buttons cannot be
        // hit while it is hidden.
        window.gameObject.SetActive(false);
        window.worldNameText = text("worldNameText", window.gameObject, 0, 2.5f, font);
        button("close", window.gameObject, 5f, -2.8f);
        window.levels = add("levels", window.gameObject, 0, 0);
        window.levelUnlocked = blank("levelUnlocked");
        window.levelLocked = blank("levelLocked");
        // Creates level1 to level10 at local x -4.5 to 4.5, one unit apart, with no sprite until
        // displayLevels sets one.
        window.levelButtons = Enumerable.Range(1, 10)
            .Select(level => sprite(add("level" + level, window.levels, -5.5f + level, 0), null)).ToArray();
        window.bonusContent = add("bonusContent", window.gameObject, 0, 0);
        sprite(window.bonusContent, blank("bonusContent"));
    }
}
