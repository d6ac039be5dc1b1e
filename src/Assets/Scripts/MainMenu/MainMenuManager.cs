/*
 * Drives the main menu scene. On Awake it publishes itself as a static instance, resets time
 * settings, and loads saved maps, player data, skills and passives from PlayerProfile into shared
 * static fields. It then fills the name, level and currency labels and shows either the tutorial
 * or the 7-day login panel. Buttons toggle panel GameObjects and play clips through one shared
 * AudioSource, so a new clip replaces whatever was playing. When the app pauses or quits, the
 * static Notification class clears pending Android notifications and schedules reminder ones;
 * resuming cancels them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;

public class MainMenuManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake so other scripts can reach the menu without a reference; the last instance to
    /// wake overwrites it.
    /// </summary>
    public static MainMenuManager instance;
    [SerializeField]
    private GameObject uiSkill, uiInventory, uiShop, uiCraft, uiConfirmExit, uiReward, uiSpin, uiLogin7Day;
    [SerializeField]
    private Transform _enviroment;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Text txtCoin;
    [SerializeField]
    private Text txtGem;
    [SerializeField]
    private Text txtStamina;
    [SerializeField]
    private GameObject popupNoti;

    [SerializeField]
    public PassiveUpgrade passiveData;
    [SerializeField]
    private Animator compass_Animator;

    [SerializeField]
    private new AudioSource audio;

    [SerializeField]
    private AudioClip audioPress, audioFight,audioClickItem,audioEquipItem,audioUnEquipItem,
        audioOpenChest,audioItemOpening,audioNotEnough;
    [SerializeField]
    private GameObject[] listRedDotButton;

    [SerializeField]
    private GameObject noInternetPopup;
    /// <summary>
    /// Init runs here rather than in Start so the static player data is loaded before any Start
    /// method in the scene reads it.
    /// </summary>
    void Awake()
    {
        instance = this;
        Init();
    }
    void Start()
    {
        ScaleBackGround();
        ShowRedDotSkill();
        ShowRedDotInventory();
    }
    void Update()
    {
        // The Escape key (the Android back button in Unity) only opens the exit confirmation;
        // ExitGame does the actual quit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonConfirmExit(true);
         
        }
    }
    public void ShowRedDotInventory()
    {
        if (PlayerProfile.CheckNewItemInventory())
        {
            listRedDotButton[0].SetActive(true);
        }
        else
        {
            listRedDotButton[0].SetActive(false);
        }
    }
    public void ShowRedDotSkill()
    {
        // The skill badge lights if either a passive or a skill upgrade is possible.
        if (PlayerProfile.CheckCanUpgradePassive() || PlayerProfile.CheckCanUpgradeSkill())
        {
            listRedDotButton[1].SetActive(true);
        }
        else
        {
            listRedDotButton[1].SetActive(false);
        }
    }
    public void ClickPlayAdventure()
    {
        // Restarts the "Clicked" state on layer 0 from time 0, so repeated taps replay the
        // animation from the beginning.
        compass_Animator.Play("Clicked", 0, 0f);
        StartCoroutine(PlayAdventure());
    }
    public void ClickUISkill(bool check)
    {
        uiSkill.SetActive(check);
        PlayAudioButton();
        // The skill panel opens first and the no-internet popup appears over it; CloseNoInternet
        // then hides both the skill and inventory panels.
        if (check && !PlayerProfile.GetInternetConnection())
        {
            noInternetPopup.SetActive(true);
        }
    }

    public void CloseNoInternet()
    {
        uiSkill.SetActive(false);
        uiInventory.SetActive(false);
        noInternetPopup.SetActive(false);
    }
    public void ClickUIInventory(bool check)
    {
        uiInventory.SetActive(check);
        PlayAudioButton();
        if (check)
        {
            PlayerProfile.UpdateFBClickInventory();
            if (!PlayerProfile.GetInternetConnection())
            {
                noInternetPopup.SetActive(true);
            }
        }
    }
    public void ClickUIShop(bool check)
    {
        uiShop.SetActive(check);
        PlayAudioButton();
        if (check)
        {
            PlayerProfile.UpdateFBClickShop();
        }
    }
    public void ClickIconStamina()
    {
        uiShop.SetActive(true);
        // The shop tab number comes from these callers: 2 for stamina, 3 for gems and 4 for coins.
        // These icon handlers play no click sound.
        UIShopManager.instance.ButtonType(2);
    }
    public void ClickIconCoin()
    {
        uiShop.SetActive(true);
        UIShopManager.instance.ButtonType(4);
    }
    public void ClickIconGem()
    {
        uiShop.SetActive(true);
        UIShopManager.instance.ButtonType(3);
    }
    public void ClickUICraft(bool check)
    {
        uiCraft.SetActive(check);
        PlayAudioButton();
    }

    /// <summary>
    /// The one-second wait lets the fight sound and compass animation play before the map selector
    /// opens.
    /// </summary>
    System.Collections.IEnumerator PlayAdventure()
    {
        PlayAudioFight();
        yield return new WaitForSeconds(1f);
        SelectMapPanel.instance.EnableSelectMap(true);
    }
    void Init()
    {
        // Keeps the screen from dimming while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Time scale and physics step are reset to 1 and 0.02 s every time the menu initialises.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;

        GamePlayManager.listMaps = PlayerProfile.GetMaps();
        PlayerStats.playerData = PlayerProfile.GetDataPlayer();
        PlayerProfile.GetSkills();
        PlayerProfile.GetPassives();
        txtName.text = PlayerProfile.GetName();
        SetUICoin();
        SetUIGem();
        SetUIStamina();
        txtLevel.text = "LV. " + PlayerStats.playerData.level;

        // The order matters. CheckLogin7Day reads the "tutorial" key before CheckTutorial sets it
        // to 1, so on first launch the tutorial spawns and the login panel is skipped.
        CheckLogin7Day();
        CheckTutorial();
    }
    void CheckTutorial()
    {
        // An absent key reads as 0, which marks a first run; the flag is saved right after the
        // prefab is spawned.
        if (PlayerPrefs.GetInt("tutorial") == 0)
        {
            GameObject objTutorial = Resources.Load<GameObject>("UI/Tutorial");
            Instantiate(objTutorial);
            PlayerPrefs.SetInt("tutorial", 1);
        }
    }
    void CheckLogin7Day()
    {
        if (PlayerPrefs.GetInt("tutorial") != 0)
        {
            if (!PlayerProfile.CheckClaimedLogin())
            {
                uiLogin7Day.SetActive(true);
            }
        }
    }
    public void SetUICoin()
    {
        // Refreshing coins also re-evaluates the skill red dot, so each coin update through this
        // method refreshes that badge too.
        txtCoin.text = Hash.Convert(PlayerProfile.GetCoin().ToString());
        ShowRedDotSkill();
    }
    public void UpdateCoin(int amount)
    {
        // A zero amount skips both the save and the label refresh; negative amounts pass straight
        // to AddCoin.
        if (amount != 0)
        {
            PlayerProfile.AddCoin(amount);
            SetUICoin();
        }
    }
    public void UpdateGem(int amount)
    {
        if (amount != 0)
        {
            PlayerProfile.AddGem(amount);
            SetUIGem();
        }
    }
    public void UpdateStamina(int amount)
    {
        if (amount != 0)
        {
            PlayerProfile.AddStamina(amount);
            SetUIStamina();
        }
    }
    /// <summary>
    /// Unlike the other Update methods, this one has no zero guard and refreshes no label.
    /// </summary>
    public void UpdateSkillPoint(int amount)
    {
        PlayerProfile.AddSkillPoint(amount);
    }
    public void SetUIGem()
    {
        txtGem.text = Hash.Convert(PlayerProfile.GetGem().ToString()) + "";
    }
    public void SetUIStamina()
    {
        // Stamina is shown against a fixed 100, e.g. 45 shows as "45/100".
        txtStamina.text = PlayerProfile.GetStamina().ToString() + "/100";
    }
    public void CommingSoon()
    {
        LoadingScene.instance.PopUp("COMING SOON!");
        PlayAudioButton();
    }
    public void PlayAudioButton()
    {
        audio.clip = audioPress;
        audio.Play();
    }

    /// <summary>
    /// A null clip is ignored, leaving the current clip playing.
    /// </summary>
    public void PlayAudio(AudioClip clip)
    {
        if (clip != null)
        {
            audio.clip = clip;
            audio.Play();
        }
    }
    public void PlayAudioFight()
    {
        audio.clip = audioFight;
        audio.Play();
    }
    public void PlayAudioNotEnough()
    {
        if (audioNotEnough != null)
        {
            audio.clip = audioNotEnough;
            audio.Play();
        }
    }
    public void PlayAudioOpenChest()
    {
        if (audioOpenChest != null)
        {
            audio.clip = audioOpenChest;
            audio.Play();
        }
    }
    public void PlayAudioOpenItem()
    {
        if (audioItemOpening != null)
        {
            audio.clip = audioItemOpening;
            audio.Play();
        }
    }
    /// <summary>
    /// On quit, a lifetime event is logged and the reminder notifications are scheduled.
    /// </summary>
    void OnApplicationQuit()
    {
        PlayerProfile.UpdateFBLifeTime("quit_game");

        Notification.NotifiWhenQuitGame();
    }
    void OnApplicationPause(bool pause)
    {
        // Pausing schedules the reminders. Resuming resets TapToStart.timeStartPlay to the current
        // time and cancels all pending notifications.
        if (pause)
        {
            PlayerProfile.UpdateFBLifeTime("pause_game");
            Notification.NotifiWhenQuitGame();
        }
        else
        {
            TapToStart.timeStartPlay = Time.time;
            Notification.CancelAll();
        }
    }
    void ScaleBackGround()
    {
        // Example: a 2340x1080 screen gives 2.17, which is over 2, so the x scale becomes 1.1. A
        // 1920x1080 screen gives 1.78, so the scale set in the scene is kept.
        float ratio = ((float)Screen.width / (float)Screen.height);
        if (ratio > 2f)
            _enviroment.localScale = new Vector3(1.1f, 1, 1);
        else
        if (ratio > 1.8f)
            _enviroment.localScale = new Vector3(1.05f, 1, 1);
    }
    public void Notifi(string title,string content)
    {
        // The popup's first child must hold the title Text and its second child the content Text,
        // so their order in the hierarchy must be kept.
        popupNoti.gameObject.SetActive(true);
        popupNoti.transform.GetChild(0).GetComponent<Text>().text = title;
        popupNoti.transform.GetChild(1).GetComponent<Text>().text = content;
    }
    public void CloseNoti()
    {
        popupNoti.gameObject.SetActive(false);
        PlayAudioButton();
    }
    public void AudioClickItem()
    {
        PlayAudio(audioClickItem);
    }
    public void AudioEquipItem()
    {
        PlayAudio(audioEquipItem);
    }
    public void AudioUnEquipItem()
    {
        PlayAudio(audioUnEquipItem);
    }



    public void ButtonConfirmExit(bool check)
    {
        uiConfirmExit.SetActive(check);
        PlayAudioButton();
    }
    public void ExitGame()
    {
        Application.Quit();
    }
    public void ButtonReward(bool check)
    {
        uiReward.SetActive(check);
        PlayAudioButton();
    }
    public void ButtonSpin(bool check)
    {
        uiSpin.SetActive(check);
        PlayAudioButton();
    }
    public void ButtonLogin7Day(bool check)
    {
        uiLogin7Day.SetActive(check);
        PlayAudioButton();
    }

    /// <summary>
    /// Swaps the inventory panel for the craft panel and passes the item on; uiCraft must carry a
    /// UICraftManager component.
    /// </summary>
    public void ButtonCraftFromInventory(BaseItem item)
    {
        uiInventory.SetActive(false);
        uiCraft.SetActive(true);
        uiCraft.GetComponent<UICraftManager>().ButtonClickCraftFromInventory(item);
    }
}
/// <summary>
/// Schedules and cancels local notifications through NotificationManager; NOTIS index 5 is reserved
/// for the free-chest reminder.
/// </summary>
public static class Notification
{
  private static readonly string[] NOTIS = {
    "Your Stickman fighter are well rest, come and conquer the world !!!",
    "There are too many monsters appearing in your world. Come back and destroy them !!!",
    "Your World need a Hero! Can you be a Hero ???",
    "Your Stickman Fighter is feeling depressed. Come back and help the world better.",
    "Don't forget to get your Reward from Gift Box. It has so much benefit for you!",
    "Free Chest are available to open. Come and open to get Rewards !"
  };

  /// <summary>
  /// Delays in hours for NOTIS indexes 0 to 4; index 5 is timed from the chest cooldown instead.
  /// </summary>
  private static int[] TIME_NOTI_NOT_PLAY = { 8, 16, 32, 48, 1 };

  static void NotifiFixed(int index)
  {
    // A random Id keeps each scheduled notification separate. The delay is hours times 3600, so
    // index 4 fires after 3600 s, which is one hour.
    var notification = new NotificationParams
    {
      Id = UnityEngine.Random.Range(0, int.MaxValue),
      Delay = TimeSpan.FromSeconds(TIME_NOTI_NOT_PLAY[index] * 3600),
      Title = "Stickman Shadow",
      Message = NOTIS[index],
      Ticker = "Ticker",
      Sound = true,
      Vibrate = true,
      Light = true,
      SmallIcon = NotificationIcon.Bell,
      SmallIconColor = new UnityEngine.Color(0, 0.5f, 0),
      LargeIcon = "app_icon"
    };
    NotificationManager.SendCustom(notification);
  }
  public static void NotifiWhenQuitGame()
  {
    // Cancelling first stops repeated pause and quit events from stacking duplicate reminders.
    CancelAll();
    for (var i = 0; i < 5; i++) NotifiFixed(i);

    DateTime dateTimeStart;
    // A missing or unparsable saved start time falls back to now, which makes the elapsed time 0.
    try { dateTimeStart = Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("chest_free_timecd")); }
    catch (Exception) { dateTimeStart = DateTime.UtcNow; }
    var timeEnd = DateTime.UtcNow;
    int elapsedSeconds = (int)(timeEnd - dateTimeStart).TotalSeconds;
    // Example: 3600 s remaining and 600 s elapsed give 3000, so the chest reminder fires in 50
    // minutes. A result of 0 or less schedules nothing.
    int timeRemain = UnityEngine.PlayerPrefs.GetInt("chest_free_timeremain") - elapsedSeconds;
    if (timeRemain > 0) NotifiCustom(5, timeRemain);
  }
  /// <summary>
  /// The index must lie within 0 to 5 to address NOTIS; the delay is taken directly in seconds.
  /// </summary>
  public static void NotifiCustom(int index, int timeSeconds)
  {
    var notification = new NotificationParams
    {
      Id = UnityEngine.Random.Range(0, int.MaxValue),
      Delay = System.TimeSpan.FromSeconds(timeSeconds),
      Title = "Stickman Shadow",
      Message = NOTIS[index],
      Ticker = "Ticker",
      Sound = true,
      Vibrate = true,
      Light = true,
      SmallIcon = NotificationIcon.Bell,
      SmallIconColor = new UnityEngine.Color(0, 0.5f, 0),
      LargeIcon = "app_icon"
    };
    NotificationManager.SendCustom(notification);
  }
  public static void CancelAll()
  {
    NotificationManager.CancelAll();
  }
}
