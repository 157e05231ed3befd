/*
 * Sets a lock overlay's button to ask GameController to unlock one level and to play the menu
 * click sound.
 */
using UnityEngine;
using UnityEngine.UI;


public class LockerButton : MonoBehaviour {

    public void AddClickListener(Classes.UnlockLevelClass level)
    {
        var btn = GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        GameController.Instance.UnlockLevelAsk(level));
        btn.onClick.AddListener(() => SoundEngine.PlaySound(SoundEngine.Sound.MenuButton, 0.3f));
    }	
}
