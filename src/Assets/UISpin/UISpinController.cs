/*
 * Runs a lucky wheel of 12 slots that spends spin points on weighted random rewards of coins, gems
 * or chests. Start builds a cumulative weight table, and ButtonStartSpin spends a point, rolls a
 * slot and tweens the wheel to it. The RewardSpin coroutine then waits for the tween to finish
 * before it shows the prize popup, and ButtonRewardSpin pays out the prize. Extra spin points come
 * from coins, a free timer and a rewarded video. The two timers each count 900 seconds in a
 * coroutine, and PlayerPrefs save them on disable, pause and quit as a UTC time plus the seconds
 * left. CheckTimeWhenStart restores them on enable and resume by taking away the time that has
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class UISpinController : MonoBehaviour {

    public static UISpinController instance;

    [SerializeField] private int angleRotate;
    [SerializeField] private float timeRotate;
    [SerializeField] private GameObject spinCircle;
    [SerializeField] private Text txtSpinPoint;
    [SerializeField] private Text txtPriceCoin;
    [SerializeField] private GameObject popupReward;
    [SerializeField] private Image imgReward;
    [SerializeField] private Text txtValueReward;
    [SerializeField] private Sprite[] listImgReward;
    [SerializeField] private int priceCoin;
    [SerializeField] private int[] valueReward;
    /// <summary>
    /// Relative weight of each of the 12 slots. A slot with weight 0 gets an empty range in the
    /// cumulative table and is never rolled.
    /// </summary>
    [SerializeField] private int[] rateReward;
    [SerializeField] private int typeReward;
    [SerializeField] private Animator cursorAnim;
    [SerializeField] private Animator spinAnim;
    [SerializeField] private AudioSource audio;
    [SerializeField] private AudioClip clipSpin;
    [SerializeField] private AudioClip clipStartSpin;
    [SerializeField] private AudioClip clipEndSpin;

    /// <summary>
    /// Running totals of rateReward. Slot i wins any roll above entry i-1 and up to entry i.
    /// </summary>
    int[] rateRewardRandom = new int[12];
    int totalRateReward = 0;

    /// <summary>
    /// True from the start of a spin until the popup appears. While it is set, new spins and
    /// closing the panel are ignored.
    /// </summary>
    bool isStartSpin = false;

    /// <summary>
    /// Seconds left on the video cooldown, counted down by CountDownWatch and saved by
    /// SaveWhenOutScene.
    /// </summary>
    int currentTimeWatch;

    int currentTimeFree;

    DateTime timeStartGameWatch;
    DateTime timeStartGameFree;

    [SerializeField] private GameObject buttonEnableWatch;
    [SerializeField] private GameObject buttonEnableFree;

    [SerializeField] private bool isReadyWatch = false;
    [SerializeField] private bool isReadyFree = false;
    /// <summary>
    /// These flags keep a second countdown coroutine from starting while one already runs. OnEnable
    /// clears them because Unity stops coroutines when the object is deactivated.
    /// </summary>
    private bool isRunningCouFree = false;
    private bool isRunningCouWatch = false;

    [SerializeField] private Text txtTimeWatch;
    [SerializeField] private Text txtTimeFree;

    /// <summary>
    /// Remaining seconds worked out on restore or reward, then copied into the current counters by
    /// SetStateButtonWatch and SetStateButtonFree.
    /// </summary>
    private int timeRemainWatch;
    private int timeRemainFree;

    private void Awake () {
        if (instance == null) {
            instance = this;
        }
    }

    void Start () {
        float ratio = (float) Screen.width / (float) Screen.height;
        // Ratios above 2 shrink the panel to 0.89. Ratios between 1.8 and 2 reset it to full size,
        // and narrower screens keep the scene's scale.
        if (ratio > 2f) {
            transform.localScale = new Vector3 (0.89f, 0.89f, 1f);
        } else if (ratio > 1.8f) {
            transform.localScale = new Vector3 (1f, 1f, 1f);
        }
        txtSpinPoint.text = PlayerProfile.GetSpinPoint () + string.Empty;
        txtPriceCoin.text = priceCoin + string.Empty;
        // Needs at least 12 entries in rateReward. Weights 5, 10, 3 and so on give totals of 5,
        // 15, 18 and so on.
        for (int i = 0; i < 12; i++) {
            totalRateReward += rateReward[i];
            rateRewardRandom[i] = totalRateReward;
        }
    }

    void UpdateSpinPoint (int amount) {
        PlayerProfile.AddSpinPoint (amount);
        txtSpinPoint.text = PlayerProfile.GetSpinPoint () + string.Empty;
    }

    public void ButtonStartSpin () {
        if (!isStartSpin) {
            // A spin costs one point, taken before the result is rolled.
            if (PlayerProfile.GetSpinPoint () > 0) {
                isStartSpin = true;
                MainMenuManager.instance.PlayAudio (clipStartSpin);
                PlayAudio (clipSpin);
                spinAnim.Play ("Press", 0, 0f);
                UpdateSpinPoint (-1);
                RandomReward ();
                // The int overload of Random.Range excludes its upper bound, so the padding is 1
                // to 28 degrees. That keeps the pointer inside a 30-degree slot.
                int ratePaddingAngle = UnityEngine.Random.Range (1, 29);
                // For example, with angleRotate 1800, slot 4 and padding 10, the angle is 1800 +
                // 90 + 10 = 1900 degrees.
                int angle = angleRotate + (typeReward - 1) * 30 + ratePaddingAngle;
                LeanTween.rotateZ (spinCircle, angle, timeRotate).setEase (LeanTweenType.easeInOutQuart);
                StartCoroutine (RewardSpin ());
            } else {
                LoadingScene.instance.PopUp ("NOT ENOUGH SPIN POINT");
            }
        }
    }

    void RandomReward () {
        // Draws an integer from 1 to the total, inclusive. With totals 5, 15, 18, a roll of 12 is
        // above 5 and at most 15, so slot 1 wins.
        float rateRandom = UnityEngine.Random.Range (1, totalRateReward + 1);
        float prevRate = 0;
        for (int i = 0; i < 12; i++) {
            if (rateRandom > prevRate && rateRandom <= rateRewardRandom[i]) {
                typeReward = i;
                break;
            }
            prevRate = rateRewardRandom[i];
        }
    }

    IEnumerator RewardSpin () {
        // Waits the same timeRotate as the tween, so the cursor and popup appear only once the
        // wheel has stopped.
        yield return new WaitForSeconds (timeRotate);
        cursorAnim.gameObject.SetActive(true);
        yield return new WaitForSeconds (0.2f);
        PlayAudio (clipEndSpin);
        cursorAnim.gameObject.SetActive(false);
        isStartSpin = false;
        popupReward.SetActive (true);
        // Slots 0, 3, 6, 7 and 10 use sprite 0; slots 1, 4 and 9 use sprite 1; slots 2 and 8 use
        // sprite 2; slots 5 and 11 use sprite 3. Each matches the payout type in ButtonRewardSpin.
        switch (typeReward) {
            case 0:
                SetUIPopUpReward (listImgReward[0]);
                break;
            case 1:
                SetUIPopUpReward (listImgReward[1]);
                break;
            case 2:
                SetUIPopUpReward (listImgReward[2]);
                break;
            case 3:
                SetUIPopUpReward (listImgReward[0]);
                break;
            case 4:
                SetUIPopUpReward (listImgReward[1]);
                break;
            case 5:
                SetUIPopUpReward (listImgReward[3]);
                break;
            case 6:
                SetUIPopUpReward (listImgReward[0]);
                break;
            case 7:
                SetUIPopUpReward (listImgReward[0]);
                break;
            case 8:
                SetUIPopUpReward (listImgReward[2]);
                break;
            case 9:
                SetUIPopUpReward (listImgReward[1]);
                break;
            case 10:
                SetUIPopUpReward (listImgReward[0]);
                break;
            case 11:
                SetUIPopUpReward (listImgReward[3]);
                break;
        }
    }

    void SetUIPopUpReward (Sprite sprite) {
        imgReward.sprite = sprite;
        txtValueReward.text = valueReward[typeReward] + string.Empty;
    }

    /// <summary>
    /// Pays out the slot rolled last: coins at 0, 3, 6, 7 and 10, gems at 1, 4 and 9, and chests at
    /// 2, 5, 8 and 11, each in the amount valueReward gives for that slot.
    /// </summary>
    public void ButtonRewardSpin () {
        popupReward.SetActive (false);
        switch (typeReward) {
            case 0:
                MainMenuManager.instance.UpdateCoin (valueReward[typeReward]);
                break;
            case 1:
                MainMenuManager.instance.UpdateGem (valueReward[typeReward]);
                break;
            case 2:
                //CHEST 1
                RewardChest (valueReward[typeReward], true);
                break;
            case 3:
                MainMenuManager.instance.UpdateCoin (valueReward[typeReward]);
                break;
            case 4:
                MainMenuManager.instance.UpdateGem (valueReward[typeReward]);
                break;
            case 5:
                //CHEST 2
                RewardChest (valueReward[typeReward], false);
                break;
            case 6:
                MainMenuManager.instance.UpdateCoin (valueReward[typeReward]);
                break;
            case 7:
                MainMenuManager.instance.UpdateCoin (valueReward[typeReward]);
                break;
            case 8:
                //CHEST 1
                RewardChest (valueReward[typeReward], true);
                break;
            case 9:
                MainMenuManager.instance.UpdateGem (valueReward[typeReward]);
                break;
            case 10:
                MainMenuManager.instance.UpdateCoin (valueReward[typeReward]);
                break;
            case 11:
                //CHEST 2
                RewardChest (valueReward[typeReward], false);
                break;
        }
        MainMenuManager.instance.PlayAudioButton ();
    }

    void RewardChest (int count, bool isCoinChest) {
        // Picks 0 to 2. Coin chests map to the odd ids 1, 3 and 5, and other chests map to the
        // even ids 0, 2 and 4.
        int id = UnityEngine.Random.Range (0, 3);
        if (isCoinChest) {
            id = id * 2 + 1;
        } else {
            id *= 2;
        }
        UIShopManager.instance.RewardChest (count, id, isCoinChest);
    }

    public void ButtonBuySpinCoin () {
        MainMenuManager.instance.PlayAudioButton ();
        // Buys one spin point for priceCoin, adding the point before the coins are deducted
        // through MainMenuManager.
        if (PlayerProfile.GetCoin () >= priceCoin) {
            UpdateSpinPoint (1);
            MainMenuManager.instance.UpdateCoin (-priceCoin);
        } else {
            LoadingScene.instance.PopUp ("NOT ENOUGH COINS");
        }
    }

    public void CloseSpin () {
        if (!isStartSpin) {
            gameObject.SetActive (false);
            MainMenuManager.instance.PlayAudioButton ();
        }
    }

    void PlayAudio (AudioClip clip) {
        if (clip != null) {
            audio.clip = clip;
            audio.Play ();
        }
    }

    /// <summary>
    /// Restores both timers by taking the seconds since the saved UTC time from the saved seconds
    /// left. A negative result means the spin is ready. A missing or unparsable time counts as no
    /// time passed.
    /// </summary>
    void CheckTimeWhenStart () {
        //watch
        DateTime savedTimeWatch;
        try {
            savedTimeWatch = Convert.ToDateTime (PlayerPrefs.GetString ("watch_video_timecd"));
        } catch (Exception) {
            savedTimeWatch = DateTime.UtcNow;
        }
        timeStartGameWatch = DateTime.UtcNow;
        int timeFromStart = (int) ((timeStartGameWatch - savedTimeWatch).TotalSeconds);
        // For example, a save with 900 seconds left that is restored 300 seconds later leaves 600
        // seconds, so the countdown resumes from 600.
        timeRemainWatch = PlayerPrefs.GetInt ("watch_video_timeremain") - timeFromStart;
        if (timeRemainWatch < 0) {
            SetStateButtonWatch (true);
        } else {
            SetStateButtonWatch (false);
        }
        //free
        DateTime savedTimeFree;
        try {
            savedTimeFree = Convert.ToDateTime (PlayerPrefs.GetString ("free_spin_timecd"));
        } catch (Exception) {
            savedTimeFree = DateTime.UtcNow;
        }
        timeStartGameFree = DateTime.UtcNow;
        int passTime = (int) ((timeStartGameFree - savedTimeFree).TotalSeconds);
        timeRemainFree = PlayerPrefs.GetInt ("free_spin_timeremain") - passTime;
        if (timeRemainFree < 0) {
            SetStateButtonFree (true);
        } else {
            SetStateButtonFree (false);
        }
    }

    /// <summary>
    /// Grants one point and starts a 900-second (15-minute) wait before the next free spin.
    /// </summary>
    public void ButtonFreeSpin () {
        if (isReadyFree) {
            UpdateSpinPoint (1);
            timeRemainFree = 900;
            SetStateButtonFree (false);
            MainMenuManager.instance.PlayAudioButton ();
        }
    }

    public void ButtonWatchVideoFreeSpin () {
        if (PlayerProfile.GetInternetConnection ()) {
            // This only requests the ad. The point is granted in RewardWatchVideo.
            RewardedManager.instance.ShowRewardedVideoAds (16, "video_reward_spin");
            MainMenuManager.instance.PlayAudioButton ();
        } else {
            LoadingScene.instance.PopUp ("No Internet Connection!");
        }
    }

    /// <summary>
    /// Grants one point and restarts the 900-second video cooldown.
    /// </summary>
    public void RewardWatchVideo () {
        UpdateSpinPoint (1);
        timeRemainWatch = 900;
        SetStateButtonWatch (false);
    }

    /// <summary>
    /// Ready clears the timer text and shows the button. Not ready hides the button and loads
    /// timeRemainWatch into the counter. If a countdown is already running, only its value is
    /// reset.
    /// </summary>
    void SetStateButtonWatch (bool ready) {
        isReadyWatch = ready;
        if (ready) {
            isRunningCouWatch = false;
            txtTimeWatch.text = string.Empty;
            buttonEnableWatch.SetActive (true);
        } else {
            buttonEnableWatch.SetActive (false);
            currentTimeWatch = timeRemainWatch;
            if (!isRunningCouWatch) {
                isRunningCouWatch = true;
                StartCoroutine (CountDownWatch ());
            }
        }
    }

    void SetStateButtonFree (bool ready) {
        isReadyFree = ready;
        if (ready) {
            isRunningCouFree = false;
            txtTimeFree.text = string.Empty;
            buttonEnableFree.SetActive (true);
        } else {
            buttonEnableFree.SetActive (false);
            currentTimeFree = timeRemainFree;
            if (!isRunningCouFree) {
                isRunningCouFree = true;
                StartCoroutine (CountDownFree ());
            }
        }
    }

    /// <summary>
    /// Counts down before it first draws, so a counter of 900 first shows 00:14:59. A counter at 0
    /// or less makes the button ready on the first pass.
    /// </summary>
    IEnumerator CountDownWatch () {
        while (!isReadyWatch) {
            currentTimeWatch--;
            if (currentTimeWatch <= 0) {
                SetStateButtonWatch (true);
            } else {
                int remain = currentTimeWatch;
                // Splits the seconds into hours, minutes and seconds, zero-padding each below 10.
                // For example, 3725 becomes 01:02:05.
                int hours = currentTimeWatch / 3600;
                remain = remain - hours * 3600;
                int minutes = remain / 60;
                remain = remain - minutes * 60;
                int seconds = remain % 60;
                string textTime = string.Empty;
                if (hours < 10) {
                    textTime = "0" + hours + ":";
                } else {
                    textTime = hours + ":";
                }

                if (minutes < 10) {
                    textTime = textTime + "0" + minutes + ":";
                } else {
                    textTime = textTime + minutes + ":";
                }

                if (seconds < 10) {
                    textTime = textTime + "0" + seconds;
                } else {
                    textTime = textTime + seconds;
                }
                txtTimeWatch.text = textTime;
                yield return new WaitForSeconds (1f);
            }
        }
    }

    IEnumerator CountDownFree () {
        while (!isReadyFree) {
            currentTimeFree--;
            if (currentTimeFree <= 0) {
                SetStateButtonFree (true);
            } else {
                int remain = currentTimeFree;
                int hours = currentTimeFree / 3600;
                remain = remain - hours * 3600;
                int minutes = remain / 60;
                remain = remain - minutes * 60;
                int seconds = remain % 60;
                string textTime = string.Empty;
                if (hours < 10) {
                    textTime = "0" + hours + ":";
                } else {
                    textTime = hours + ":";
                }

                if (minutes < 10) {
                    textTime = textTime + "0" + minutes + ":";
                } else {
                    textTime = textTime + minutes + ":";
                }

                if (seconds < 10) {
                    textTime = textTime + "0" + seconds;
                } else {
                    textTime = textTime + seconds;
                }
                txtTimeFree.text = textTime;
                yield return new WaitForSeconds (1f);
            }
        }
    }

    /// <summary>
    /// Saves the current counter with the present UTC time, so CheckTimeWhenStart can subtract the
    /// time that has passed later. A ready timer saves 0 or less, which restores as ready.
    /// </summary>
    public void SaveWhenOutScene () {
        //watch
        PlayerPrefs.SetString ("watch_video_timecd", DateTime.UtcNow.ToString ());
        PlayerPrefs.SetInt ("watch_video_timeremain", currentTimeWatch);
        //time free
        PlayerPrefs.SetString ("free_spin_timecd", DateTime.UtcNow.ToString ());
        PlayerPrefs.SetInt ("free_spin_timeremain", currentTimeFree);
    }

    void OnApplicationQuit () {
        SaveWhenOutScene ();
    }

    /// <summary>
    /// Saves on pause and re-derives both timers on resume, so time spent in the background counts.
    /// </summary>
    void OnApplicationPause (bool pause) {
        if (pause) {
            SaveWhenOutScene ();
        } else {
            CheckTimeWhenStart ();
        }
    }

    /// <summary>
    /// Clears the running flags before restoring, so SetStateButtonWatch and SetStateButtonFree
    /// start new countdowns in place of the ones stopped by deactivation.
    /// </summary>
    void OnEnable () {
        isRunningCouFree = false;
        isRunningCouWatch = false;
        CheckTimeWhenStart ();
    }

    void OnDisable () {
        SaveWhenOutScene ();
    }
}
