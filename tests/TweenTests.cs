/*
 * These tests check the tween modifiers against their end values and listener events, the ease
 * curves at chosen points, and stepping modifiers through CustomMonoBehaviour with a set frame
 * time. They also cover the call order of FastAction and the PlayerPrefs helpers in Utils,
 * including under a decimal-comma culture. The assembly attribute turns off parallel tests for the
 * whole assembly. Both test classes change shared state (PlayerPrefs, Console.Out, CurrentCulture
 * and the static store flag), so running them at once would mix their results.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TweenTests
{
    /// <summary>
    /// Records the order of start and finish events so repeated notifications show up.
    /// </summary>
    private class Listener : IModifierListener
    {
        public readonly List<string> events = new List<string>();
        public void onModifierStarted(BaseModifier modifier) => events.Add("started");
        public void onModifierFinished(BaseModifier modifier) => events.Add("finished");
    }

    [Fact]
    public void modifiersReachTheirEndValuesAndTellTheirListener()
    {
        GameObject gameObject = new GameObject("target");
        SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        Image image = gameObject.AddComponent<Image>();
        // Reading the arguments as duration, start and end fits every modifier in these tests:
        // here the scale goes from 1 to 3 over one second.
        ScaleModifier scale = new ScaleModifier(gameObject.transform, 1f, 1f, 3f, EaseElasticOut.getInstance);
        Listener listener = new Listener();
        scale.addModifierListener(listener);

        // Half a second in, elastic out overshoots to 1 + 1/64, so x is 1 + 2 × 1.015625 =
        // 3.03125, past the end value.
        scale.onUpdate(.5f);
        Assert.Equal(1f + 2f * EaseElasticOut.getInstance.getPercentage(.5f, 1f), gameObject.transform.localScale.x, 4);
        Assert.False(scale.isFinished());
        // The total of 1.2 seconds passes the duration, so the scale lands exactly on 3 and
        // finishes. z stays 1.
        scale.onUpdate(.7f);
        Assert.Equal(new Vector3(3f, 3f, 1f), gameObject.transform.localScale);
        Assert.True(scale.isFinished());
        // An update after finishing adds no further events.
        scale.onUpdate(.5f);
        Assert.Equal(new[] { "started", "finished" }, listener.events);

        // Reset restarts the modifier from 3 to 2 over one second, and it reports start and finish
        // a second time.
        scale.reset(1f, 3f, 2f);
        scale.onUpdate(1f);
        Assert.Equal(2f, gameObject.transform.localScale.x);
        Assert.Equal(new[] { "started", "finished", "started", "finished" }, listener.events);

        // Unlike ScaleModifier, the 3D variant sets z as well.
        new ScaleModifier3D(gameObject.transform, 1f, 1f, .5f).onUpdate(1f);
        Assert.Equal(new Vector3(.5f, .5f, .5f), gameObject.transform.localScale);
        new AlphaModifier(spriteRenderer, 1f, 1f, .25f).onUpdate(1f);
        Assert.Equal(.25f, spriteRenderer.color.a);
        // One second of a two-second fill from 0 to 1 gives 0.5.
        new ImageFillModifier(image, 2f, 0f, 1f).onUpdate(1f);
        Assert.Equal(.5f, image.fillAmount);
    }

    [Fact]
    public void moveXModifierKeepsYAndZ()
    {
        GameObject gameObject = new GameObject("mover");
        gameObject.transform.position = new Vector3(1f, 2f, 3f);
        // Only x moves from 1 to 5. y and z keep their starting 2 and 3.
        new MoveXModifier(gameObject.transform, 1f, 1f, 5f).onUpdate(1f);
        Assert.Equal(new Vector3(5f, 2f, 3f), gameObject.transform.position);
    }

    [Fact]
    public void customMonoBehaviourStepsOnlyWhatIsRegistered()
    {
        GameObject gameObject = new GameObject("stepper");
        CustomMonoBehaviour behaviour = gameObject.AddComponent<CustomMonoBehaviour>();
        Image first = gameObject.AddComponent<Image>(), second = gameObject.AddComponent<Image>();
        ImageFillModifier firstFill = new ImageFillModifier(first, 1f, 0f, 1f);
        ImageFillModifier secondFill = new ImageFillModifier(second, 1f, 0f, 1f);
        // The frame time is set to 0.25, so each updateModifiers call advances a one-second fill
        // by 0.25.
        PlayerLoop.runFrame(.25f);

        // Unregistering something that was never registered returns false.
        Assert.False(behaviour.unregisterModifier(firstFill));
        behaviour.registerModifier(firstFill);
        behaviour.registerModifier(secondFill);
        behaviour.updateModifiers();
        Assert.Equal(.25f, first.fillAmount);
        Assert.Equal(.25f, second.fillAmount);

        // After unregistering, the first fill stays at 0.25 while the second goes on to 0.5.
        Assert.True(behaviour.unregisterModifier(firstFill));
        behaviour.updateModifiers();
        Assert.Equal(.25f, first.fillAmount);
        Assert.Equal(.5f, second.fillAmount);

        // After clearing, an update changes nothing.
        behaviour.clearModifiers();
        behaviour.updateModifiers();
        Assert.Equal(.5f, second.fillAmount);
    }

    [Fact]
    public void easesAtTheirEndsAndInside()
    {
        IEaseFunction[] eases = { EaseLinear.getInstance, EaseElasticIn.getInstance, EaseElasticOut.getInstance, EaseElasticInOut.getInstance };
        foreach (IEaseFunction ease in eases)
        {
            // Every ease gives 0 at the start and 1 at the end of a two-second span.
            Assert.Equal(0f, ease.getPercentage(0f, 2f), 1e-5f);
            Assert.Equal(1f, ease.getPercentage(2f, 2f), 1e-5f);
        }
        // Linear at 0.5 of 2 seconds is 0.25.
        Assert.Equal(.25f, EaseLinear.getInstance.getPercentage(.5f, 2f));
        Assert.Equal(-1f / 64, EaseElasticIn.getInstance.getPercentage(.5f, 1f), 1e-5f);
        Assert.Equal(1f + 1f / 64, EaseElasticOut.getInstance.getPercentage(.5f, 1f), 1e-5f);
        Assert.Equal(-1f / 128, EaseElasticInOut.getInstance.getPercentage(.25f, 1f), 1e-5f);
        Assert.Equal(1f + 1f / 128, EaseElasticInOut.getInstance.getPercentage(.75f, 1f), 1e-5f);
    }

    [Fact]
    public void fastActionCallsInOrderOnceEachAndNotRemoved()
    {
        List<string> calls = new List<string>();
        System.Action first = () => calls.Add("first"), second = () => calls.Add("second"), third = () => calls.Add("third");
        FastAction action = new FastAction();
        // Adding second twice keeps one entry in its first place. Removing third drops it, and
        // removing a lambda that was never added does nothing, so only second then first run.
        action.Add(second);
        action.Add(first);
        action.Add(second);
        action.Add(third);
        action.Remove(third);
        action.Remove(() => calls.Add("never added"));
        action.Call();
        Assert.Equal(new[] { "second", "first" }, calls);

        FastAction<string> withArgument = new FastAction<string>();
        System.Action<string> add = calls.Add;
        // The same delegate added twice runs once. After Remove, the second Call runs nothing.
        withArgument.Add(add);
        withArgument.Add(add);
        withArgument.Call("argument");
        withArgument.Remove(add);
        withArgument.Call("removed");
        Assert.Equal(new[] { "second", "first", "argument" }, calls);
    }

    [Fact]
    public void prefsBoolAndVector3RoundTripsAndDefaults()
    {
        PlayerPrefs.DeleteAll();
        // With no stored key the default is used: 1 reads as true and 2 as false.
        Assert.True(Utils.getPrefsBool("flag", 1));
        Assert.False(Utils.getPrefsBool("flag", 2));
        Utils.setPrefsBool("flag", false);
        Assert.False(Utils.getPrefsBool("flag", 1));
        Utils.setPrefsBool("flag", true);
        Assert.True(Utils.getPrefsBool("flag", 0));

        Assert.Equal(new Vector3(1f, 2f, 3f), Utils.getPrefsVector3("position", new Vector3(1f, 2f, 3f)));
        // A saved vector reads back unchanged instead of the default.
        Utils.setPrefsVector3("position", new Vector3(-1.5f, 0f, 7.25f));
        Assert.Equal(new Vector3(-1.5f, 0f, 7.25f), Utils.getPrefsVector3("position", Vector3.one));

        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma. The default and the round trip must still
        // give the same vector under it.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Assert.Equal(new Vector3(.5f, 1f, 2f), Utils.getPrefsVector3("decimal comma", new Vector3(.5f, 1f, 2f)));
            Utils.setPrefsVector3("position", new Vector3(-1.5f, 0f, 7.25f));
            Assert.Equal(new Vector3(-1.5f, 0f, 7.25f), Utils.getPrefsVector3("position", Vector3.one));
        }
        finally
        {
            // The culture is restored in finally so other tests keep the original one.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }
}
