/*
 * Builds the level-select grid for one world, using the GameObject's name as the world id and mode
 * as the number in the PlayerPrefs keys. For each of the 15 level buttons it reads the "isOpen"
 * key. Open levels get a load listener and a passed toggle from "isPassed". Locked levels get a
 * LockerButton that offers a paid unlock. If any level is locked, the UnlockAll button offers the
 * whole set at ten times the level price.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelsContainerScript : MonoBehaviour
{
    public GameController.GameModes mode;
    public int price;

    void AddListener(Button b, int level)
    {
        // Listeners are cleared first, so calling SetUnlockedLevels again does not make one click
        // load a level twice.
        b.onClick.RemoveAllListeners();
        b.onClick.AddListener(() => GameController.LoadLevel((int)mode, gameObject.name, level));
        b.onClick.AddListener(() => SoundEngine.PlaySound(SoundEngine.Sound.MenuButton, 0.3f));
    }

    public void SetUnlockedLevels()
    {
        var lockedLevels = new List<int>();
        var unlockBtn = transform.Find("UnlockAll").GetComponent<Button>();
        var isLocked = false;
        for (int i = 0; i < 15; i++)
        {
            var button = transform.Find("Levels").GetChild(i).GetComponent<Button>();
            var text = transform.Find("Levels").GetChild(i).GetComponentInChildren<Text>();
            var toggle = transform.Find("Levels").GetChild(i).GetComponentInChildren<Toggle>();
            // The button is hidden on every pass and shown again after the loop only if some level
            // is locked.
            unlockBtn.gameObject.SetActive(false);
            if (PlayerPrefs.GetInt(string.Format("isOpen{0}/{1}/{2}", (int)mode, gameObject.name, i + 1), 0) == 1)
            {
                AddListener(button, i + 1);
                // Child 2 of a level button is its lock overlay; hiding it lets clicks reach the
                // button.
                transform.Find("Levels").GetChild(i).GetChild(2).gameObject.SetActive(false);
                button.interactable = true;
                text.text = (i + 1).ToString();
                toggle.isOn = PlayerPrefs.GetInt(string.Format("isPassed{0}/{1}/{2}", (int)mode, gameObject.name, i + 1), 0) == 1;
            }
            else
            {
                button.interactable = false;
                isLocked = true;
                lockedLevels.Add(i + 1);
                var unlockLevel = new Classes.UnlockLevelClass()
                {
                    mode = mode,
                    worldId = gameObject.name,
                    level = i + 1,
                    price = price
                };
                var locker = transform.Find("Levels").GetChild(i).GetChild(2).gameObject.AddComponent<LockerButton>();

                locker.AddClickListener(unlockLevel);
            }
        }
        if (isLocked)
        {
            unlockBtn.gameObject.SetActive(true);
            unlockBtn.onClick.RemoveAllListeners();
            var unlockWorld = new Classes.UnlockWorldClass
            {
                levels = lockedLevels.ToArray(),
                mode = mode,
                price = price * 10,
                worldId = gameObject.name
            };
            unlockBtn.onClick.AddListener(() => GameController.Instance.UnlockWorldAsk(unlockWorld));
            unlockBtn.onClick.AddListener(() => SoundEngine.PlaySound(SoundEngine.Sound.MenuButton, 0.3f));
        }
    }
}
