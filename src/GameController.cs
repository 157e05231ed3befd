using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// One per scene. In the menu it opens the first levels, fills the world panels, shows the coin
/// balance, asks for unlocks, hands out the daily reward and starts the way into a level. Coins,
/// the next daily reward and the progress keys are kept in PlayerPrefs.
/// </summary>
public class GameController : MonoBehaviour
{
    public enum GameModes { Sequence = 0, Influence = 1 }

    public static GameController Instance;
    public static GameModes gameMode;
    public static string worldId;
    public static int levelId;

    public static int coins
    {
        get { return PlayerPrefs.GetInt("Coins", 0); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    public int DailyRewardAmount, coinsForRewarded;
    public Text coinsText, dialogText;
    public GameObject dialog, transitionIn;
    public Button dialogYes;
    public TimerScript dailyTimer;
    // Menu texts: 0 TapToPlay, 1 OtherGames, 2 Yes, 3 No, 4 Back.
    public GameObject[] UIElements;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
            return;
        // The first level of "World 1" is always open in both modes.
        PlayerPrefs.SetInt(string.Format("isOpen{0}/{1}/{2}", (int)GameModes.Sequence, "World 1", 1), 1);
        PlayerPrefs.SetInt(string.Format("isOpen{0}/{1}/{2}", (int)GameModes.Influence, "World 1", 1), 1);
        RefreshMenu();
    }

    void RefreshMenu()
    {
        foreach (var container in FindObjectsOfType<LevelsContainerScript>())
            container.SetUnlockedLevels();
        coinsText.text = coins.ToString();
    }

    public static void LoadLevel(int mode, string world, int level)
    {
        gameMode = (GameModes)mode;
        worldId = world;
        levelId = level;
        Instance.transitionIn.SetActive(true);
    }

    /// <summary>
    /// Called by the In transition when it ends: scene 1 plays Sequence, scene 2 Influence.
    /// </summary>
    public static void SwitchScene()
    {
        SceneManager.LoadScene(gameMode == GameModes.Sequence ? 1 : 2);
    }

    public void UnlockLevelAsk(Classes.UnlockLevelClass level)
    {
        Ask(string.Format(LangManager.currentLangStrings.OpenLevelForCoins, level.price), level.mode, level.worldId, new[] { level.level }, level.price);
    }

    public void UnlockWorldAsk(Classes.UnlockWorldClass world)
    {
        Ask(string.Format(LangManager.currentLangStrings.OpenWorldForCoins, world.price), world.mode, world.worldId, world.levels, world.price);
    }

    void Ask(string question, GameModes mode, string world, int[] levels, int price)
    {
        dialogText.text = question;
        dialog.SetActive(true);
        dialogYes.onClick.RemoveAllListeners();
        dialogYes.onClick.AddListener(() => Unlock(mode, world, levels, price));
    }

    void Unlock(GameModes mode, string world, int[] levels, int price)
    {
        if (coins < price)
        {
            dialogText.text = LangManager.currentLangStrings.NotEnoughCoins;
            SoundEngine.PlaySound(SoundEngine.Sound.NotEnoughCoins);
            return;
        }
        coins -= price;
        foreach (int level in levels)
            PlayerPrefs.SetInt(string.Format("isOpen{0}/{1}/{2}", (int)mode, world, level), 1);
        dialog.SetActive(false);
        RefreshMenu();
    }

    /// <summary>
    /// The timer counts down to the kept time of the next reward; with none kept it can be
    /// collected now. The timer's text needs the language strings, so it waits for them.
    /// </summary>
    public void CheckDailyReward()
    {
        if (LangManager.currentLangStrings == null)
            return;
        string next = PlayerPrefs.GetString("NextDailyReward", "");
        dailyTimer.SetupTimer(next == "" ? DateTime.Now : DateTime.FromBinary(long.Parse(next)));
    }

    public static void DailyCollect()
    {
        coins += Instance.DailyRewardAmount;
        PlayerPrefs.SetString("NextDailyReward", DateTime.Now.AddHours(24).ToBinary().ToString());
        Instance.CheckDailyReward();
        Instance.coinsText.text = coins.ToString();
    }

    public void ChangeLanguage()
    {
        StringsSet strings = LangManager.currentLangStrings;
        UIElements[0].GetComponent<Text>().text = strings.TapToPlay;
        UIElements[1].GetComponent<Text>().text = strings.OtherGames;
        UIElements[2].GetComponent<Text>().text = strings.Yes;
        UIElements[3].GetComponent<Text>().text = strings.No;
        UIElements[4].GetComponent<Text>().text = strings.Back;
        LangManager.Instance.SetLangIcon(strings.Language);
        CheckDailyReward();
    }

    public void Error(string message)
    {
        Debug.LogError(message);
    }
}
