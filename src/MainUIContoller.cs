/*
 * Drives the in-game UI animator: the win screen, a timed return to the menu, and turning the
 * level scroller on or off. The static Instance is set in Start, so SwitchScrolling works only
 * after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class MainUIContoller : MonoBehaviour {
    public GameObject touchPanel;
    public static MainUIContoller Instance;


    Coroutine coroutine;
	// Use this for initialization
	void Start () {
        Instance = this;
    }

    public void GameFinished()
    {
        touchPanel.SetActive(false);
        GetComponent<Animator>().SetTrigger("WinScreen");
    }

    /// <summary>
    /// The stored coroutine blocks overlapping timers; it is cleared when the 5-second wait ends,
    /// so a later call can start a new one.
    /// </summary>
    public void AutoClose()
    {
        if (coroutine == null)
        {
            coroutine = StartCoroutine(AutoCloseCoroutine());
        }
    }

    IEnumerator AutoCloseCoroutine()
    {
        yield return new WaitForSeconds(5);
        GetComponent<Animator>().SetTrigger("Menu");
        coroutine = null;
    }

    public static void SwitchScrolling(bool b)
    {
        // Child 0 must carry both the ScrollRect and the ScrollSnap that page through the levels.
        Instance.transform.GetChild(0).GetComponent<ScrollRect>().enabled = b;
        Instance.transform.GetChild(0).GetComponent<ScrollSnap>().enabled = b;
    }
}
