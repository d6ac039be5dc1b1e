/*
 * Drives the in-game HUD. It forwards button presses to the player controller, animates the
 * cooldown masks and countdown text for dash and the three skills, fills the health and experience
 * bars, and offers two rewarded-video buffs. A CoolDown method starts a timer from PlayerStats'
 * cooldown time, Update runs it down each frame, and when it ends the matching Can method on the
 * controller is called. The buff icons drain over time and hide themselves unless a reward method
 * runs first. OnEnable resets all of this state every time the HUD becomes active.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerController : MonoBehaviour
{
    public static UIPlayerController instance;

    private PlayerController player;
    private PlayerManager manager;

    [SerializeField] private Player data;

    [SerializeField] private Image mashDash;

    [SerializeField] private Image mashSkill1;

    [SerializeField] private Image mashSkill2;

    [SerializeField] private Image mashSkill3;
    
    [SerializeField] private Text txtCDDash;

    [SerializeField] private Text txtCDSkill1;

    [SerializeField] private Text txtCDSkill2;

    [SerializeField] private Text txtCDSkill3;

    [SerializeField] private Image healthBar;

    [SerializeField] private Image expBar;

    [SerializeField] private GameObject imgBuffDamage;
    [SerializeField] private GameObject imgBuffArmor;

    /// <summary>
    /// The background images of the two buff icons, taken from each icon's first child. Their fill
    /// shows how much time is left on the offer.
    /// </summary>
    private Image imgBGBuffDamage;
    private Image imgBGBuffArmor;

    /// <summary>
    /// Set to true once a buff offer is over, whether it was taken or timed out. While false,
    /// Update keeps draining the icon.
    /// </summary>
    private bool isBuffDamage;
    private bool isBuffArmor;
    
    /// <summary>
    /// Seconds left on each cooldown, shown in the countdown text.
    /// </summary>
    float timeRemainDash;

    float timeRemainSkill1;

    float timeRemainSkill2;

    float timeRemainSkill3;

    /// <summary>
    /// True while a cooldown is running. Update only changes a mask and its text while that mask's
    /// flag is set.
    /// </summary>
    bool isCoolDownDash;

    bool isCoolDownSkill1;

    bool isCoolDownSkill2;

    bool isCoolDownSkill3;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnEnable()
    {
        // These lookups happen here because OnEnable runs before Start, and the reset below needs
        // them.
        imgBGBuffDamage = imgBuffDamage.transform.GetChild(0).GetComponent<Image>();
        imgBGBuffArmor = imgBuffArmor.transform.GetChild(0).GetComponent<Image>();
        imgBGBuffDamage.fillAmount = 1;
        imgBGBuffArmor.fillAmount = 1;
        mashDash.fillAmount = 0;
        mashSkill1.fillAmount = 0;
        mashSkill2.fillAmount = 0;
        mashSkill3.fillAmount = 0;
        isCoolDownDash = false;
        isCoolDownSkill1 = false;
        isCoolDownSkill2 = false;
        isCoolDownSkill3 = false;
        isBuffDamage = false;
        isBuffArmor = false;
        // Remaining times start at the full cooldown. This reads PlayerStats.instance, so that
        // instance must already exist when the HUD is enabled.
        timeRemainDash = PlayerStats.instance.timeCoolDownDash;
        timeRemainSkill1 = PlayerStats.instance.timeCoolDownSkill1;
        timeRemainSkill2 = PlayerStats.instance.timeCoolDownSkill2;
        timeRemainSkill3 = PlayerStats.instance.timeCoolDownSkill3;
    }

    private void Start()
    {
        player = PlayerController.instance;
        manager = PlayerManager.instance;

        // Integer formula baseExp + (baseExp + level) × level, e.g. baseExp 100 and level 2 give
        // 100 + 102 × 2 = 304. The casts make the bar value a float ratio of current to needed
        // experience.
        int maxExp = manager.data.baseExp + (manager.data.baseExp + manager.playerData.level)*manager.playerData.level;
        UpdateExpBar((float)PlayerProfile.GetEXP()/(float)maxExp);
    }

    void Update()
    {
        if (isCoolDownDash)
        {
            // The mask shrinks by 1/cooldown per second, so it empties in the cooldown time. For
            // example, a 4 s cooldown drains 0.25 per second.
            mashDash.fillAmount -= (1 / PlayerStats.instance.timeCoolDownDash) * Time.deltaTime;
            timeRemainDash -= Time.deltaTime;
            txtCDDash.text = timeRemainDash.ToString("F1");
            // When the timer runs out, the mask, text and timer are reset and the controller is
            // told the dash can be used again. The three skill blocks below follow the same steps.
            if (timeRemainDash <= 0)
            {
                mashDash.fillAmount = 0;
                timeRemainDash = PlayerStats.instance.timeCoolDownDash;
                isCoolDownDash = false;
                txtCDDash.text = string.Empty;
                player.CanDash();
            }
        }

        if (isCoolDownSkill1)
        {
            mashSkill1.fillAmount -= (1 / PlayerStats.instance.timeCoolDownSkill1) * Time.deltaTime;
            timeRemainSkill1 -= Time.deltaTime;
            txtCDSkill1.text = timeRemainSkill1.ToString("F1");
            if (timeRemainSkill1 <= 0)
            {
                mashSkill1.fillAmount = 0;
                timeRemainSkill1 = PlayerStats.instance.timeCoolDownSkill1;
                isCoolDownSkill1 = false;
                txtCDSkill1.text = string.Empty;
                player.CanSkill1();
            }
        }

        if (isCoolDownSkill2)
        {
            mashSkill2.fillAmount -= (1 / PlayerStats.instance.timeCoolDownSkill2) * Time.deltaTime;
            timeRemainSkill2 -= Time.deltaTime;
            txtCDSkill2.text = timeRemainSkill2.ToString("F1");
            if (timeRemainSkill2 <= 0)
            {
                mashSkill2.fillAmount = 0;
                timeRemainSkill2 = PlayerStats.instance.timeCoolDownSkill2;
                isCoolDownSkill2 = false;
                txtCDSkill2.text = string.Empty;
                player.CanSkill2();
            }
        }

        if (isCoolDownSkill3)
        {
            mashSkill3.fillAmount -= (1 / PlayerStats.instance.timeCoolDownSkill3) * Time.deltaTime;
            timeRemainSkill3 -= Time.deltaTime;
            txtCDSkill3.text = timeRemainSkill3.ToString("F1");
            if (timeRemainSkill3 <= 0)
            {
                mashSkill3.fillAmount = 0;
                timeRemainSkill3 = PlayerStats.instance.timeCoolDownSkill3;
                isCoolDownSkill3 = false;
                txtCDSkill3.text = string.Empty;
                player.CanSkill3();
            }
        }
        
        if (!isBuffDamage)
        {
            // With a starting fill of 1 and a drain of 0.05 per second, an offer that is not taken
            // disappears after 20 seconds.
            imgBGBuffDamage.fillAmount -= 0.05f * Time.deltaTime;
            if (imgBGBuffDamage.fillAmount <= 0)
            {
                imgBuffDamage.SetActive(false);
                isBuffDamage = true;
            }
        }

        if (!isBuffArmor)
        {
            imgBGBuffArmor.fillAmount -= 0.05f * Time.deltaTime;
            if (imgBGBuffArmor.fillAmount <= 0)
            {
                imgBuffArmor.SetActive(false);
                isBuffArmor = true;
            }
        }
    }

    public void Attack()
    {
        player.ButtonAttack();
    }

    public void Dash()
    {
        player.ButtonDash();
    }
    
    public void Skill1()
    {
        player.ButtonSkill1();
    }

    public void Skill2()
    {
        player.ButtonSkill2();
    }
    
    public void Skill3()
    {
        player.ButtonSkill3();
    }

    /// <summary>
    /// Starts the dash cooldown with a full mask and the current cooldown time. Calling it again
    /// restarts the timer from full; the skill versions below work the same way.
    /// </summary>
    public void CoolDownDash()
    {
        isCoolDownDash = true;
        timeRemainDash = PlayerStats.instance.timeCoolDownDash;
        mashDash.fillAmount = 1;
    }

    public void CoolDownSkill1()
    {
        isCoolDownSkill1 = true;
        timeRemainSkill1 = PlayerStats.instance.timeCoolDownSkill1;
        mashSkill1.fillAmount = 1;
    }

    public void CoolDownSkill2()
    {
        isCoolDownSkill2 = true;
        timeRemainSkill2 = PlayerStats.instance.timeCoolDownSkill2;
        mashSkill2.fillAmount = 1;
    }
    
    public void CoolDownSkill3()
    {
        isCoolDownSkill3 = true;
        timeRemainSkill3 = PlayerStats.instance.timeCoolDownSkill3;
        mashSkill3.fillAmount = 1;
    }

    /// <summary>
    /// Takes a 0–1 fraction, because the value is used directly as fillAmount.
    /// </summary>
    public void UpdateHealthBar(float health)
    {
        healthBar.fillAmount = health;
    }
    
    public void UpdateExpBar(float exp)
    {
        expBar.fillAmount = exp;
    }

    public void ButtonWatchBuffDamage()
    {
        // Asks the rewarded-ad manager to show a video with this id and placement name.
        RewardedManager.instance.ShowRewardedVideoAds(3, "video_reward_xdamage");
    }
    
    public void RewardBuffDamage()
    {
        // Multiplies the manager's current damage by 1.3, e.g. 30 becomes 39. Hiding the icon and
        // setting the flag stop Update from draining it.
        manager.damage *= 1.3f;
        imgBuffDamage.SetActive(false);
        isBuffDamage = true;
    }

    public void ButtonWatchBuffArmor()
    {
        RewardedManager.instance.ShowRewardedVideoAds(4, "video_reward_xarmor");
    }

    public void RewardBuffArmor()
    {
        // Works like the damage buff, but applies to the manager's armor.
        manager.armor *= 1.3f;
        imgBuffArmor.SetActive(false);
        isBuffArmor = true;
    }
}
