/*
 * Runs the sequence puzzle: it builds each level from a prefab, checks whether every target slot
 * holds the right element, and on a win records progress in PlayerPrefs and advances world and
 * level. Levels sit side by side and the camera follows the newest.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SequenceGameController : MonoBehaviour
{
    public static SequenceGameController Instance;

    public GameObject canvas, rootContainers, targetContainers, lvlPrefab, currentLevel, UICanvas;
    public GameObject[] UIElements;

    private float lvlPosition;

    private bool lastLevel = false;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        ChangeLevel();
    }

    public void CheckResult()
    {
        // A win needs no empty target slot; that test runs first so Calculate, which reads every
        // slot's nestedElement, never meets an empty one.
        var containers = targetContainers.transform.GetComponentsInChildren<SequenceContainer>().Where(c => c.nestedElement == null).ToList();

        if(containers.Count() == 0 && Calculate()) //is Level will be WIN
        {
            currentLevel.GetComponent<SequenceLevel>().Block();
            // Progress keys look like isPassed0/World 1/3; the fixed 0 is part of every key.
            var key = string.Format("isPassed{0}/{1}/{2}", 0, GameController.worldId, GameController.levelId);
            PlayerPrefs.SetInt(key, 1);
            GameController.levelId++;

            // After level 15 the world advances, World 1 to 2 to 3; finishing World 3 sets
            // lastLevel so the next ChangeLevel returns to scene 0.
            if(GameController.levelId > 15)
            {
                switch (GameController.worldId.ToLower())
                {
                    case "world 1":
                        GameController.worldId = "World 2"; break;
                    case "world 2":
                        GameController.worldId = "World 3"; break;
                    case "world 3":
                        lastLevel = true; break;
                }
                GameController.levelId = 1;
            }
            if (ShowCongratulations())
            {
            }
            UICanvas.GetComponent<MainUIContoller>().GameFinished();

            // Uses the already advanced ids, so finishing World 1 level 15 opens isOpen0/World
            // 2/1.
            var keyNext = string.Format("isOpen{0}/{1}/{2}", 0, GameController.worldId, GameController.levelId);
            PlayerPrefs.SetInt(keyNext, 1);
        }
    }

    private bool Calculate()
    {
        var containers = targetContainers.transform.GetComponentsInChildren<SequenceContainer>();
        foreach (var container in containers)
        {
            //If elements are not placed idealy - Level will not be WIN
            if (container.nestedElement.GetComponent<SequenceElementScript>().id != container.neededId)
                return false;
        }

        return true;
    }

    public void ChangeLevel() 
    {
        if(lastLevel)
            SceneManager.LoadScene(0);
        // The old level is destroyed after two seconds, and each new one sits 450 units to the
        // right of the previous one.
        Destroy(currentLevel, 2);
        currentLevel = Instantiate(lvlPrefab);
        currentLevel.transform.SetParent(canvas.transform, false);
        currentLevel.transform.localPosition = new Vector2(lvlPosition, 0);
        // Falls back to world 1, level 2 when no world is set or the level id is not positive.
        currentLevel.GetComponent<SequenceLevel>().SetupLevel(string.IsNullOrEmpty(GameController.worldId) ? "world 1" : GameController.worldId, GameController.levelId > 0 ? GameController.levelId : 2);
        rootContainers = currentLevel.transform.Find("RootPlaces").gameObject;
        targetContainers = currentLevel.transform.Find("TargetPlaces").gameObject;
        CameraController.targetPosition = new Vector3(currentLevel.transform.position.x, currentLevel.transform.position.y, -90);
        lvlPosition += 450;
    }

    public void Hint()
    {
        currentLevel.GetComponent<SequenceLevel>().Hint();
    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Returns true only once: the first time all 45 levels across three worlds have pass keys,
    /// after which SequenceCompleted makes it return false.
    /// </summary>
    private bool ShowCongratulations()
    {
        if (PlayerPrefs.GetInt("SequenceCompleted", 0) == 0)
        {
            for (int i = 1; i <= 3; i++)
            {
                for (int j = 1; j <= 15; j++)
                {
                    var key = string.Format("isPassed{0}/{1}/{2}", 0, "World " + i, j);
                    if (PlayerPrefs.GetInt(key, 0) == 0)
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

        PlayerPrefs.SetInt("SequenceCompleted", 1);
        return true;
    }
}
