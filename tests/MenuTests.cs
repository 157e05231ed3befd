/*
 * Checks the start menu after Launch: which levels open on a first run, buying single levels and
 * whole worlds with coins, the daily reward, language choice and the more-games list. Tests act
 * only through Tap and read the results back from hierarchy paths, PlayerPrefs keys and Engine.log
 * lines. Relaunching with keepPrefs shows what survives a restart. The more-games tests set Feed
 * before launching so the proxy serves the list. Mode 0 goes with the Sequence paths and mode 1
 * with the Influence paths.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    const string SeqWorld1 = "UI/Worlds/Sequence/World 1";

    [Fact]
    public void FirstLaunch_OpensWorldOneLevelOneInBothModesAndLocksTheRest()
    {
        // A first run opens only level 1 of World 1 in each mode, shows that world's UnlockAll,
        // and starts at 0 coins.
        Launch();
        Assert.Equal(1, Pref(Open(0, "World 1", 1)));
        Assert.Equal(1, Pref(Open(1, "World 1", 1)));
        Assert.True(Find(SeqWorld1 + "/Levels/1").GetComponent<Button>().interactable);
        Assert.False(Active(SeqWorld1 + "/Levels/1/Lock"));
        Assert.True(Find("UI/Worlds/Influence/World 1/Levels/1").GetComponent<Button>().interactable);
        Assert.False(Find(SeqWorld1 + "/Levels/2").GetComponent<Button>().interactable);
        Assert.True(Active(SeqWorld1 + "/Levels/2/Lock"));
        Assert.False(Find("UI/Worlds/Influence/World 2/Levels/1").GetComponent<Button>().interactable);
        Assert.True(Active(SeqWorld1 + "/UnlockAll"));
        Assert.Equal("0", Text("Canvas/Coins"));
    }

    [Fact]
    public void TappingAnOpenLevel_EndsInThatModesSceneOnThatLevel()
    {
        Launch();
        Tap("UI/Worlds/Influence/World 1/Levels/1");
        Wait(1);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(GameController.GameModes.Influence, InGameController.Instance.gMode);
        Assert.Equal(("World 1", 1), (GameController.worldId, GameController.levelId));
        Assert.NotNull(CurrentLevel.GetComponent<InfluenceLevelScript>());
    }

    [Fact]
    public void UnlockingALevel_WithEnoughCoins_TakesThePriceAndOpensIt()
    {
        // Coins are set in the prefs callback so the menu starts with them. The price is 5, so 7
        // coins leave 2, on the field and on screen alike.
        Launch(() => GameController.coins = 7);
        Tap(SeqWorld1 + "/Levels/2/Lock");
        Assert.Equal("Open this level for 5 coins?", Text("UnlockDialog/Text"));
        Tap("UnlockDialog/Yes");
        Assert.Equal(2, GameController.coins);
        Assert.Equal("2", Text("Canvas/Coins"));
        Assert.True(Find(SeqWorld1 + "/Levels/2").GetComponent<Button>().interactable);
        Assert.False(Active("UnlockDialog"));
    }

    [Fact]
    public void UnlockingALevel_WithTooFewCoins_SaysSoAndOpensNothing()
    {
        // 4 coins is one short of the 5-coin price. Yes then only shows the message and plays the
        // sound, leaving coins at 4 and the level's Open key at 0.
        Launch(() => GameController.coins = 4);
        Tap(SeqWorld1 + "/Levels/2/Lock");
        Tap("UnlockDialog/Yes");
        Assert.Equal("Not enough coins", Text("UnlockDialog/Text"));
        Assert.True(Logged("Sound NotEnoughCoins (1)"));
        Assert.Equal(4, GameController.coins);
        Assert.Equal(0, Pref(Open(0, "World 1", 2)));
        Tap("UnlockDialog/No");
        Assert.False(Active("UnlockDialog"));
    }

    [Fact]
    public void UnlockingAWorld_CostsTenTimesThePriceAndOpensEveryLockedLevel()
    {
        // The world costs 100, so 120 coins leave 20. All 15 of World 2's levels get their Open
        // key, and World 3 keeps its own UnlockAll.
        Launch(() => GameController.coins = 120);
        Tap("UI/Worlds/Influence/World 2/UnlockAll");
        Assert.Equal("Open all levels of this world for 100 coins?", Text("UnlockDialog/Text"));
        Tap("UnlockDialog/Yes");
        Assert.Equal(20, GameController.coins);
        Assert.All(Enumerable.Range(1, 15), l => Assert.Equal(1, Pref(Open(1, "World 2", l))));
        Assert.False(Active("UI/Worlds/Influence/World 2/UnlockAll"));
        Assert.True(Active("UI/Worlds/Influence/World 3/UnlockAll"));
    }

    [Fact]
    public void DailyReward_IsCollectedOnceThenCountsDownWithTheButtonOff()
    {
        // Collecting pays 25 coins and turns the button into a countdown. The first regex only
        // allows seconds 50 to 59, so the countdown is expected within a few seconds of 24 hours.
        Launch();
        Assert.Equal("Collect\n25 coins", Text("Canvas/DailyReward"));
        Tap("Canvas/DailyReward");
        Assert.Equal(25, GameController.coins);
        Assert.Matches(new Regex(@"^23:59:5\d$"), Text("Canvas/DailyReward"));
        Assert.Equal("Canvas/DailyReward is not interactable", Player.Tap("Canvas/DailyReward"));
        // After a relaunch the countdown continues, the button stays off, and the coins are not
        // paid a second time.
        Launch(keepPrefs: true);
        Assert.Matches(new Regex(@"^23:59:\d\d$"), Text("Canvas/DailyReward"));
        Assert.False(Find("Canvas/DailyReward").GetComponent<Button>().interactable);
        Assert.Equal(25, GameController.coins);
    }

    [Fact]
    public void ChoosingALanguage_ChangesTextsFlagAndOutlineAndIsKept()
    {
        // Picking Russian changes the dialog and button texts and the button's sprite, and
        // outlines only the chosen flag. A relaunch with kept prefs restores the choice.
        Launch();
        Tap("Canvas/LanguageButton");
        Tap("Canvas/LanguagePicker/Russian");
        Assert.Equal("Да", Text("UnlockDialog/Yes/Text"));
        Assert.Equal("Другие игры", Text("Canvas/MoreGamesButton/Text"));
        Assert.Equal("Russian", Find("Canvas/LanguageButton").GetComponent<Image>().sprite.name);
        Tap("Canvas/LanguageButton");
        Assert.True(Find("Canvas/LanguagePicker/Russian").GetComponent<Outline>().enabled);
        Assert.False(Find("Canvas/LanguagePicker/English").GetComponent<Outline>().enabled);
        Launch(keepPrefs: true);
        Assert.Equal("Russian", LangManager.currentLangStrings.Language);
    }

    [Fact]
    public void DeviceLanguage_IsUsedWithoutASavedChoice_AndOneWithNoFileFallsBackToEnglish()
    {
        // The current culture is put back in finally, so a failed assert does not leave other
        // tests with a changed culture.
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Launch();
            Assert.Equal("Weitere Spiele", Text("Canvas/MoreGamesButton/Text"));
            // Japanese is expected to fall back to English, and the fallback is also saved under
            // GameLanguage.
            CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
            Launch();
            Assert.Equal("English", LangManager.currentLangStrings.Language);
            Assert.Equal("English", PlayerPrefs.GetString("GameLanguage"));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void LanguagePicker_WorksAfterComingBackFromALevel()
    {
        // Goes back to the menu through the menu dialog and then uses the picker, which must still
        // change the texts there.
        Play(0, "World 1", 1);
        Tap("UI/Menu");
        Tap("UI/MenuDialog/Yes");
        Wait(0.5f);
        Tap("Canvas/LanguageButton");
        Tap("Canvas/LanguagePicker/French");
        Assert.Equal("Oui", Text("UnlockDialog/Yes/Text"));
    }

    [Fact]
    public void EveryLanguageFile_LoadsWithEveryFieldFilled()
    {
        Launch();
        // Switches to each language in turn. Every StringsSet property must be non-blank, and a
        // failure names the language and the property.
        foreach (var language in Scenes.Languages)
        {
            LangManager.Instance.setLanguage(language);
            var strings = LangManager.currentLangStrings;
            Assert.Equal(language, strings.Language);
            Assert.All(typeof(StringsSet).GetProperties(), p => Assert.False(string.IsNullOrWhiteSpace((string)p.GetValue(strings)), language + " " + p.Name));
        }
    }

    [Fact]
    public void MoreGames_ShowsOneItemPerGameOfTheFeed()
    {
        // The list URL gets two games, and every other URL, which covers the images, gets a 200
        // with a short body.
        Feed = url => url.EndsWith("MoreGames.xml")
            ? (200, "<MoreGames><Game><Name>Alpha</Name><IMGURL>http://games.example/a.png</IMGURL><Link>http://games.example/a</Link></Game>" +
                    "<Game><Name>Beta</Name><IMGURL>http://games.example/b.png</IMGURL><Link>http://games.example/b</Link></Game></MoreGames>")
            : (200, "PNG");
        Launch();
        Tap("Canvas/MoreGamesButton");
        Wait(0.2f);
        var items = Find("MoreGames/Frame/Viewport/Content").GetComponentsInChildren<GameItem>();
        Assert.Equal(new[] { "Alpha", "Beta" }, items.Select(i => i.nameText.text));
        Assert.NotNull(items[0].image.sprite);
        // 460 is the frame height expected for two items. Tapping the second item logs an OpenURL
        // line with its link.
        Assert.Equal(460, Find("MoreGames/Frame").GetComponent<RectTransform>().sizeDelta.y);
        Tap(items[1]);
        Assert.True(Logged("OpenURL http://games.example/b"));
    }

    [Fact]
    public void MoreGames_FailedFetch_HidesThePanelAndLogsTheError()
    {
        // Every URL answers 404. The panel must then hide, and an "Error: " line containing the
        // status must be logged.
        Feed = url => (404, "");
        Launch();
        Tap("Canvas/MoreGamesButton");
        Wait(0.2f);
        Assert.False(Active("MoreGames"));
        Assert.Contains(Engine.log, l => l.StartsWith("Error: ") && l.Contains("404"));
    }
}
