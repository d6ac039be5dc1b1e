/*
 * Two chest cooldown timers on the main menu: one opened freely and one unlocked by a rewarded
 * video. Remaining seconds and a UTC timestamp go to PlayerPrefs on disable, pause or quit. On
 * enable or resume, CheckTimeWhenStart subtracts the time away to decide whether each chest is
 * ready or must keep counting. While a chest isn't ready, a coroutine ticks once a second, shows
 * HH:MM:SS and flips the chest to ready at zero. Opening a chest calls UIShopManager.RewardChest
 * and restarts its cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIOpenCoinChestFree : MonoBehaviour
{
    /// <summary>
    /// Live countdown in seconds. CountDownFree decrements it and SaveWhenOutScene stores it as the
    /// remaining time.
    /// </summary>
    private int currentTimeFree;
    private DateTime timeStartGameFree;

    private int currentTimeWatch;
    private DateTime timeStartGameWatch;

    [SerializeField]
    private GameObject buttonEnableFree, buttonEnableWatch;

    bool isReadyFree = false;
    bool isReadyWatch = false;

    /// <summary>
    /// Keeps each chest to one countdown coroutine. OnEnable resets it because deactivating the
    /// GameObject stops its coroutines.
    /// </summary>
    private bool isRunningCouFree = false;
    private bool isRunningCouWatch = false;

    [SerializeField]
    private Text txtTimeFree, txtTimeWatch;

    [SerializeField]
    private UIShopManager shop;

    /// <summary>
    /// Remaining seconds, worked out on start or set by a claim. SetStateReward* copies it into the
    /// live counter.
    /// </summary>
    int timeRemainFree;
    int timeRemainWatch;

    void CheckTimeWhenStart()
    {
        DateTime timeSaveOutGameFree;
        // An empty or unparsable saved string makes Convert.ToDateTime throw, so the time away
        // falls back to zero, as on first launch.
        try
        {
            timeSaveOutGameFree = Convert.ToDateTime(PlayerPrefs.GetString("chest_free_timecd"));
        }
        catch (Exception)
        {
            timeSaveOutGameFree = DateTime.UtcNow;
        }

        DateTime timeSaveOutGameWatch;
        try
        {
            timeSaveOutGameWatch = Convert.ToDateTime(PlayerPrefs.GetString("chest_free_timecd"));
        }
        catch (Exception)
        {
            timeSaveOutGameWatch = DateTime.UtcNow;
        }

        timeStartGameFree = DateTime.UtcNow;


        // Example: 600 seconds saved and 700 seconds away gives -100, so the chest is ready. On
        // first launch both values are 0, giving 0, and the countdown then turns ready on its
        // first step.
        int timeRemoteDisconnect = (int)(timeStartGameFree - timeSaveOutGameFree).TotalSeconds;
        timeRemainFree = PlayerPrefs.GetInt("chest_free_timeremain") - timeRemoteDisconnect;
        if (timeRemainFree < 0)
        {
            SetStateRewardFree(true);
        }
        else
        {
            SetStateRewardFree(false);
        }

        timeStartGameWatch = DateTime.UtcNow;
        int timeRemoteDisconnectWatch = (int)(timeStartGameWatch - timeSaveOutGameWatch).TotalSeconds;
        timeRemainWatch = PlayerPrefs.GetInt("chest_watch_timeremain") - timeRemoteDisconnect;
        if (timeRemainWatch < 0)
        {
            SetStateRewardWatch(true);
        }
        else
        {
            SetStateRewardWatch(false);
        }
    }

    public void ButtonOpenChestFree()
    {
        // Acts only when ready. It grants one chest through the shop (count 1, index 0, coin flag
        // set) and starts a four-hour (14400 s) cooldown.
        if (isReadyFree)
        {
            int index = UnityEngine.Random.Range(0, 3);
            index = index * 2 + 1;

            shop.RewardChest(1, 0, true);
            timeRemainFree = 4 * 3600;
            SetStateRewardFree(false);
        }
    }

    /// <summary>
    /// Has no ready check of its own. It grants one chest the same way and starts a two-hour (7200
    /// s) cooldown.
    /// </summary>
    public void RewardWatchVideoChestWatch()
    {
        int index = UnityEngine.Random.Range(0, 3);
        index = index * 2 + 1;

        shop.RewardChest(1, 0, true);
        timeRemainWatch = 2 * 3600;
        SetStateRewardWatch(false);
    }

    public void ButtonWatchVideoFree()
    {
        // Requests rewarded video id 1 with a placement tag; the reward is not granted here.
        if (PlayerProfile.GetInternetConnection())
        {
            RewardedManager.instance.ShowRewardedVideoAds(1,"video_reward_openchest");
            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
    }

    /// <summary>
    /// Ready shows FREE and the open button. Not ready copies timeRemainFree into the live counter
    /// and starts a countdown only if none is running; with one already running, only the counter
    /// is reset.
    /// </summary>
    void SetStateRewardFree(bool ready)
    {
        isReadyFree = ready;
        if (ready)
        {
            isRunningCouFree = false;
            txtTimeFree.alignment = TextAnchor.MiddleCenter;
            txtTimeFree.text = "FREE";
            buttonEnableFree.SetActive(true);
        }
        else
        {
            buttonEnableFree.SetActive(false);
            currentTimeFree = timeRemainFree;
            if (!isRunningCouFree)
            {
                txtTimeFree.alignment = TextAnchor.MiddleLeft;
                isRunningCouFree = true;
                StartCoroutine(CountDownFree());
            }
        }
    }

    void SetStateRewardWatch(bool ready)
    {
        isReadyWatch = ready;
        if (ready)
        {
            isRunningCouWatch = false;
            txtTimeWatch.text = string.Empty;
            buttonEnableWatch.SetActive(true);
        }
        else
        {
            buttonEnableWatch.SetActive(false);
            currentTimeWatch = timeRemainWatch;
            if (!isRunningCouWatch)
            {
                isRunningCouWatch = true;
                StartCoroutine(CountDownWatch());
            }
        }
    }

    IEnumerator CountDownFree()
    {
        // Decrements before checking, and StartCoroutine runs this first step at once, so the
        // displayed time is one second below the remaining value. A counter of 1 turns ready
        // without being displayed.
        while (!isReadyFree)
        {
            currentTimeFree--;
            if (currentTimeFree <= 0)
            {
                SetStateRewardFree(true);
            }
            else
            {
                int remain = currentTimeFree;
                // Splits seconds into fields: 3725 gives 1 hour, 2 minutes, 5 seconds, shown as
                // 01:02:05. Hours above 99 print in full.
                int hours = currentTimeFree / 3600;
                remain -= hours * 3600;
                int minutes = remain / 60;
                remain -= minutes * 60;
                int seconds = remain % 60;
                string textTime = string.Empty;
                if (hours < 10)
                {
                    textTime = "0" + hours + ":";
                }
                else
                {
                    textTime = hours + ":";
                }

                if (minutes < 10)
                {
                    textTime = textTime + "0" + minutes + ":";
                }
                else
                {
                    textTime = textTime + minutes + ":";
                }

                if (seconds < 10)
                {
                    textTime = textTime + "0" + seconds;
                }
                else
                {
                    textTime = textTime + seconds;
                }


                txtTimeFree.text = textTime;


                // WaitForSeconds uses scaled time, so the countdown follows Time.timeScale.
                yield return new WaitForSeconds(1);
            }
        }
    }

    IEnumerator CountDownWatch()
    {
        while (!isReadyWatch)
        {
            currentTimeWatch--;
            if (currentTimeWatch <= 0)
            {
                SetStateRewardWatch(true);
            }
            else
            {
                int remain = currentTimeWatch;
                int hours = currentTimeWatch / 3600;
                remain -= hours * 3600;
                int minutes = remain / 60;
                remain -= minutes * 60;
                int seconds = remain % 60;
                string textTime = string.Empty;
                if (hours < 10)
                {
                    textTime = "0" + hours + ":";
                }
                else
                {
                    textTime = hours + ":";
                }

                if (minutes < 10)
                {
                    textTime = textTime + "0" + minutes + ":";
                }
                else
                {
                    textTime = textTime + minutes + ":";
                }

                if (seconds < 10)
                {
                    textTime = textTime + "0" + seconds;
                }
                else
                {
                    textTime = textTime + seconds;
                }

                txtTimeWatch.text = textTime;
                yield return new WaitForSeconds(1);
            }
        }
    }

    /// <summary>
    /// Stores the live counters, not timeRemain*, with a UTC timestamp in current-culture text.
    /// CheckTimeWhenStart reads both back.
    /// </summary>
    public void SaveWhenOutScene()
    {
        PlayerPrefs.SetString("chest_free_timecd", DateTime.UtcNow.ToString());
        PlayerPrefs.SetInt("chest_free_timeremain", currentTimeFree);

        PlayerPrefs.SetString("chest_watch_timecd", DateTime.UtcNow.ToString());
        PlayerPrefs.SetInt("chest_watch_timeremain", currentTimeWatch);
    }

    private void OnApplicationQuit()
    {
        SaveWhenOutScene();
    }

    /// <summary>
    /// Resume recomputes from the saved values. A coroutine still running keeps going and only gets
    /// its counter overwritten.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveWhenOutScene();
        }
        else
        {
            CheckTimeWhenStart();
        }
    }

    /// <summary>
    /// Clearing the running flags lets CheckTimeWhenStart start fresh coroutines after
    /// reactivation.
    /// </summary>
    private void OnEnable()
    {
        isRunningCouFree = false;
        isRunningCouWatch = false;
        CheckTimeWhenStart();
    }

    private void OnDisable()
    {
        SaveWhenOutScene();
    }
}
