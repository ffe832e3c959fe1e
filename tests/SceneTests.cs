/*
 * These tests drive the example game by joining text commands into lines for Example.run and
 * capturing what it writes to the console. The output is then cut into the blocks printed by each
 * "show" command, and the tests assert on the lines in those blocks. The constructor wipes
 * PlayerPrefs and the store's paid flag, so each test begins as a first start. Several play calls
 * in one test share the prefs written by earlier calls, which is how a restart of the game is
 * modelled. inMap prepends the commands that pass the language window and move from the menu to
 * the map.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu and map jobs, driven through the example's scenes and commands from cleared
/// PlayerPrefs; each run of the example is a start of the game.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// Tapping play starts a fade, and waiting 0.6 seconds lets it finish.
    /// playAndSettingsFadeAndLoadTheirScenes shows that scene 1 is loaded by then.
    /// </summary>
    private static readonly string[] TO_MAP = { "tap play", "wait 0.6" };

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one.
    /// </summary>
    public SceneTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // The purchase tests set this flag, so clearing it here keeps a paid answer from leaking
        // into later tests.
        store.Store.answersPaid = false;
    }

    /// <summary>
    /// Console.Out is swapped for a StringWriter and put back in finally, even if the run throws,
    /// so later tests don't keep writing into this buffer.
    /// </summary>
    private static string play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Example.run(new StringReader(string.Join("\n", commands)));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// What each show printed, from its scene line on.
    /// </summary>
    private static string[] shows(string output)
    {
        // The leading newline lets a "scene " at the very start of the output still match. Skip(1)
        // drops whatever was printed before the first show. For example "log\nscene 0\na\nscene
        // 1\nb" gives ["0\na", "1\nb"], so each block starts with its scene number.
        return ("\n" + output).Split("\nscene ").Skip(1).ToArray();
    }

    /// <summary>
    /// On a first start the language window stays open until a language is picked, so the flag and
    /// a language code are tapped before going to the map.
    /// </summary>
    private static string[] inMap(string language, params string[] commands)
    {
        return new[] { "tap flag", "tap " + language }.Concat(TO_MAP).Concat(commands).ToArray();
    }

    [Fact]
    public void firstStartForcesTheLanguageWindow()
    {
        // With the language window forced open, no scene is loaded. The window's entries are still
        // listed, and back opens the exit dialog, with its banner, instead of closing the window.
        string output = play("tap play", "tap settings", "tap credit", "tap flag", "tap music", "tap sound", "back", "show");
        string show = shows(output).Single();
        Assert.Contains("no active play", output);
        Assert.DoesNotContain("LoadScene", output);
        Assert.Contains("  gb at", show);
        Assert.DoesNotContain("infoText", show);
        Assert.Contains("sprite musicOFF", show);
        Assert.Contains("sprite soundOFF", show);
        Assert.Contains("exitText", show);
        Assert.Contains("banner: shown TOP_CENTER", show);
    }

    [Fact]
    public void pickedLanguageChangesTheMenuAndSurvivesARestart()
    {
        // Block 0 is the exit dialog in Polish. Block 1 comes after picking German and reopening
        // the flag window. Block 2 is the exit dialog again after back closes the window, now in
        // German with its own font.
        string[] picked = shows(play("tap pl", "back", "show", "back", "tap flag", "tap de", "tap flag", "show", "tap flag", "back", "show"));
        Assert.Contains("exitText at 0.00 -1.00 text \"Czy chcesz wyjść?\" font default", picked[0]);
        Assert.Contains("play at 0.00 -0.80 sprite pl1", picked[0]);
        Assert.Contains("selectLanguageText at 0.00 2.80 text \"Sprache wählen\"", picked[1]);
        Assert.Contains("flag at -2.50 -3.00 sprite flag_de", picked[1]);
        Assert.Contains("play at 0.00 -0.80 sprite de1", picked[1]);
        Assert.Contains("exitText at 0.00 -1.00 text \"Willst du das Spiel verlassen?\" font de", picked[2]);

        // A second play call keeps the saved prefs, so this is a restart: there is no language
        // window and German is still in use.
        string restarted = shows(play("back", "show")).Single();
        Assert.DoesNotContain("  gb at", restarted);
        Assert.Contains("sprite flag_de", restarted);
        Assert.Contains("sprite de1", restarted);
        Assert.Contains("text \"Willst du das Spiel verlassen?\" font de", restarted);
    }

    [Fact]
    public void musicAndSoundToggleAndSurviveARestart()
    {
        // The "sounds:" line lists what is playing. With music off only the click plays, and after
        // sound is turned off and 0.3 seconds pass, the list is empty.
        string[] toggled = shows(play("tap gb", "tap music", "show", "tap sound", "wait 0.3", "show"));
        Assert.Contains("sprite musicOFF", toggled[0]);
        Assert.Contains("sounds: click\n", toggled[0]);
        Assert.Contains("sprite soundOFF", toggled[1]);
        Assert.Contains("sounds: \n", toggled[1]);

        // Both switches stay off across a restart, and turning them back on brings back the menu
        // music and the click.
        string[] restarted = shows(play("show", "tap sound", "tap music", "show"));
        Assert.Contains("sprite musicOFF", restarted[0]);
        Assert.Contains("sprite soundOFF", restarted[0]);
        Assert.Contains("sounds: \n", restarted[0]);
        Assert.Contains("sounds: menuMusic click\n", restarted[1]);
    }

    [Fact]
    public void creditsOpenOnAPressAndCloseOnTheNext()
    {
        // A bare press and release, with no button named, closes the credits window.
        string[] credits = shows(play("tap gb", "tap credit", "show", "press", "release", "show"));
        Assert.Contains("infoText at 0.00 0.00 text \"Version 1.5.3\\nProduction", credits[0]);
        Assert.DoesNotContain("infoText", credits[1]);
    }

    [Fact]
    public void backClosesTheTopWindowOrOpensTheExitDialog()
    {
        // The blocks are: the flag window closed by back, the credits closed by back without an
        // exit dialog, the exit dialog opened, then the dialog closed by back and by continue. The
        // last "tap exit" quits before its show prints, so there are five blocks.
        string[] backs = shows(play("tap gb", "tap flag", "back", "show", "tap credit", "back", "show",
            "back", "show", "back", "show", "back", "tap continue", "show", "back", "tap exit", "show"));
        Assert.Equal(5, backs.Length);
        Assert.DoesNotContain("  gb at", backs[0]);
        Assert.DoesNotContain("infoText", backs[1]);
        Assert.DoesNotContain("exitText", backs[1]);
        Assert.Contains("exitText", backs[2]);
        Assert.Contains("banner: shown TOP_CENTER", backs[2]);
        foreach (string closed in backs.Skip(3))
        {
            Assert.DoesNotContain("exitText", closed);
            Assert.Contains("banner: none", closed);
        }
        // Exiting ends the output with Quit, and the show after it prints nothing. Carriage
        // returns are stripped so the check holds on either kind of line ending.
        Assert.EndsWith("Quit\n", play("tap gb", "back", "tap exit", "show").Replace("\r", ""));
    }

    [Fact]
    public void playAndSettingsFadeAndLoadTheirScenes()
    {
        // Pressing play swaps in the pressed sprite. Releasing it starts a full-screen blank
        // SceneAnimator while still in scene 0, and 0.6 seconds later scene 1 is showing.
        string[] played = shows(play("tap gb", "press play", "show", "release play", "show", "wait 0.6", "show"));
        Assert.Contains("play at 0.00 -0.80 sprite gb2", played[0]);
        Assert.StartsWith("0\n", played[1]);
        Assert.Contains("SceneAnimator at 0.00 0.00 scale 12.80 sprite blank", played[1]);
        Assert.StartsWith("1\n", played[2]);

        string settings = play("tap gb", "tap settings", "wait 0.6", "show");
        Assert.Contains("LoadScene 3", settings);
        Assert.StartsWith("3\n", shows(settings).Single());
    }

    [Fact]
    public void rateOpensTheStorePageAndShareSharesIt()
    {
        // Rate and share both print the same store page link.
        string output = play("tap gb", "tap rate", "tap share");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.zenmevio.constructioncity2\n", output);
        Assert.Contains("ShareLink https://play.google.com/store/apps/details?id=com.zenmevio.constructioncity2\n", output);
    }

    [Fact]
    public void sunTurnsFifteenDegreesASecond()
    {
        // The rotation is read from the sun line of each block. One second apart the angles differ
        // by 15, within a tolerance of 0.3.
        float[] angles = shows(play("show", "wait 1", "show"))
            .Select(show => float.Parse(Regex.Match(show, "sun at .* rotation ([0-9.]+)").Groups[1].Value)).ToArray();
        Assert.Equal(15f, angles[1] - angles[0], .3f);
    }

    [Fact]
    public void mapStartsInTheChosenLanguageAndEndsItsZoom()
    {
        // Right after loading, the camera still carries its animator. One second later the camera
        // line ends after its position, while the size stays 3.60.
        string[] tagalog = shows(play(inMap("tl", "show", "wait 1", "show")));
        Assert.StartsWith("1\ncamera 0.00 0.00 size 3.60\n  GameManager", tagalog[0]);
        Assert.Contains("Main Camera at 0.00 0.00 animator", tagalog[0]);
        Assert.Contains("mountainsText at -4.00 -2.80 text \"Kabundukan\" font tl Bold", tagalog[0]);
        Assert.Contains("premiumText at 13.00 -2.80 text \"Premium\" font tl Bold", tagalog[0]);
        Assert.Contains("back at 5.55 3.00", tagalog[0]);
        Assert.Contains("Main Camera at 0.00 0.00\n", tagalog[1]);
        Assert.Contains("size 3.60", tagalog[1]);

        // Russian and Spanish texts use their own fonts, styles and sizes.
        string russian = shows(play(inMap("ru", "show"))).Single();
        Assert.Contains("bonusInfoText at 14.00 2.80 text \"Дополнительные уровни\" font russia Normal size 5", russian);
        string spanish = shows(play(inMap("sp", "show"))).Single();
        Assert.Contains("cityText at 3.00 -2.80 text \"Ciudad\" font espana Normal size 10", spanish);
    }

    [Fact]
    public void dragMovesTheCameraWithinItsRange()
    {
        // The second line of each block is the camera line. Read together, the three results give
        // a drag of 100 units moving the camera 1 world unit the other way, clamped to x from 0 to
        // 7.60 and y from 0 to 3.00. So -1000 -500 clamps at 7.60 3.00, then 300 200 moves it by
        // -3 and -2 to 4.60 1.00, and 2000 2000 clamps at 0 0.
        string[] cameras = shows(play(inMap("gb", "drag -1000 -500", "show", "drag 300 200", "show", "drag 2000 2000", "show")))
            .Select(show => show.Split('\n')[1]).ToArray();
        Assert.Equal(new[] { "camera 7.60 3.00 size 3.60", "camera 4.60 1.00 size 3.60", "camera 0.00 0.00 size 3.60" }, cameras);
    }

    [Fact]
    public void worldButtonsPressAndOpenTheirLevels()
    {
        // World 3 is the city, the third world tapped below, so its levels 1 to 3 show as unlocked
        // and level 4 as locked.
        PlayerPrefs.SetInt("world3MaxUnlockedLevel", 3);
        PlayerPrefs.Save();
        // A pressed world button is scaled to 0.9. Pressing another button puts the first back to
        // plain. Releasing on hard opens the Hardcore level window, and back closes it again, back
        // to the map.
        string[] pressed = shows(play(inMap("gb", "press mountains", "show", "press city", "wait 0.2", "show", "release",
            "press hard", "show", "release hard", "show", "back", "show")));
        Assert.Matches("mountains at -4.00 -2.00 scale 0\\.9", pressed[0]);
        Assert.Contains("mountains at -4.00 -2.00 sprite", pressed[1]);
        Assert.Matches("hard at 10.00 2.00 scale 0\\.9", pressed[2]);
        Assert.Contains("worldNameText at 0.00 2.50 text \"Hardcore\"", pressed[3]);
        Assert.DoesNotContain("worldNameText", pressed[4]);
        Assert.Contains("mountains at", pressed[4]);

        string[] worlds = { "mountains", "docks", "city", "snowland", "forest" };
        // Each world is opened, shown and closed in turn, and bonus is opened last.
        string[] opened = shows(play(inMap("gb", worlds.SelectMany(world => new[] { "tap " + world, "show", "tap close" })
            .Concat(new[] { "tap bonus", "show" }).ToArray())));
        Assert.Equal(new[] { "Mountains", "Docks", "City", "Snowland", "Forest", "Bonus" },
            opened.Select(show => Regex.Match(show, "worldNameText .* text \"(\\w+)\"").Groups[1].Value));
        Assert.Contains("level1 at -4.50 0.00 sprite levelUnlocked\n  level2 at -3.50 0.00 sprite levelLocked", opened[0]);
        Assert.Contains("level3 at -2.50 0.00 sprite levelUnlocked\n  level4 at -1.50 0.00 sprite levelLocked", opened[2]);
        // The bonus window shows its own content instead of numbered levels.
        Assert.Contains("bonusContent", opened[5]);
        Assert.DoesNotContain("level1", opened[5]);
    }

    [Fact]
    public void premiumOpensOnlyOncePaid()
    {
        // When the store answers unpaid, the level window for premium does not open.
        string unpaid = play(inMap("gb", "tap premium", "show"));
        Assert.Contains("purchase premium: unpaid", unpaid);
        Assert.DoesNotContain("levelSelectionWindow", shows(unpaid).Last());

        store.Store.answersPaid = true;
        // A paid answer logs the unlock and opens the premium level window.
        string paid = play(inMap("gb", "tap premium", "show"));
        Assert.Contains("purchase premium: paid\nDebug.Log: premium unlocked!", paid);
        Assert.Contains("worldNameText at 0.00 2.50 text \"Premium\"", shows(paid).Last());

        store.Store.answersPaid = false;
        // Once paid, the unlock is kept in prefs, so a restart with the store flag cleared opens
        // premium without asking the store again.
        string restarted = play(inMap("gb", "tap premium", "show"));
        Assert.DoesNotContain("purchase", restarted);
        Assert.Contains("worldNameText at 0.00 2.50 text \"Premium\"", shows(restarted).Last());
    }

    [Fact]
    public void backButtonAndBackKeyReturnToTheMenuAndMoreOpensItsPage()
    {
        // More prints the winter store page. The on-screen back button and then the back key each
        // return to scene 0 after 1.2 seconds, so two LoadScene 0 lines are expected.
        string output = play(inMap("gb", "tap more", "tap back", "wait 1.2", "show", "tap play", "wait 0.6", "back", "wait 1.2", "show"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.zenmevio.constructioncity2.winter", output);
        Assert.Equal(new[] { "0", "0" }, shows(output).Select(show => show.Split('\n')[0]));
        Assert.Equal(3, Regex.Matches(output, "LoadScene 0").Count + 1);
    }
}
