/*
 * Runs one play session in either Sequence or Influence mode. It builds each level from a prefab,
 * checks whether the level is solved, records progress in PlayerPrefs, and moves on to the next
 * level or world. Level elements reach it through the static Instance, which Start sets before
 * building the first level. Hints are paid for from GameController.coins, and a rewarded-video
 * offer opens when coins run short. The ads manager's banner is shown on start and hidden before
 * returning to scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

public class InGameController : MonoBehaviour {
    public GameController.GameModes gMode;
    /// <summary>
    /// Set in Start; InfluenceElement calls CheckResult through it after each toggle.
    /// </summary>
    public static InGameController Instance;
    public GameObject canvas, elementsHolder, lvlPrefab, currentLevel, eventSystem, UICanvas, VideoAdForHint, NoRewarded;
    public Text hintsCounterText;
    /// <summary>
    /// Horizontal offset for the next level; each ChangeLevel adds 450, so levels sit side by side.
    /// </summary>
    private float lvlPosition;
    /// <summary>
    /// Set once World 3 is passed, so the next ChangeLevel loads scene 0.
    /// </summary>
    private bool lastLevel;
    private string coinsSpent;
    public GameObject rootContainers, targetContainers;
    public GameObject[] UIElements;
    private AdsManager _adsManager;
    private const int hintPrice = 1;

    void Start()
    {
        hintsCounterText.text = GameController.coins.ToString();
        Instance = this;
        ChangeLevel();
        ChangeLanguage();
        _adsManager = FindObjectOfType<AdsManager>();
        _adsManager.canShowBanner = true;
        _adsManager.ShowBanner();
    }

    public void CheckResult()
    {
        if (Calculate())
        {
            if(gMode == GameController.GameModes.Sequence)
                currentLevel.GetComponent<SequenceLevel>().Block();
            SoundEngine.PlaySound(SoundEngine.Sound.LevelFinish);
            _adsManager.AddFinishedLevel();
            // Progress key format, for example "isPassed{mode}/World 1/3"; ShowCongratulations
            // builds keys the same way.
            string key = string.Format("isPassed{0}/{1}/{2}", (int)gMode, GameController.worldId, GameController.levelId);
            if(PlayerPrefs.GetInt(key, 0) == 0)
            {
                PlayerPrefs.SetInt(key, 1);
            }
            GameController.levelId++;
            // Going past 15 wraps to level 1 of the next world, and the world match ignores case.
            // Example: finishing World 1 level 15 gives levelId 16, so worldId becomes "World 2"
            // and levelId becomes 1. After World 3 the world is unchanged and lastLevel is set
            // instead.
            if(GameController.levelId > 15)
            {
                switch(GameController.worldId.ToLower())
                {
                    case "world 1":
                        GameController.worldId = "World 2";
                        break;
                    case "world 2":
                        GameController.worldId = "World 3";
                        break;
                    case "world 3":
                        lastLevel = true;
                        break;
                }
                GameController.levelId = 1;
            }
            // The congratulations screen replaces the normal finish UI only on the first full
            // completion of a mode.
            if (ShowCongratulations())
            {
                ShowCongratz();
            }
            else
            {
                UICanvas.GetComponent<MainUIContoller>().GameFinished();
                // Uses the already advanced world and level, so this unlocks the next level rather
                // than the one just solved.
                key = string.Format("isOpen{0}/{1}/{2}", (int)gMode, GameController.worldId, GameController.levelId);
                PlayerPrefs.SetInt(key, 1);
            }
        }
    }

    /// <summary>
    /// Builds the level named by GameController.worldId and levelId, falling back to "world 1" and
    /// level 1 when they are unset, and caches the containers that Calculate reads.
    /// </summary>
    public void ChangeLevel()
    {
        if (lastLevel)
        {
            SceneManager.LoadScene(0);
        }
        // The previous level is destroyed after a 2 second delay while the new one is placed
        // beside it.
        Destroy(currentLevel, 2f);
        currentLevel = Instantiate(lvlPrefab);
        currentLevel.transform.SetParent(canvas.transform, false);
        currentLevel.transform.localPosition = new Vector2(lvlPosition, 0);
        if (gMode == GameController.GameModes.Sequence)
        {
            currentLevel.GetComponent<SequenceLevel>().SetupLevel(string.IsNullOrEmpty(GameController.worldId) ? "world 1" : GameController.worldId, GameController.levelId > 0 ? GameController.levelId : 1);
            rootContainers = currentLevel.transform.Find("RootPlaces").gameObject;
            targetContainers = currentLevel.transform.Find("TargetPlaces").gameObject;
        }
        else
        {
            currentLevel.GetComponent<InfluenceLevelScript>().SetupLevel(string.IsNullOrEmpty(GameController.worldId) ? "world 1" : GameController.worldId, GameController.levelId > 0 ? GameController.levelId : 1);
            elementsHolder = currentLevel.transform.FindChild("TargetPlaces").gameObject;
        }
        // Camera target follows the new level, keeping z at -90.
        CameraController.targetPosition = new Vector3(currentLevel.transform.position.x, currentLevel.transform.position.y, -90f);
        // Example: the first level sits at x 0, the next at 450, then 900.
        lvlPosition += 450;
    }

    /// <summary>
    /// Costs hintPrice coins. Without enough coins nothing is spent and the video-ad offer opens
    /// instead. The counter text is refreshed either way.
    /// </summary>
    public void Hint()
    {
        bool paid = false;
        if (GameController.coins >= hintPrice)
        {
            coinsSpent = string.Format("-¢{0}", hintPrice);
            GameController.coins -= hintPrice;
            paid = true;
            SetShowHintText();
            if (gMode == GameController.GameModes.Sequence)
                currentLevel.GetComponent<SequenceLevel>().Hint();
            else
            {
                // Influence hints rebuild the level through ChangeLevel, which also shifts it 450
                // to the right and retargets the camera. The hint count is therefore copied onto
                // the new level before its ShowHint coroutine starts.
                var tempHintsShown = currentLevel.GetComponent<InfluenceLevelScript>().hintsShown;
                ChangeLevel();
                currentLevel.GetComponent<InfluenceLevelScript>().hintsShown = tempHintsShown;
                StartCoroutine(currentLevel.GetComponent<InfluenceLevelScript>().ShowHint());
            }
        }
        hintsCounterText.text = GameController.coins.ToString();
        if (!paid)
        {
            VideoAdForHint.SetActive(true);
        }

    }

    /// <summary>
    /// Sequence mode is solved when every target container holds an element whose id equals its
    /// neededId. Influence mode is solved when all elements are on. Both checks return true when
    /// there are no containers or elements.
    /// </summary>
    private bool Calculate()
    {
        if(gMode == GameController.GameModes.Sequence)
        {
            List<SequenceContainer> nonFilledPlaces = targetContainers.transform.GetComponentsInChildren<SequenceContainer>()
                .Where(c => c.nestedElement == null).ToList();
            // The fill check comes first because the id loop reads nestedElement without a null
            // test.
            if (nonFilledPlaces.Count() == 0)
            {
                SequenceContainer[] containers = targetContainers.transform.GetComponentsInChildren<SequenceContainer>();
                foreach(SequenceContainer c in containers)
                {
                    if (c.nestedElement.GetComponent<SequenceElementScript>().id != c.neededId)
                        return false;
                }
                return true;
            }
            else
                return false;
        }
        else
        {
            InfluenceElement[] listEl = elementsHolder.transform.GetComponentsInChildren<InfluenceElement>();
            foreach (InfluenceElement el in listEl)
            {
                if (el.isOn == false)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Returns true only the first time a mode is fully passed. It checks isPassed for worlds 1 to
    /// 3 and levels 1 to 15 (45 keys), then sets the mode's Completed flag so later calls return
    /// false.
    /// </summary>
    private bool ShowCongratulations()
    {
        string key;
        key = gMode == GameController.GameModes.Sequence ? "SequenceCompleted" : "InfluenceCompleted";
        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            for (int i = 1; i <= 3; i++)
            {
                for (int j = 1; j <= 15; j++)
                {
                    var itemKey = string.Format("isPassed{0}/{1}/{2}", (int)gMode, "World " + i, j);
                    if (PlayerPrefs.GetInt(itemKey, 0) == 0)
                    {
                        return false;
                    }
                }
            }
        }
        else return false;
        PlayerPrefs.SetInt(key, 1);
        return true;
    }
    private void ShowCongratz()
    {
        // Needs a scene object named CameraSalute and a Congratz child under UICanvas.
        ParticleSystem[] particles = GameObject.Find("CameraSalute").transform.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in particles)
        {
            item.Play();
        }
        UICanvas.transform.Find("Congratz").gameObject.SetActive(true);
        SoundEngine.PlaySound(SoundEngine.Sound.ModeCompleted);
    }

    public void GoToMainMenu()
    {
        _adsManager.canShowBanner = false;
        _adsManager.HideBanner();
        SceneManager.LoadScene(0);

    }
    public void SwitchEventSystem(bool b)
    {
        eventSystem.SetActive(b);
    }
    public void CallShowRewardedVideo()
    {
        // A false result means no video was shown, so the NoRewarded panel opens.
        if(!_adsManager.ShowRewarded())
            NoRewarded.SetActive(true);
    }
    /// <summary>
    /// Refreshes the counter from GameController.coins and opens UIElements[11]; the coin total
    /// itself is not changed here.
    /// </summary>
    public void ShowSuccessReward()
    {
        hintsCounterText.text = GameController.coins.ToString();
        UIElements[11].SetActive(true);
        Debug.Log("LOGGGGGGGGER - SuccessRewarded = +10 coins");
    }

    public void SetShowHintText()
    {
        // UIElements[0] holds the hint prompt, formatted with the current price.
        UIElements[0].GetComponent<Text>().text = string.Format(LangManager.currentLangStrings.ShowHintForCoins, hintPrice);
    }

    /// <summary>
    /// Fills UIElements by fixed index, so the array order must match these texts; indices 0 and 11
    /// are handled elsewhere.
    /// </summary>
    private void ChangeLanguage()
    {
        UIElements[2].GetComponent<Text>().text = LangManager.currentLangStrings.Congratulations;
        UIElements[3].GetComponent<Text>().text = LangManager.currentLangStrings.Menu;
        UIElements[4].GetComponent<Text>().text = LangManager.currentLangStrings.DoYouWantToMainMenu;
        UIElements[5].GetComponent<Text>().text = LangManager.currentLangStrings.Yes;
        UIElements[6].GetComponent<Text>().text = LangManager.currentLangStrings.No;
        UIElements[7].GetComponent<Text>().text = string.Format(LangManager.currentLangStrings.WatchVideo, GameController.Instance.coinsForRewarded);
        UIElements[8].GetComponent<Text>().text = LangManager.currentLangStrings.Yes;
        UIElements[9].GetComponent<Text>().text = LangManager.currentLangStrings.No;
        UIElements[10].GetComponent<Text>().text = LangManager.currentLangStrings.NoRewardedAvailable;
        // Literal backslash-n sequences in the translated text become real line breaks.
        UIElements[12].GetComponent<Text>().text = string.Format(LangManager.currentLangStrings.YouEarned.Replace(@"\n", "\n"));
    }

    IEnumerator LevelFinished()
    {
        yield return new WaitForSeconds(0.3f);
    }
}
