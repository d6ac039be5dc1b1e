/*
 * Shows the skill and passive upgrade panel and applies upgrades to the player profile. Skills
 * cost skill points and passives cost coins, with prices from a table that MainMenuManager
 * provides. The panel holds one current selection, made of the isSelectSkill mode flag, a current
 * index and the matching Skill or Passive. The ButtonSkill and ButtonPassive handlers set that
 * selection before they redraw the level pips, description text and upgrade button. ButtonUpgrade
 * then sends the purchase to UpgradeSkill or UpgradePassive according to the mode. Both check the
 * price and the character-level cap, then refresh the same widgets and play effects.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class UISkillManager : MonoBehaviour {
    /// <summary>
    /// Awake sets this only while it is null, so the first panel to wake stays the shared instance.
    /// </summary>
    public static UISkillManager instance;
    [SerializeField] private Transform uiMain;
    [SerializeField] private Transform uiBack;
    [SerializeField] private Transform[] skills;
    [SerializeField] private Transform[] passives;
    [SerializeField] private Image[] listLevelUpgrade;
    [SerializeField] private Sprite[] listImgSkill;
    [SerializeField] private Sprite[] listImgPassive;
    [SerializeField] private Image inforImg;
    [SerializeField] private Image BGInforImg;
    [SerializeField] private Sprite inforBGSKill;
    [SerializeField] private Sprite inforBGPassive;
    [SerializeField] private Sprite spriteSkillPoint;
    [SerializeField] private Sprite spriteCoin;
    /// <summary>
    /// Sprite painted on the level pips. ButtonSkill sets it to the skill-point icon and
    /// ButtonPassive sets it to the coin icon, both before the pips are redrawn.
    /// </summary>
    Sprite curSpriteUpgrade;
    [SerializeField] private Text txtSkillPoint;
    [SerializeField] private Text txtNameUpgrade;
    [SerializeField] private Text txtDesUpgrade;
    [SerializeField] private Text txtInforUpgrade;
    [SerializeField] private Text txtValueNeedUpgrade;
    [SerializeField] private GameObject btnUpgradeEnable;
    [SerializeField] private GameObject effectUpgradeIcon;
    [SerializeField] private AudioClip clipUpgradeSuccess;
    [SerializeField] private AudioClip clipUpgradeSuccess2;
    [SerializeField] private AudioClip clipUpgradeError;
    PassiveUpgrade passiveData;
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject fxLevelUp;
    /// <summary>
    /// Starts true, so the first draw in InitUI treats the panel as showing skill index 0.
    /// </summary>
    bool isSelectSkill = true;
    Skill curSkill;
    Passive curPassive;
    int curSelectIndexSKill;
    int curSelectIndexPassive;
    public Player data;

    private void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    /// <summary>
    /// Runs each time the panel opens, so the skill-point total is re-read from PlayerProfile and
    /// any level-up effect left from the last visit is hidden.
    /// </summary>
    void OnEnable () {
        txtSkillPoint.text = PlayerProfile.GetSkillPoint () + string.Empty;
        fxLevelUp.SetActive (false);
    }

    void Start () {
        // Price table for passives. UpdateBtnUpgrade and UpgradePassive read it only in passive
        // mode.
        passiveData = MainMenuManager.instance.passiveData;
        ScaleUI ();
        InitUI ();
    }

    private void ScaleUI () {
        // For example, 2340x1080 gives about 2.17. That passes the 1.8 threshold, so the main
        // panel shrinks and both panels move to fit a wide screen.
        float ratio = (float) Screen.width / (float) Screen.height;
        if (ratio > 1.8f) {
            uiMain.localScale = new Vector3 (0.95f, 0.9f, 1f);
            uiMain.GetComponent<RectTransform> ().localPosition = new Vector3 (0f, -67f, 0f);
            uiBack.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (120f, -75f, 0f);
        }
    }

    /// <summary>
    /// Draws the opening state. It selects skill 0 and passive 0 with the skill-point sprite, then
    /// fills the pips, the upgrade button and every level label.
    /// </summary>
    void InitUI () {
        curSkill = PlayerProfile.listSkills.listSkills[0];
        curPassive = PlayerProfile.listPassives.listPassives[0];
        curSpriteUpgrade = spriteSkillPoint;
        UpdateImgLevelUpgrade (curSkill.level);
        UpdateBtnUpgrade (curSkill.level);
        // Covers four skill slots, and only the first three also have a passive slot. Child 3 of
        // each slot holds its level label.
        for (int i = 0; i < 4; i++) {
            Skill skill = PlayerProfile.listSkills.listSkills[i];
            UpdateTextLevel (skills[i].GetChild (3).GetComponent<Text> (), skill.level);
            if (i < 3) {
                Passive passive = PlayerProfile.listPassives.listPassives[i];
                UpdateTextLevel (passives[i].GetChild (3).GetComponent<Text> (), passive.level);
            }
            UpdateTextInfor (curSkill.name, ConstManager.DATA_DESCRIPTION_SKILL[0]);
        }
    }

    /// <summary>
    /// The text it writes depends on isSelectSkill, curSkill and curPassive, so callers must set
    /// the selection before calling. In passive mode it also appends to the des it has just set.
    /// </summary>
    void UpdateTextInfor (string name, string des) {
        txtNameUpgrade.text = name;
        txtDesUpgrade.text = des;
        if (isSelectSkill) {
            string infor;
            if (curSelectIndexSKill == 1) {
                // Skill index 1 shows three per-slash damages, at perDmg plus 110, 120 and 150.
                // Cooldown is rounded to two decimals, so 3.456 becomes 345.6, then 346, then
                // 3.46.
                infor = "- DAMAGE: <color=#FD5439>" + (curSkill.perDmg + 110f) + "%</color> <color=#7EEE3B>(+" + 5 + "%)</color>, <color=#FD5439>" + (curSkill.perDmg + 120f) + "%</color> <color=#7EEE3B>(+" + 5 + "%)</color>, <color=#FD5439>" + (curSkill.perDmg + 150f) + "%</color> <color=#7EEE3B>(+" + 5 + "%)</color> PER SLASH\n- COOLDOWN: <color=#38E1FF>" + Mathf.Round (curSkill.timeCoolDown * 100f) / 100f + "s</color> <color=#7EEE3B>(-" + curSkill.timeDecCoolDown + "%)</color>";
            }else if (curSelectIndexSKill == 0) {
                // Skill index 0 shows only its cooldown. Every other index falls to the branch
                // below, which shows damage and cooldown.
                infor = "- COOLDOWN: <color=#38E1FF>" + Mathf.Round (curSkill.timeCoolDown * 100f) / 100f + "s</color> <color=#7EEE3B>(-" + curSkill.timeDecCoolDown + "%)</color>";
            } else {
                infor = "- DAMAGE: <color=#FD5439>" + (curSkill.perDmg) + "%</color> <color=#7EEE3B>(+" + 5 + " %)</color> \n- COOLDOWN: <color=#38E1FF>" + Mathf.Round (curSkill.timeCoolDown * 100f) / 100f + "s</color> <color=#7EEE3B>(-" + curSkill.timeDecCoolDown + "%)</color>";
            }
            txtInforUpgrade.text = infor;
        } else {
            // Passives have no separate detail line. Their current rate and per-upgrade gain go on
            // the end of the description, and the detail text is cleared.
            txtDesUpgrade.text = txtDesUpgrade.text + " <color=#FD5439>" + curPassive.perRate + "%</color> <color=#7EEE3B>(+" + curPassive.perRateUpgrade + "%)</color>";
            txtInforUpgrade.text = string.Empty;

        }
    }

    void UpdateTextValueUpgrade (string value) {
        txtValueNeedUpgrade.text = value;
    }

    public void ButtonSkill (int index) {
        isSelectSkill = true;
        skills[curSelectIndexSKill].GetChild (2).gameObject.SetActive (false);
        curSelectIndexSKill = index;
        curSkill = PlayerProfile.listSkills.listSkills[index];
        curSpriteUpgrade = spriteSkillPoint;
        skills[index].GetChild (2).gameObject.SetActive (true);
        passives[curSelectIndexPassive].GetChild (2).gameObject.SetActive (false);
        BGInforImg.sprite = inforBGSKill;
        inforImg.sprite = listImgSkill[index];
        UpdateImgLevelUpgrade (curSkill.level);
        UpdateTextInfor (curSkill.name, ConstManager.DATA_DESCRIPTION_SKILL[curSelectIndexSKill]);
        UpdateBtnUpgrade (curSkill.level);
        MainMenuManager.instance.PlayAudioButton ();
    }

    /// <summary>
    /// Below level 20 the button stays active and shows the cost of the next level. At 20 it shows
    /// MAX and the button is hidden.
    /// </summary>
    void UpdateBtnUpgrade (int level) {
        if (level < 20) {
            btnUpgradeEnable.SetActive (true);
            if (isSelectSkill) {
                UpdateTextValueUpgrade ("-" + curSkill.pointUpgrade);

            } else {
                // Passive prices are indexed by current level minus one. A passive at level 1
                // costs level[0] of its entry.
                UpdateTextValueUpgrade ("-" + passiveData.listPassiveUpgrade[curSelectIndexPassive].level[curPassive.level - 1]);
            }
        } else {
            UpdateTextValueUpgrade ("MAX");
            btnUpgradeEnable.SetActive (false);
        }
        // Child 0 of the button is shown in skill mode and child 1 in passive mode.
        btnUpgradeEnable.transform.GetChild (0).gameObject.SetActive (isSelectSkill);
        btnUpgradeEnable.transform.GetChild (1).gameObject.SetActive (!isSelectSkill);
    }

    public void ButtonUpgrade () {
        if (isSelectSkill) {
            UpgradeSkill ();
        } else {
            UpgradePassive ();
        }
    }

    /// <summary>
    /// A purchase needs enough skill points, and the skill must stay below the character's level.
    /// Either failure only shows a popup, and nothing is spent.
    /// </summary>
    void UpgradeSkill () {
        if (PlayerProfile.GetSkillPoint () >= curSkill.pointUpgrade) {
            if (curSkill.level >= PlayerStats.playerData.level) {
                LoadingScene.instance.PopUp ("SKILLS LEVEL DOESN'T EXCEED CHARACTER'S LEVEL");
            }else {
                // Deducts the price read before PlayerProfile.UpgradeSkill runs, then asks the
                // profile to raise the level.
                UpdateSkillPonit (-curSkill.pointUpgrade);
            PlayerProfile.UpgradeSkill (curSelectIndexSKill);

            // Redraws one pip fewer than the new level and plays the effect on the newest pip.
            // ShowImgIconUpgrade turns that pip on 0.15 s later, so it appears after the effect
            // starts.
            UpdateImgLevelUpgrade (curSkill.level - 1);
            ShowEffectUpgradeIcon (listLevelUpgrade[curSkill.level - 1].gameObject);
            UpdateTextLevel (skills[curSelectIndexSKill].GetChild (3).GetComponent<Text> () , curSkill.level);
            UpdateBtnUpgrade (curSkill.level);
            UpdateTextInfor (curSkill.name, ConstManager.DATA_DESCRIPTION_SKILL[curSelectIndexSKill]);
            // Turning the effect off and then on restarts it even if it is still active from an
            // earlier upgrade.
            fxLevelUp.SetActive (false);
            fxLevelUp.SetActive (true);
            MainMenuManager.instance.PlayAudio (clipUpgradeSuccess); 
            }
        } else {
            LoadingScene.instance.PopUp ("NOT ENOUGH SKILL POINTS");
            MainMenuManager.instance.PlayAudio (clipUpgradeError);
            MainMenuManager.instance.Notifi ("INSUFFICIENT", "YOU CAN EARN SKILL POINTS BY LEVELING UP YOUR CHARACTERS.");
        }
    }

    /// <summary>
    /// Hides every pip and then shows the first level pips in curSpriteUpgrade. A level of 0 leaves
    /// all of them hidden.
    /// </summary>
    void UpdateImgLevelUpgrade (int level) {
        for (int i = 0; i < listLevelUpgrade.Length; i++) {
            listLevelUpgrade[i].gameObject.SetActive (false);
        }
        for (int i = 0; i < level; i++) {
            listLevelUpgrade[i].gameObject.SetActive (true);
            listLevelUpgrade[i].sprite = curSpriteUpgrade;
        }
    }

    /// <summary>
    /// A negative amount spends points. The label and the menu's skill red dot are refreshed from
    /// the profile afterwards.
    /// </summary>
    void UpdateSkillPonit (int amount) {
        PlayerProfile.AddSkillPoint (amount);
        txtSkillPoint.text = PlayerProfile.GetSkillPoint () + string.Empty;
        MainMenuManager.instance.ShowRedDotSkill ();
    }

    /// <summary>
    /// Shows values below 20 as green "level / 20" and anything at 20 or above as MAX.
    /// </summary>
    void UpdateTextLevel (Text txt, int level) {
        if (level < 20) {
            txt.text = "<color=#00ff00ff>" + level + "</color> / " + 20;
        } else {
            txt.text = "<color=#00ff00ff>MAX</color>";
        }
    }

    /// <summary>
    /// Mirrors ButtonSkill. It clears both previous highlights, switches to coin pips and the
    /// passive background, and redraws everything for passive index.
    /// </summary>
    public void ButtonPassive (int index) {
        isSelectSkill = false;
        passives[curSelectIndexPassive].GetChild (2).gameObject.SetActive (false);
        curSelectIndexPassive = index;
        curPassive = PlayerProfile.listPassives.listPassives[index];
        curSpriteUpgrade = spriteCoin;
        passives[index].GetChild (2).gameObject.SetActive (true);
        skills[curSelectIndexSKill].GetChild (2).gameObject.SetActive (false);
        inforImg.sprite = listImgPassive[index];
        BGInforImg.sprite = inforBGPassive;
        UpdateImgLevelUpgrade (curPassive.level);
        UpdateTextInfor (curPassive.name, ConstManager.DATA_DESCRIPTION_PASSIVE[curSelectIndexPassive]);
        UpdateBtnUpgrade (curPassive.level);
        MainMenuManager.instance.PlayAudioButton ();
    }

    void UpgradePassive () {
        // The price is read before the upgrade, so the coins charged later belong to the level
        // being bought, not to the next one.
        int priceUpgrade = passiveData.listPassiveUpgrade[curSelectIndexPassive].level[curPassive.level - 1];
        if (PlayerProfile.GetCoin () >= priceUpgrade) {
            if (curPassive.level >= PlayerStats.playerData.level) {
                LoadingScene.instance.PopUp ("PASSIVES LEVEL DOESN'T EXCEED CHARACTER'S LEVEL");
            }else {
                PlayerProfile.UpgradePassive (curSelectIndexPassive);

            UpdateImgLevelUpgrade (curPassive.level - 1);
            ShowEffectUpgradeIcon (listLevelUpgrade[curPassive.level - 1].gameObject);
            UpdateTextLevel (passives[curSelectIndexPassive].GetChild (3).GetComponent<Text> () , curPassive.level);
            UpdateBtnUpgrade (curPassive.level);
            UpdateTextInfor (curPassive.name, ConstManager.DATA_DESCRIPTION_PASSIVE[curSelectIndexPassive]);
            // Coins are deducted only after the upgrade and the UI refresh, through PlayerProfile,
            // and the menu's coin display is updated.
            UpdateCoin (-priceUpgrade);
            fxLevelUp.SetActive (false);
            fxLevelUp.SetActive (true);
            MainMenuManager.instance.PlayAudio (clipUpgradeSuccess2);
            }
        } else {
            LoadingScene.instance.PopUp ("NOT ENOUGH COINS");
            MainMenuManager.instance.PlayAudio (clipUpgradeError);
        }
    }

    void UpdateCoin (int amount) {
        PlayerProfile.AddCoin (amount);
        MainMenuManager.instance.SetUICoin ();
    }

    /// <summary>
    /// Restarts the effect object and places it 0.3 units below the given pip's world position.
    /// </summary>
    void ShowEffectUpgradeIcon (GameObject icon) {
        effectUpgradeIcon.SetActive (false);
        effectUpgradeIcon.SetActive (true);
        Vector3 posIcon = icon.transform.position;
        effectUpgradeIcon.transform.position = new Vector3 (posIcon.x, posIcon.y - 0.3f, 0f);
        StartCoroutine (ShowImgIconUpgrade (icon));
    }

    /// <summary>
    /// After 0.15 s, paints the pip with the current upgrade sprite and shows it.
    /// </summary>
    IEnumerator ShowImgIconUpgrade (GameObject icon) {
        yield return new WaitForSeconds (0.15f);
        icon.GetComponent<Image> ().sprite = curSpriteUpgrade;
        icon.SetActive (true);
    }

    /// <summary>
    /// Restarts the Close animation from frame 0. It does not deactivate the panel; Close does
    /// that.
    /// </summary>
    public void CloseAnim () {
        anim.Play ("Close", 0, 0f);
        MainMenuManager.instance.PlayAudioButton ();
    }

    public void Close () {
        gameObject.SetActive (false);
    }
}
