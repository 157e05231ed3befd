/*
 * Drives a daily-reward button. While the target time is still ahead, it shows a countdown and
 * disables the button. Once the target time is reached, it shows the collect text with the reward
 * amount and enables the button. Update refreshes the countdown every frame and calls SetupTimer
 * again when the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TimerScript : MonoBehaviour {
    DateTime targetTime;
    bool ticking = false;
    Text text;

    private void OnEnable()
    {
        GameController.Instance.CheckDailyReward();
    }

    public void SetupTimer(DateTime target)
    {
        text = GetComponent<Text>();
        if(target <= DateTime.Now)
        {
            ticking = false;
            // Literal backslash-n sequences in the language string become real line breaks before
            // the reward amount is inserted.
            GetComponent<Text>().text = String.Format(LangManager.currentLangStrings.CollectCoins.Replace("\\n", "\n"), 
                GameController.Instance.DailyRewardAmount);
            GetComponent<Button>().interactable = true;
        }
        else
        {
            ticking = true;
            targetTime = target;
            TimeSpan span = targetTime - DateTime.Now;
            // Shows only the Hours component of the span, so 1h 2m 3s appears as 01:02:03.
            text.text = String.Format("{0:d2}:{1:d2}:{2:d2}", span.Hours, span.Minutes, span.Seconds);
            GetComponent<Button>().interactable = false;
        }
    }

    private void Update()
    {
        if(ticking)
        {
            var span = targetTime - DateTime.Now;
            if (span > TimeSpan.Zero)
            {
                text.text = String.Format("{0:d2}:{1:d2}:{2:d2}", span.Hours, span.Minutes, span.Seconds);
            }
            else
            {
                // Passing the current time takes the first branch, which stops ticking and enables
                // collection.
                SetupTimer(DateTime.Now);
            }
        }
    }

    public void Collect()
    {
        GameController.DailyCollect();
    }
}
