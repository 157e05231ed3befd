/*
 * Runs the Influence puzzle loop: it builds each level, checks whether it is solved, saves
 * progress and moves to the next level or world. ChangeLevel creates a new level prefab next to
 * the old one and points elementsHolder and the camera at it. CheckResult then reads every active
 * element through Calculate. On success it writes PlayerPrefs "isPassed"/"isOpen" keys for mode 1
 * and advances the static GameController.worldId/levelId. ShowHint rebuilds the current level
 * through ChangeLevel and then replays the hints on the new copy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InfluenceGameController : MonoBehaviour {
    public static InfluenceGameController Instance;
    public GameObject canvas;
    public GameObject elementsHolder;
    public GameObject lvlPrefab;
    public GameObject currentLevel;

    public GameObject eventSystem;

    public GameObject UICanvas;

    /// <summary>
    /// X offset for the next level instance; it grows by 450 on every ChangeLevel, so levels sit
    /// side by side at 0, 450, 900 and so on.
    /// </summary>
    private float lvlPosition = 0;
    /// <summary>
    /// Set once level 15 of World 3 is passed; the next ChangeLevel then loads scene 0.
    /// </summary>
    private bool lastLevel = false;
    private void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        ChangeLevel();
    }

    public void CheckResult()
    {
        if (Calculate())
        {
            // With worldId "World 1" and levelId 3 this writes "isPassed1/World 1/3"; the leading
            // 1 matches the mode number used by the level-select keys.
            var strKey = string.Format("isPassed{0}/{1}/{2}", 1, GameController.worldId, GameController.levelId);
            PlayerPrefs.SetInt(strKey,1);
            GameController.levelId += 1;
            // Passing level 15 gives 16, which wraps to level 1 of the next world. After World 3
            // the world stays the same and only lastLevel is set.
            if(GameController.levelId > 15)
            {
                switch (GameController.worldId.ToLower())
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
            // Unlocks the level that was just advanced to, so it is already open on the
            // level-select screen.
            strKey = string.Format("isOpen{0}/{1}/{2}", 1, GameController.worldId, GameController.levelId);
            PlayerPrefs.SetInt(strKey, 1);
            // The congratulation screen replaces the normal win screen only on the single call
            // where it returns true.
            if (CheckIfShowCongratulations())
            {
                ShowCongratz();
            }
            else
            {
                UICanvas.GetComponent<MainUIContoller>().GameFinished();
            }
        }
    }

    bool Calculate()
    {
        // GetComponentsInChildren skips inactive objects by default, so element slots that this
        // level does not use are ignored; with no active elements the result is true.
        var items = elementsHolder.transform.GetComponentsInChildren<InfluenceElement>();
        foreach(var item in items)
        {
            if(!item.isOn)
            {
                return false;
            }
        }
        return true;
    }

    public void ChangeLevel()
    {
        if (lastLevel)
            SceneManager.LoadScene(0);
        // The old level is destroyed 2 seconds later, so it stays visible while the camera moves
        // to the new one.
        Destroy(currentLevel, 2);
        currentLevel = Instantiate(lvlPrefab);
        currentLevel.transform.SetParent(canvas.transform, false);
        currentLevel.transform.localPosition = new Vector2(lvlPosition, 0);
        // An empty world name falls back to "world 1" and a level id of 0 or less falls back to 1.
        currentLevel.GetComponent<InfluenceLevelScript>().SetupLevel(string.IsNullOrEmpty(GameController.worldId) ? "world 1" : GameController.worldId, GameController.levelId > 0 ? GameController.levelId : 1);
        // elementsHolder is reassigned so that Calculate checks the new instance, not the one
        // about to be destroyed.
        elementsHolder = currentLevel.transform.FindChild("TargetPlaces").gameObject;

        CameraController.targetPosition = new Vector3(currentLevel.transform.position.x, currentLevel.transform.position.y, -90);

        lvlPosition += 450f;
    }

    public void ShowHint()
    {
        // The hint count is read before ChangeLevel replaces currentLevel, then copied onto the
        // new instance so that earlier hints are replayed.
        var hints = currentLevel.GetComponent<InfluenceLevelScript>().hintsShown;
        ChangeLevel();
        currentLevel.GetComponent<InfluenceLevelScript>().hintsShown = hints;
        StartCoroutine(currentLevel.GetComponent<InfluenceLevelScript>().ShowHint());
    }

    public void SwitchEventSystem(bool b)
    {
        eventSystem.SetActive(b);
    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Returns true once only: when the "InfluenceCompleted" flag is still 0 and all 45 keys
    /// "isPassed1/World n/level" (worlds 1–3, levels 1–15) are set. It then sets the flag, so later
    /// calls return false.
    /// </summary>
    private bool CheckIfShowCongratulations()
    {
        if (PlayerPrefs.GetInt("InfluenceCompleted", 0) == 0)
        {
            for (var world = 1; world <= 3; world++)
            {
                for (var levelId = 1; levelId <= 15; levelId++)
                {
                    var strKey = string.Format("isPassed{0}/World {1}/{2}", 1, world, levelId);
                    if(PlayerPrefs.GetInt(strKey, 0) == 0)
                    {
                        return false;
                    }
                }
            }
        }
        else
        {
            return false;
        }
         
        PlayerPrefs.SetInt("InfluenceCompleted", 1);

        return true;
    }

    private void ShowCongratz()
    {
        UICanvas.transform.Find("Congratz").gameObject.SetActive(true);
    }
}
