/*
 * Runs the in-game HUD and the end-of-map screens. Other scripts reach it through a static
 * instance assigned in Awake. It handles pooled floating numbers for damage, blocks, coins and
 * health, a running mm:ss timer, the combo counter, mission rows, the experience bar, the reward
 * panel, pause, the sound and music toggles, the boss bar and the level-up panel. Start calls
 * Init, which creates the two popup pools, starts the timer and re-applies the stored sound and
 * music flags. Data comes from GamePlayManager, MapDetail, PlayerManager and SoundManager. The map
 * buttons hand control to SelectMapPanel or LoadingScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlayManager : MonoBehaviour
{
    [SerializeField]
    private GameObject UIGamePlay;
    [SerializeField]
    private GameObject UIEndGame;
    [SerializeField]
    private GameObject UIFailedGame;
    [SerializeField]
    private GameObject UIPauseGame;
    [SerializeField]
    private GameObject UIWarning;
    [SerializeField]
    private GameObject UIProgressMapBar;
    [SerializeField]
    private GameObject UIBossHeathBar;
    [SerializeField]
    private Image bossHealthBar;
    [SerializeField]
    private GameObject UIMission;
    [SerializeField]
    private GameObject UIFoundItem;
    [SerializeField]
    private GameObject UIInfor;
    [SerializeField]
    private GameObject UIReward;
    [SerializeField]
    private GameObject BtnNextPanel;
    [SerializeField]
    private GameObject BtnMain;
    [SerializeField]
    private GameObject arrow;
    [SerializeField]
    private GameObject rateGame;
    [SerializeField]
    private GameObject endMap30;
    [SerializeField]
    private Transform BtnSound;
    [SerializeField]
    private Transform BtnMusic;

    [SerializeField]
    private Text[] listTextMission;
    [SerializeField]
    private Text[] listTextMissionFailed;
    [SerializeField]
    private Text textCurLevel;
    [SerializeField]
    private Text textExpReward;
    [SerializeField]
    private Text textChapterName;
    [SerializeField]
    private Text textChapterNameFailed;
    [SerializeField]
    private Text textCoinReward;
    [SerializeField]
    private Text textGemReward;
    [SerializeField]
    private Text textCoinRewardFailed;
    [SerializeField]
    private Text textGemRewardFailed;
    [SerializeField]
    private GameObject[] listStarGold;
    [SerializeField]
    private GameObject[] listStarFailed;
    [SerializeField]
    private Image imgBarEXP;
    public GameObject wingWin;

    [SerializeField]
    private Transform poolParent;
    [SerializeField]
    private GameObject floatingText;
    [SerializeField]
    private GameObject floatingTextCrit;
    [SerializeField]
    private Color pop_colorBlock;
    [SerializeField]
    private Color pop_colorPlayer;
    [SerializeField]
    private Color pop_colorEnemy;
    [SerializeField]
    private Color pop_colorCoin;
    [SerializeField]
    private Color pop_colorHealth;
    [SerializeField]
    private int pop_sizePlayer;
    [SerializeField]
    private int pop_sizeBlock;
    [SerializeField]
    private int pop_sizeEnemy;
    [SerializeField]
    private int pop_sizeCoin;
    [SerializeField]
    private int pop_sizeHealth;
    [SerializeField]
    private Font pop_fontCoin;
    [SerializeField]
    private Font pop_fontBlock;
    [SerializeField]
    private Font pop_fontEnemy;
    [SerializeField]
    private Font pop_fontPlayer;
    [SerializeField]
    private Font pop_fontHealth;

    [SerializeField]
    private GameObject comboAttack;
    [SerializeField]
    private Text textComboAttack;

    /// <summary>
    /// Filled by other scripts and read in NextPanelEndGame. Entry i goes into slot i under the
    /// second child of UIFoundItem, so the list cannot be longer than the number of slots.
    /// </summary>
    public List<ItemReward> listItemReward = new List<ItemReward>();

    [SerializeField]
    private GameObject levelUpPanel;
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Text txtAttack;
    [SerializeField]
    private Text txtHealth;
    [SerializeField]
    private Text txtArmor;
    [SerializeField]
    private Text txtSkillPoint;

    [SerializeField]
    private Text time;
    /// <summary>
    /// Seconds since the timer started, raised once per second by UpdateTime.
    /// </summary>
    public int curTime = 0;

    public static UIGamePlayManager instance;

    private void Awake()
    {
        // Assigned in Awake so that other scripts can use it in their own Start. If several copies
        // exist, the last one to wake is kept.
        instance = this;
    }

    private void Start()
    {
        Init();
    }

    public void FloatingPopPlayer(Vector2 pos, string textPop)
    {
        // Only pos.x is used. The height is a random value between 1 and 2.5 world units, so hits
        // that land together do not overlap exactly.
        float yHeight = Random.Range(1f, 2.5f);
        PopUp(pos, textPop, pop_colorPlayer, pop_sizePlayer, pop_fontPlayer, yHeight);
    }

    public void FloatingPopPlayerBlock(Vector2 pos, string textPop)
    {
        // Block popups always rise from a fixed height of 3.
        PopUp(pos, textPop, pop_colorBlock, pop_sizeBlock, pop_fontBlock, 3);
    }

    public void FloatingPopEnemy(Vector2 pos, string textPop)
    {
        float yHeight = Random.Range(1f, 2.5f);
        PopUp(pos, textPop, pop_colorEnemy, pop_sizeEnemy, pop_fontEnemy, yHeight);
    }

    public void FloatingPopCoin(Vector2 pos, string textPop)
    {
        // Coin popups use a lower band, 0.2 to 1.
        float yHeight = Random.Range(0.2f, 1f);
        PopUp(pos, textPop, pop_colorCoin, pop_sizeCoin, pop_fontCoin, yHeight);
    }

    public void FloatingPopHealth(Vector2 pos, string textPop)
    {
        float yHeight = Random.Range(1f, 2.5f);
        PopUp(pos, textPop, pop_colorHealth, pop_sizeHealth, pop_fontHealth, yHeight);
    }

    private void PopUp(Vector2 pos, string textPop, Color color, int size, Font font, float yHeight)
    {
        // z is fixed at -5. When the pool returns null, no popup appears and nothing else happens.
        GameObject newGo = PoolManager.instance.ReuseActive(floatingText, new Vector3(pos.x, yHeight, -5), Quaternion.identity);
        if (newGo != null)
        {
            // The Text sits on the first child. Color, size and font are set each time because the
            // same pooled object serves every popup style.
            Text txtFloating = (newGo.transform.GetChild(0)).GetComponent<Text>();
            txtFloating.text = textPop;
            txtFloating.color = color;
            txtFloating.fontSize = size;
            txtFloating.font = font;
            StartCoroutine(DestroyPopUp(newGo));
        }
    }

    public void FloatingPopEnemyCrit(Vector2 pos, string textPop)
    {
        float yHeight = Random.Range(1f, 2.5f);
        // Crit popups come from their own pool and keep the prefab's own style. The two-argument
        // Vector3 puts them at z 0, not -5.
        GameObject newGo = PoolManager.instance.ReuseActive(floatingTextCrit, new Vector3(pos.x, yHeight), Quaternion.identity);
        if (newGo != null)
        {
            Text txtFloating = (newGo.transform.GetChild(0)).GetComponent<Text>();
            txtFloating.text = textPop;
            StartCoroutine(DestroyPopUp(newGo));
        }
    }

    IEnumerator DestroyPopUp(GameObject go)
    {
        // WaitForSeconds runs on scaled time, so a popup stays visible while the game is paused
        // with timeScale 0.
        yield return new WaitForSeconds(0.7f);
        go.SetActive(false);
    }

    public void UpdateComboAttack(int total)
    {
        textComboAttack.text = total + "";
    }

    public void ShowComboAttackText(bool check)
    {
        comboAttack.SetActive(check);
    }

    /// <summary>
    /// Started once by Init and never stopped. curTime goes up before the first write, so the label
    /// reads 00:01 straight away. Example: 75 gives m=1, s=15, "01:15". It pauses with timeScale
    /// because the wait uses scaled time.
    /// </summary>
    IEnumerator UpdateTime()
    {
        while (true)
        {
            curTime++;
            int m = curTime / 60;
            int s = curTime - m * 60;
            if (s < 10)
            {
                // Pads single-digit seconds by hand. Example: 65 gives "01:05".
                time.text = m.ToString("00") + ":" + 0 + "" + s;
            }
            else
            {
                time.text = m.ToString("00") + ":" + s;
            }

            yield return new WaitForSeconds(1f);
        }
    }

    public void EndGame()
    {
        UIGamePlay.SetActive(false);
        UIEndGame.SetActive(true);
        textChapterName.text = MapDetail.instance.mapName;
    }

    public void FailedGame()
    {
        UIGamePlay.SetActive(false);
        UIFailedGame.SetActive(true);
        textChapterNameFailed.text = MapDetail.instance.mapName;
        // On failure only the coin total is written. The failed gem text is left as it is.
        textCoinRewardFailed.text = GamePlayManager.instance.totalCoinReward + "";
    }

    public void UpdateEachMission(MissionInGame missionInGame, bool isDone, int index)
    {
        // listMission is indexed by the mission's id, not by its row.
        Mission mission = MapDetail.instance.listMission[missionInGame.id];
        // Mission id 1 shows its two name parts with no value between them.
        if (missionInGame.id != 1)
        {
            listTextMission[index].text = mission.name1 + " " + missionInGame.value + "" + mission.name2;
        }
        else
        {
            listTextMission[index].text = mission.name1 + "" + mission.name2;
        }
        // Stars are only switched on here. Neither kind is turned off, so each row is assumed to
        // start hidden.
        if (isDone)
        {
            listStarGold[index].SetActive(true);
        }
        else
        {
            listStarFailed[index].SetActive(true);
        }
    }

    public void UpdateEachMissionFailed(MissionInGame missionInGame, int index)
    {
        Mission mission = MapDetail.instance.listMission[missionInGame.id];
        if (missionInGame.id != 1)
        {
            listTextMissionFailed[index].text = mission.name1 + " " + missionInGame.value + "" + mission.name2;
        }
        else
        {
            listTextMissionFailed[index].text = mission.name1 + "" + mission.name2;
        }
    }

    public void UpdateLevelEXP(int level, int expReward, int expNext, int curExp)
    {
        textCurLevel.text = "LEVEL." + level;
        textExpReward.text = "+ " + expReward + " exp";
        // Fill is a fraction of the next level's requirement. Example: curExp 30 of expNext 120
        // gives 0.25. An expNext of 0 gives a non-finite fill.
        imgBarEXP.fillAmount = (float)curExp / (float)expNext;
    }

    public void NextPanelEndGame()
    {
        UIMission.SetActive(false);
        UIInfor.SetActive(false);
        UIFoundItem.SetActive(true);
        UIReward.SetActive(true);
        BtnNextPanel.SetActive(false);
        BtnMain.SetActive(true);
        textCoinReward.text = GamePlayManager.instance.totalCoinReward + "";
        // The gem text becomes 15 only after a level-up. Otherwise it keeps its previous content.
        if (PlayerManager.instance.isLevelUp)
        {
            textGemReward.text = 15 + "";
        }

        for (int i = 0; i < listItemReward.Count; i++)
        {
            // Each reward slot is turned on, and its first star children are turned on up to the
            // reward's star count.
            Image imgReward = UIFoundItem.transform.GetChild(1).GetChild(i).GetComponent<Image>();
            imgReward.gameObject.SetActive(true);

            imgReward.sprite = listItemReward[i].img;

            for (int j = 0; j < listItemReward[i].star; j++)
            {
                imgReward.transform.GetChild(j).gameObject.SetActive(true);
            }
        }

        // Shows the tutorial's parent object when a tutorial exists in the scene.
        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.transform.parent.gameObject.SetActive(true);
        }
    }

    public void GameMenu()
    {
        LoadingScene.instance.LoadMainMenu();
    }

    public void PauseToGameMenu()
    {
        LoadingScene.instance.LoadMainMenu();
    }

    /// <summary>
    /// Opens the map info panel for the current map, with isClickNext false.
    /// </summary>
    public void ReplayMap()
    {
        SelectMapPanel.instance.EnableInforMap(true);
        SelectMapPanel.isClickNext = false;
    }

    public void NextMap()
    {
        // The map index is advanced before the info panel opens, so the panel sees the next map.
        GamePlayManager.curIndexMap++;
        SelectMapPanel.isClickNext = true;
        SelectMapPanel.instance.EnableInforMap(true);
    }

    public void SelectMap()
    {
        SelectMapPanel.instance.EnableSelectMap(true);
    }

    public void ShowPausePanel(bool check)
    {
        if (check)
        {
            // A timeScale of 0 also freezes the timer and the popup hide delays, because they wait
            // on scaled time.
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
        UIPauseGame.SetActive(check);
    }

    /// <summary>
    /// Turning sound on restores the stored loudness. If that is 0 or less, both the listener
    /// volume and the stored value become 1. Child 0 of the button shows when sound is on and child
    /// 1 when it is off. The flag is stored on SoundManager.
    /// </summary>
    public void SoundOn(bool check)
    {
        if (check)
        {
            if (SoundManager.loudnessSound > 0)
            {
                AudioListener.volume = SoundManager.loudnessSound;
            }
            else
            {
                AudioListener.volume = SoundManager.loudnessSound = 1;
            }
        }
        else
        {
            AudioListener.volume = 0;
        }
        BtnSound.GetChild(0).gameObject.SetActive(check);
        BtnSound.GetChild(1).gameObject.SetActive(!check);
        SoundManager.isSoundOn = check;
    }

    /// <summary>
    /// Same pattern as SoundOn, but it sets only the background music source, not the global
    /// listener volume.
    /// </summary>
    public void MusicOn(bool check)
    {
        if (check)
        {
            if (SoundManager.loudnessMusic > 0)
            {
                SoundManager.instance.audio_BG.volume = SoundManager.loudnessMusic;
            }
            else
            {
                SoundManager.instance.audio_BG.volume = 1;
                SoundManager.loudnessMusic = 1;
            }
        }
        else
        {
            SoundManager.instance.audio_BG.volume = 0;
        }
        BtnMusic.GetChild(0).gameObject.SetActive(check);
        BtnMusic.GetChild(1).gameObject.SetActive(!check);
        SoundManager.isMusicOn = check;
    }

    public void ActiveArrow()
    {
        arrow.SetActive(!arrow.activeSelf);
    }

    public void EnableWarning(bool check)
    {
        UIWarning.SetActive(check);
    }

    /// <summary>
    /// Hides the map progress bar and shows the boss bar.
    /// </summary>
    public void EnableBossHeathBar(bool check)
    {
        UIProgressMapBar.SetActive(false);
        UIBossHeathBar.SetActive(true);
    }

    /// <summary>
    /// value goes straight into fillAmount, which Unity clamps to the range 0 to 1.
    /// </summary>
    public void UpdateBossHealth(float value)
    {
        bossHealthBar.fillAmount = value;
    }

    public void ButtonRateGame(bool check)
    {
        rateGame.SetActive(check);
    }

    /// <summary>
    /// Plays the level-up sound. Only the level comes from data; the four bonus texts are fixed
    /// strings.
    /// </summary>
    public void SetValueLevelUp(PlayerData data)
    {
        SoundManager.instance.PlayLevelUp();
        txtLevel.text = "LEVEL. " + data.level;
        txtAttack.text = "+ 5";
        txtHealth.text = "+ 20";
        txtArmor.text = "+ 2";
        txtSkillPoint.text = "+ 3";
    }

    public void ShowLevelUp(bool check)
    {
        levelUpPanel.SetActive(check);
    }

    public void ShowEndLevel30(bool check)
    {
        endMap30.SetActive(check);
    }

    /// <summary>
    /// Builds pools of 30 normal and 20 crit popups under poolParent. It then calls SoundOn and
    /// MusicOn with the stored flags so that the volumes and button icons match those flags when
    /// the scene starts.
    /// </summary>
    private void Init()
    {
        PoolManager.instance.CreatePoolUI(floatingText, 30, poolParent);
        PoolManager.instance.CreatePoolUI(floatingTextCrit, 20, poolParent);

        StartCoroutine(UpdateTime());

        SoundOn(SoundManager.isSoundOn);
        MusicOn(SoundManager.isMusicOn);
    }
}
