/*
 * Plays levels of both modes through Play and the Game helpers: sequence levels by dragging tiles
 * into slots, influence levels by tapping elements. Hints, rewarded and interstitial ads,
 * tutorials, the menu dialog and the rollover into the next world are covered too. Each test
 * starts from a fresh launch, with prefs where given, and checks PlayerPrefs keys, Engine.log
 * lines, animator triggers and active states. Waits after loads and inputs let timed steps finish
 * before the next check. The last two tests walk all 45 levels of one mode through Next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game;

public class PlayTests
{
    [Fact]
    public void SequenceLevel_DragSwapMissSolveThenNextWithTheCameraFollowing()
    {
        Play(0, "World 1", 2);
        Wait(0.5f);
        // First, a is dropped into b's slot. Then b is dropped onto a: b takes its own slot and a
        // moves to b's former nest, a swap.
        var (a, b) = (Tiles[1], Tiles[2]);
        var nestOfB = b.nest;
        Drag(a, Slot(b.id));
        Assert.Equal(Slot(b.id).gameObject, a.nest);
        Drag(b, a);
        Assert.Equal(Slot(b.id).gameObject, b.nest);
        Assert.Equal(nestOfB, a.nest);
        // Dropping onto the canvas misses, so a stays where it was and the wrong-placement sound
        // is logged.
        Drag(a, Find("Canvas").transform);
        Assert.Equal(nestOfB, a.nest);
        Assert.True(Logged("Sound ElementPlacedWrong (0.3)"));
        Assert.False(Logged("Sound LevelFinish (1)"));
        // The last correct drop wins the level: every tile locks, the level is marked passed, the
        // next one opens and the WinScreen trigger fires.
        Drag(a, Slot(a.id));
        Assert.True(Logged("Sound LevelFinish (1)"));
        Assert.All(Tiles, t => Assert.True(t.isStatic));
        Assert.Equal(1, Pref(Passed(0, "World 1", 2)));
        Assert.Equal(1, Pref(Open(0, "World 1", 3)));
        Assert.Contains("WinScreen", Find("UI").GetComponent<Animator>().triggers);
        Tap("UI/Next");
        Wait(3);
        // Next loads level 3, placed at x 450, and the camera follows it there.
        Assert.Equal(450, CurrentLevel.transform.localPosition.x);
        Assert.Equal(("World 1", 3), (GameController.worldId, GameController.levelId));
        Assert.Equal(450, Find("Main Camera").transform.position.x, 0);
    }

    [Fact]
    public void SequenceTutorial_PointsAtEachStepAndRepeatsAMisplacedOne()
    {
        // The helper starts at the first tile's nest while the second tile stays locked. A
        // misplaced drop moves the helper to the slot the tile landed in and leaves the tile
        // movable.
        Play(0, "World 1", 1);
        Wait(0.5f);
        var tutorial = Find("Canvas/TutorialHelper").transform;
        var (first, second) = (Tiles[1], Tiles[2]);
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.Equal(first.nest.transform.position, tutorial.position);
        Assert.True(second.isStatic);
        Drag(first, Slot(second.id));
        Wait(0.5f);
        Assert.Equal(Slot(second.id).transform.position, tutorial.position);
        Assert.False(first.isStatic);
        // A correct drop locks the tile and moves the helper to the second tile's nest. Placing
        // that tile hides the helper and passes the level.
        Drag(first, Slot(first.id));
        Wait(0.5f);
        Assert.Equal(second.nest.transform.position, tutorial.position);
        Assert.True(first.isStatic);
        Drag(second, Slot(second.id));
        Wait(0.5f);
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.Equal(1, Pref(Passed(0, "World 1", 1)));
    }

    [Fact]
    public void InfluenceLevel_TapSwitchesSelfAndSiblingsWithShadows_SolveAndRestart()
    {
        Play(1, "World 1", 2);
        var first = Element(Hints[0]);
        // Records every element's on/off state, the holder's position and the connector line
        // points, so they can be compared after Restart.
        var before = first.transform.parent.Cast<Transform>().Select(t => t.GetComponent<InfluenceElement>().isOn).ToArray();
        var position = first.transform.parent.localPosition;
        System.Func<Vector3[]> lines = () => CurrentLevel.transform.Find("ConnectorsHolder").GetComponentsInChildren<LineRenderer>().SelectMany(l => l.positions).ToArray();
        var connectors = lines();
        // A tap flips the element and each sibling. The element's grandchild shows its on state,
        // and one shadow appears per sibling.
        Tap(first);
        Assert.NotEqual(before[first.transform.GetSiblingIndex()], first.isOn);
        Assert.All(first.siblings, s => Assert.NotEqual(before[s], Element(s).isOn));
        Assert.Equal(first.isOn, first.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
        Assert.Equal(first.siblings.Length, Object.FindObjectsOfType<ShadowScript>().Length);
        // Restart is tapped twice before states, position and connectors are compared with the
        // recorded start.
        Tap(Find(Player.PathOf(CurrentLevel) + "/Restart").transform);
        Tap(Find(Player.PathOf(CurrentLevel) + "/Restart").transform);
        Assert.Equal(before, first.transform.parent.Cast<Transform>().Select(t => t.GetComponent<InfluenceElement>().isOn));
        Assert.Equal(position, first.transform.parent.localPosition);
        Assert.Equal(connectors, lines());
        SolveInfluence();
        Assert.Equal(1, Pref(Passed(1, "World 1", 2)));
        Assert.Equal(1, Pref(Open(1, "World 1", 3)));
        // After 2 s every shadow from the solving taps is gone.
        Wait(2);
        Assert.Empty(Object.FindObjectsOfType<ShadowScript>());
    }

    [Fact]
    public void InfluenceTutorial_TriggersTheHelperThenShowsCheckAfterThreeSeconds()
    {
        // The helper's animator gets the Influence trigger, and its Check child only shows once 3
        // s have passed.
        Play(1, "World 1", 1);
        Assert.Contains("Influence", Find("Canvas/TutorialHelper").GetComponent<Animator>().triggers);
        Assert.False(Active("Canvas/TutorialHelper/Check"));
        Wait(3);
        Assert.True(Active("Canvas/TutorialHelper/Check"));
    }

    [Fact]
    public void SequenceHint_PlacesOneTileForACoin_WithoutCoinsOffersTheVideo()
    {
        // With 1 coin, a hint costs that coin and places exactly one tile (after the lowest-id
        // one) into its slot and locks it. With no coins left, a second hint offers the video
        // instead.
        Play(0, "World 2", 1, () => GameController.coins = 1);
        Wait(0.5f);
        Tap("UI/Hint");
        Assert.Equal(0, GameController.coins);
        Assert.Equal("Show a hint for 1 coins", Text("UI/Hint/Text"));
        Assert.Single(Tiles.Skip(1), t => t.isStatic && t.nest == Slot(t.id).gameObject);
        Tap("UI/Hint");
        Assert.True(Active("UI/VideoAdForHint"));
        Assert.Equal(0, GameController.coins);
    }

    [Fact]
    public void InfluenceHint_RebuildsTheLevelAndReplaysOneMoreHintEachTimeWithInputOff()
    {
        // A hint turns the EventSystem off while it replays, and it is back on by 0.6 s. The
        // second hint replays one more step and costs another coin (5 → 3). After that, tapping
        // the third hinted element completes the level.
        Play(1, "World 3", 1, () => GameController.coins = 5);
        var hints = Hints;
        Tap("UI/Hint");
        Assert.False(Active("EventSystem"));
        Wait(0.6f);
        Assert.True(Active("EventSystem"));
        Tap("UI/Hint");
        Wait(1.2f);
        Assert.Equal(3, GameController.coins);
        Tap(Element(hints[2]));
        Assert.Equal(1, Pref(Passed(1, "World 3", 1)));
    }

    [Fact]
    public void RewardedVideo_WatchedToTheEnd_PaysCoinsAndShowsSuccess()
    {
        // With no coins, the hint offers the video, and watching it pays 10 coins and shows
        // Success.
        Play(0, "World 1", 2);
        Tap("UI/Hint");
        Tap("UI/VideoAdForHint/Yes");
        Assert.Equal(10, GameController.coins);
        Assert.Equal("10", Text("UI/Coins"));
        Assert.True(Active("UI/Success"));
        Assert.False(Active("UI/VideoAdForHint"));
        Assert.Equal("You earned\nnew coins!", Text("UI/Success/Text"));
    }

    [Fact]
    public void RewardedVideo_NoneAvailable_ShowsNoRewarded()
    {
        Play(0, "World 1", 2);
        // Rewarded ads are turned off after Play, so no video plays, NoRewarded shows and coins
        // stay at 0.
        AdNetwork.Ads.SetRewardedReady(false);
        Tap("UI/Hint");
        Tap("UI/VideoAdForHint/Yes");
        Assert.True(Active("UI/NoRewarded"));
        Assert.Equal(0, GameController.coins);
    }

    [Fact]
    public void BackToTheMenu_AsksFirst_HidesTheBanner_AndTheMenuShowsTheProgress()
    {
        // The level shows the banner. No keeps the level scene (build index 2), and Yes returns to
        // scene 0 and hides the banner. The menu then shows influence level 1 passed and level 2
        // unlocked, while sequence level 1 is still unpassed.
        Play(1, "World 1", 1);
        Assert.True(Logged("Ads: banner shown"));
        SolveInfluence();
        Tap("UI/Menu");
        Tap("UI/MenuDialog/No");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Tap("UI/Menu");
        Tap("UI/MenuDialog/Yes");
        Wait(0.1f);
        Assert.True(Logged("Ads: banner hidden"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Find("UI/Worlds/Influence/World 1/Levels/1/Passed").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Assert.False(Active("UI/Worlds/Influence/World 1/Levels/2/Lock"));
        Assert.False(Find("UI/Worlds/Sequence/World 1/Levels/1/Passed").GetComponent<UnityEngine.UI.Toggle>().isOn);
    }

    [Fact]
    public void InterstitialIsShownEveryThirdFinishedLevel()
    {
        // The interstitial is absent before each of three finished levels and logged only after
        // the third Next.
        Play(1, "World 1", 2);
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Logged("Ads: interstitial shown"));
            SolveInfluence();
            Tap("UI/Next");
        }
        Assert.True(Logged("Ads: interstitial shown"));
    }

    [Fact]
    public void WorldRollover_OpensTheNextWorld_AndAfterTheLastLevelNextGoesToTheMenu()
    {
        // Solving World 1's last level opens World 2 level 1 and already moves worldId and levelId
        // there. Overwriting them makes Next load World 3 level 15, and Next after that level
        // returns to the menu.
        Play(1, "World 1", 15);
        SolveInfluence();
        Assert.Equal(1, Pref(Open(1, "World 2", 1)));
        Assert.Equal(("World 2", 1), (GameController.worldId, GameController.levelId));
        GameController.worldId = "World 3";
        GameController.levelId = 15;
        Tap("UI/Next");
        SolveInfluence();
        Assert.Equal(1, Pref(Passed(1, "World 3", 15)));
        Tap("UI/Next");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ModeCompleted_CelebratesOnceWhenAllFortyFiveLevelsArePassed()
    {
        // Marks all 45 sequence levels passed except World 3 level 15, so finishing that one
        // completes the mode. The influence key for the same level must stay 0.
        System.Action allButLast = () =>
        {
            for (int w = 1; w <= 3; w++)
                for (int l = 1; l <= 15; l++)
                    if (w < 3 || l < 15) PlayerPrefs.SetInt(Passed(0, "World " + w, l), 1);
        };
        Play(0, "World 3", 15, allButLast);
        Wait(0.5f);
        SolveSequence();
        Assert.True(Active("UI/Congratz"));
        Assert.Equal("Congratulations!", Text("UI/Congratz/Text"));
        Assert.All(Find("CameraSalute").GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
        Assert.True(Logged("Sound ModeCompleted (1)"));
        Assert.Equal(0, Pref(Passed(1, "World 3", 15)));
        // Replaying the already-passed last level after a relaunch gives the usual WinScreen and
        // no second celebration.
        Launch(keepPrefs: true);
        GameController.LoadLevel(0, "World 3", 15);
        Wait(1.5f);
        SolveSequence();
        Assert.False(Active("UI/Congratz"));
        Assert.Contains("WinScreen", Find("UI").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void ASequenceLevel_IsNotWonWhileASlotIsEmptyOrHoldsTheWrongId()
    {
        Play(0, "World 1", 2);
        Wait(0.5f);
        var (a, b) = (Tiles[1], Tiles[2]);
        // Swapping two tiles into each other's slots fills both slots with the wrong ids. The
        // level must not count as passed or play the finish sound.
        Drag(a, Slot(b.id));
        Drag(b, Slot(a.id));
        Assert.Equal(Slot(a.id).gameObject, b.nest);
        Assert.Equal(0, Pref(Passed(0, "World 1", 2)));
        Assert.False(Logged("Sound LevelFinish (1)"));
    }

    [Fact]
    public void EverySequenceLevel_LoadsAndIsWonByDraggingEachTileToItsSlot()
    {
        Play(0, "World 1", 1);
        // 45 levels are three worlds of 15. The ids are read before solving because finishing a
        // level already advances them.
        for (int n = 0; n < 45; n++)
        {
            var (world, level) = (GameController.worldId, GameController.levelId);
            Wait(0.5f);
            SolveSequence();
            Assert.Equal(1, Pref(Passed(0, world, level)));
            Tap("UI/Next");
        }
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EveryInfluenceLevel_LoadsAndIsWonByPlayingItsHints()
    {
        Play(1, "World 1", 1);
        for (int n = 0; n < 45; n++)
        {
            var (world, level) = (GameController.worldId, GameController.levelId);
            // Every influence level must start with at least one element off.
            Assert.Contains(CurrentLevel.GetComponentsInChildren<InfluenceElement>(), e => !e.isOn);
            SolveInfluence();
            Assert.Equal(1, Pref(Passed(1, world, level)));
            Tap("UI/Next");
        }
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
