/*
 * Four rewarded-video bonuses on the main menu: coins, gems, skill points and stamina at indexes
 * 0–3, each with its own cooldown. Each VideoReward holds the next payout, cooldown length,
 * remaining seconds and a saved UTC timestamp, and static helpers load and save the list. On
 * enable or resume, the time away since the last save is subtracted to mark each slot ready or
 * start its countdown coroutine. On disable, pause or quit, the live counters are written back.
 * RewardedWatchVideo pays the stored value, rolls the next one and restarts that slot's cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static ConstManager;
using static PlayerProfile;

/// <summary>
/// A serializable wrapper, so the list is stored as one object. The constructor gives every new
/// instance an empty list rather than null.
/// </summary>
[Serializable]
public class ListVideoReward
{
    public List<VideoReward> videoRewards;

    public ListVideoReward()
    {
        videoRewards = new List<VideoReward>();
    }
}

[Serializable]
public class VideoReward
{
    /// <summary>
    /// value is the next payout, and timeRemain is the seconds left at the last save. timeSaveOut
    /// is that save's UTC time as text.
    /// </summary>
    public int value;
    public int timeRecive;
    public int timeRemain;
    public string timeSaveOut;

    public VideoReward(int value, int timeRecive, int timeRemain, string timeSaveOut)
    {
        this.value = value;
        this.timeRecive = timeRecive;
        this.timeRemain = timeRemain;
        this.timeSaveOut = timeSaveOut;
    }
}

public class UIRewardManager : MonoBehaviour
{
    public static UIRewardManager instance;

    [SerializeField]
    private GameObject[] buttonEnable;

    [SerializeField]
    private Text[] txtTime;

    [SerializeField]
    private Text[] txtValue;


    [SerializeField]
    private List<VideoReward> videoRewards;

    /// <summary>
    /// Live countdown per slot, saved as timeRemain on exit. All per-slot arrays hold exactly four
    /// entries.
    /// </summary>
    private int[] currentTime = new int[4];

    private DateTime[] timeStartGame = new DateTime[4];

    [SerializeField]
    private bool[] isReady = new bool[4];

    [SerializeField]
    private bool[] isRunningCou = new bool[4];

    private IEnumerator[] coroutine = new IEnumerator[4];

    [SerializeField]
    private int[] timeRemain = new int[4];

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        videoRewards = GetListVideoReward().videoRewards;

        // An empty save gets defaults: 2000 coins, 10 gems, 1 skill point and 10 stamina, all with
        // 0 seconds remaining.
        if (videoRewards.Count == 0)
        {
            VideoReward reward1 = new VideoReward(2000, ADS_REWARD_TIME_RECIVED[0], 0, DateTime.UtcNow.ToString());
            VideoReward reward2 = new VideoReward(10, ADS_REWARD_TIME_RECIVED[1], 0, DateTime.UtcNow.ToString());
            VideoReward reward3 = new VideoReward(1, ADS_REWARD_TIME_RECIVED[2], 0, DateTime.UtcNow.ToString());
            VideoReward reward4 = new VideoReward(10, ADS_REWARD_TIME_RECIVED[3], 0, DateTime.UtcNow.ToString());
            videoRewards.Add(reward1);
            videoRewards.Add(reward2);
            videoRewards.Add(reward3);
            videoRewards.Add(reward4);

            SaveListVideoReward(videoRewards);
        }

        // A saved list with only three entries gets the stamina slot appended, so every list
        // reaches four entries.
        if (videoRewards.Count == 3)
        {
            VideoReward reward4 = new VideoReward(10, ADS_REWARD_TIME_RECIVED[3], 0, DateTime.UtcNow.ToString());
            videoRewards.Add(reward4);
            SaveListVideoReward(videoRewards);
        }

        SetValueReward();
    }

    void CheckTimeWhenStart()
    {
        // Assumes at most four entries, to match the four-slot arrays.
        for (int i = 0; i < videoRewards.Count; i++)
        {
            DateTime timeSaveOutGame;
            try
            {
                timeSaveOutGame = Convert.ToDateTime(videoRewards[i].timeSaveOut);
            }
            catch (Exception)
            {
                timeSaveOutGame = DateTime.UtcNow;
            }

            timeStartGame[i] = DateTime.UtcNow;

            // Example: 300 s left at save and 500 s away gives -200, so the slot is ready. A
            // result of exactly 0 starts a countdown that turns ready on its first step.
            int timeRemoteDisconnect = (int)(timeStartGame[i] - timeSaveOutGame).TotalSeconds;
            timeRemain[i] = videoRewards[i].timeRemain - timeRemoteDisconnect;
            if (timeRemain[i] < 0)
            {
                SetStateReward(true, i);
            }
            else
            {
                SetStateReward(false, i);
            }
        }
    }

    public void RewardedWatchVideo(int index)
    {
        // The cooldown constant is in minutes, e.g. 30 becomes 1800 s. The slot is locked before
        // it pays out.
        timeRemain[index] = ADS_REWARD_TIME_RECIVED[index] * 60;

        SetStateReward(false, index);

        switch (index)
        {
            case 0:
                // Pays the stored value, then rolls the next coin amount: a random 10–49 times
                // (int)(100 × (1 + level × 0.1)). At level 5 the multiplier is 150, so a roll of
                // 20 gives 3000.
                MainMenuManager.instance.UpdateCoin(videoRewards[index].value);
                int coin = UnityEngine.Random.Range(10, 50);
                coin *= (int)(100f * (1f + PlayerStats.playerData.level * 0.1f));
                videoRewards[0].value = coin;
                break;

            case 1:
                MainMenuManager.instance.UpdateGem(videoRewards[index].value);
                // Next gem payout is 5 to 9, since the int max is exclusive.
                videoRewards[1].value = UnityEngine.Random.Range(5, 10);
                break;

            case 2:
                MainMenuManager.instance.UpdateSkillPoint(videoRewards[index].value);
                videoRewards[2].value = 1;
                break;

            case 3:
                MainMenuManager.instance.UpdateStamina(videoRewards[index].value);
                videoRewards[3].value = 10;
                break;
        }

        // Saves at once so the new payout values persist. Saved timeRemain changes only in
        // SaveWhenOutScene.
        SaveListVideoReward(videoRewards);
        SetValueReward();
        LoadingScene.instance.PopUp("CONGRATULATION!");
    }

    public void ButtonWatchVideoFree(int index)
    {
        if (isReady[index] && PlayerProfile.GetInternetConnection())
        {
            // Rewarded ad ids for these slots are index + 5, i.e. 5 to 8, each with its own
            // placement tag.
            RewardedManager.instance.ShowRewardedVideoAds(index + 5, ADS_REWARD_TYPE_MAINMENU[index]);
            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
    }

    /// <summary>
    /// Ready clears the timer text and shows the button. Otherwise it copies timeRemain into the
    /// live counter and starts a countdown only if that slot has none running.
    /// </summary>
    void SetStateReward(bool ready, int index)
    {
        isReady[index] = ready;
        if (ready)
        {
            txtTime[index].text = string.Empty;
            buttonEnable[index].SetActive(true);
            isRunningCou[index] = false;
        }
        else
        {
            buttonEnable[index].SetActive(false);
            currentTime[index] = timeRemain[index];
            if (!isRunningCou[index])
            {
                isRunningCou[index] = true;
                coroutine[index] = CountDown(index);
                StartCoroutine(coroutine[index]);
            }
        }
    }



    IEnumerator CountDown(int index)
    {
        while (!isReady[index])
        {
            // Same tick as the chest timers: decrement first, format HH:MM:SS, then wait one
            // scaled second. A counter of 4001 shows 01:06:40.
            currentTime[index]--;
            if (currentTime[index] <= 0)
            {
                SetStateReward(true, index);
            }
            else
            {
                int remain = currentTime[index];
                int hours = currentTime[index] / 3600;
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

                txtTime[index].text = textTime;
                yield return new WaitForSeconds(1);
            }
        }
    }

    public void SaveWhenOutScene()
    {
        // Writes every slot's live counter with a fresh UTC timestamp, then saves the list.
        for (int i = 0; i < videoRewards.Count; i++)
        {
            videoRewards[i].timeSaveOut = DateTime.UtcNow.ToString();
            videoRewards[i].timeRemain = currentTime[i];
        }

        SaveListVideoReward(videoRewards);
    }

    private void OnApplicationQuit()
    {
        SaveWhenOutScene();
    }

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

    private void OnEnable()
    {
        // Clears the running flags because deactivation stops coroutines, then rebuilds the timers
        // and refreshes the value labels.
        for (int i = 0; i < 4; i++)
        {
            isRunningCou[i] = false;
        }
        CheckTimeWhenStart();

        SetValueReward();
    }

    void SetValueReward()
    {
        for (int i = 0; i < videoRewards.Count; i++)
        {
            // Labels show the next payout with a plus sign, e.g. +2000.
            txtValue[i].text = "+" + videoRewards[i].value;
        }
    }

    private void OnDisable()
    {
        SaveWhenOutScene();
    }
}
