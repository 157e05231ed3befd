/*
 * Tests drive the game end to end through the static Game helpers: they launch it, find objects by
 * path, tap, send keys and messages, and wait. They then check animator triggers, component
 * states, stored preferences and the engine log. The cases cover the splash tap and the
 * level-entry transition, key bindings with and without an EventSystem, the main UI's timed
 * auto-close, and whether the sound-off setting survives a relaunch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using static Game;

public class StartTests
{
    [Fact]
    public void Splash_GoesOnATap_AndTheInTransitionSwitchesScene()
    {
        Launch();
        // This is checked right after launch, before the splash is tapped.
        Assert.All(Find("TransitionOut").GetComponentsInChildren<Animator>(), a => Assert.Contains("Out", a.triggers));
        Assert.Equal("Tap to play", Text("Splash"));
        Tap("Splash");
        Assert.Null(Find("Splash"));
        Tap("UI/Worlds/Sequence/World 1/Levels/1");
        // The tiles are captured before waiting, so the same animators are checked once 0.3
        // seconds have passed.
        var tiles = Find("TransitionIn").GetComponentsInChildren<Animator>();
        Wait(0.3f);
        Assert.All(tiles, a => Assert.Contains("In", a.triggers));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ToggleKey_DrivesAToggleAButtonAndAnEventTrigger()
    {
        // Coins start at 1 here, so the check after pressing H can show a drop to 0.
        Launch(() => GameController.coins = 1);
        Player.Key("S");
        Assert.False(Find("Canvas/Sound").GetComponent<Toggle>().isOn);
        Assert.Equal(0, Pref("Sound"));
        GameController.LoadLevel(0, "World 1", 2);
        Wait(1);
        Player.Key("H");
        Assert.Equal(0, GameController.coins);
        Player.Key("Escape");
        Assert.True(Active("UI/MenuDialog"));
        // With the EventSystem off, the same Escape key is expected to report ignored input
        // instead of acting.
        InGameController.Instance.SwitchEventSystem(false);
        Assert.Equal("No EventSystem: input ignored", Player.Key("Escape"));
    }

    [Fact]
    public void MainUI_AutoClosesOnceAfterFiveSeconds_AndSwitchesScrolling()
    {
        Launch();
        var animator = Find("UI").GetComponent<Animator>();
        // AutoClose is sent twice. At 4.5 seconds no "Menu" trigger may exist yet, and at 5.5
        // seconds exactly one must, so the close fires once.
        Player.Send("UI", "AutoClose");
        Player.Send("UI", "AutoClose");
        Wait(4.5f);
        Assert.DoesNotContain("Menu", animator.triggers);
        Wait(1);
        Assert.Single(animator.triggers, "Menu");
        Player.Send("UI", "SwitchScrolling", "false");
        Assert.False(Find("UI/Worlds").GetComponent<ScrollRect>().enabled);
        Assert.False(Find("UI/Worlds").GetComponent<ScrollSnap>().enabled);
    }

    [Fact]
    public void SoundOff_IsKeptAndSilent()
    {
        Launch();
        Tap("Canvas/Sound");
        // The relaunch keeps preferences, so the toggle reflects the earlier tap.
        Launch(keepPrefs: true);
        Assert.False(Find("Canvas/Sound").GetComponent<Toggle>().isOn);
        Tap("UI/Worlds/Sequence/World 1/Levels/1");
        Wait(1);
        Tap("UI/Hint");
        // Nothing in the engine log may start with "Sound " after the hint tap.
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("Sound "));
    }
}
