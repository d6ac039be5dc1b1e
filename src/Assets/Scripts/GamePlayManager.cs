/*
 * Runs the fight on one map. Start reads MapDetail and WaveManager from the static curMap, which
 * must be set before the scene starts, then creates the enemy pools and starts wave 0 one frame
 * later. Each wave clamps the camera and spawns its mini-waves from the edges of the screen. Every
 * death is reported to IncToTalKillWave, and the waves advance until the last one is cleared;
 * WinGame then turns missions into stars, exp and coins, unlocks the next map and saves.
 * FailedGame ends the fight as a loss. The kill, dash, skill and combo counts exist only for the
 * mission checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other objects can reach it from their own Start.
    /// </summary>
    public static GamePlayManager instance;

    /// <summary>
    /// Saved map progress: on a win the current map gets state 3 and the next map state 1.
    /// </summary>
    public static ListMap listMaps;
    public static int curPanelSelectMap;
    public static int curIndexMap;
    public static GameObject curMap;

    /// <summary>
    /// Play from Start until Win or Lose. Spawning and kill counting stop once it leaves Play.
    /// </summary>
    public GameState gameState;
    /// <summary>
    /// Coins from kills, plus the star coins on a win, scaled once in SaveCoinReward.
    /// </summary>
    public int totalCoinReward;
    /// <summary>
    /// Enemies spawned by SpawnEnemy and still alive. A wave clears only once this list is empty.
    /// </summary>
    public List<GameObject> listCurEnemies = new List<GameObject>();

    // Left and right edges of the camera view (children of the camera): enemies come in from there
    public Transform leftBorderCam;
    public Transform rightBorderCam;

    // The same prefabs as PoolManager's coinPref (small, medium, big) and soulPref
    [SerializeField]
    private GameObject[] coinPref;
    [SerializeField]
    private GameObject soulPref;
    // The same prefab as Hecarim's hecarimChild
    [SerializeField]
    private GameObject hecarimChild;
    [SerializeField]
    private float timeWarningBoss = 3f;
    [SerializeField]
    private float timeShowEndGame = 2f;

    private MapDetail mapDetail;
    private WaveManager waveManager;
    private UIGamePlayManager uiManager;

    /// <summary>
    /// Index into waveManager.listWave. Reaching Count means the map is won.
    /// </summary>
    private int curWave;
    /// <summary>
    /// The sum of countEnemy over the current wave's mini-waves. It and countKillWave are reset by
    /// StartWave.
    /// </summary>
    private int countEnemyWave;
    private int countKillWave;
    private int totalKill;
    private int totalSoul;
    private int countDash;
    private int countSkill;
    /// <summary>
    /// The hit chain in progress; maxCombo keeps the best chain and timePendingCombo the Time.time
    /// of the last hit.
    /// </summary>
    private int curCombo;
    private int maxCombo;
    private float timePendingCombo;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        mapDetail = curMap.GetComponent<MapDetail>();
        waveManager = curMap.GetComponent<WaveManager>();
        uiManager = UIGamePlayManager.instance;
        gameState = GameState.Play;

        CreatePoolEnemies();
        PlayerProfile.UpdateFBStartLevel(curIndexMap + 1);
        UIProgressWave.instance.UpdateTotalWave(waveManager.listWave.Count);

        StartCoroutine(StartFirstWave());
    }

    private void Update()
    {
        // The combo ends when no hit lands within the player's combo time
        if (curCombo > 0 && Time.time - timePendingCombo > PlayerManager.instance.data.timeMissionCombo)
        {
            curCombo = 0;
            uiManager.ShowComboAttackText(false);
        }
    }

    #region wave
    void CreatePoolEnemies()
    {
        // ReuseNotActive grows a pool when all its objects are in use
        for (int i = 0; i < mapDetail.listEnemies.Count; i++)
        {
            // Each enemy type starts with a pool of one object.
            PoolManager.instance.CreatePool(mapDetail.listEnemies[i], 1);
        }

        // every enemy's shots and children, on every map: an enemy of any type may come (ToolManager.InitEnemy)
        PoolManager.instance.CreatePoolAttackEnemy5(5);
        PoolManager.instance.CreatePoolSkillEnemy5(5);
        PoolManager.instance.CreatePoolArrow(5);
        PoolManager.instance.CreatePoolSpiderSilk(5);
        PoolManager.instance.CreatePoolSpiderChild(10);
        PoolManager.instance.CreatePoolMaokaiChild(10);
        PoolManager.instance.CreatePoolBossStone(3);
        PoolManager.instance.CreatePool(hecarimChild, 5);
    }

    IEnumerator StartFirstWave()
    {
        // One frame, so that the camera and the player have started
        yield return null;
        StartWave();
    }

    void StartWave()
    {
        // Expects listWave to hold a wave at curWave.
        Wave wave = waveManager.listWave[curWave];
        countKillWave = 0;
        countEnemyWave = 0;

        // For wave 1 as Maps builds it, the clamp is -5 to 15.
        CameraFollow.instance.SetXClamp(wave.minPosCam, wave.maxPosCam);

        // The boss warning runs only when the last wave of a boss map starts, alongside that
        // wave's spawns.
        if (mapDetail.haveBoss && curWave == waveManager.listWave.Count - 1)
        {
            StartCoroutine(WarningBoss());
        }

        for (int i = 0; i < wave.miniWaves.Count; i++)
        {
            // The count is summed as the spawns start. Map 2's wave 0 gives 2 + 1 = 3. Each
            // mini-wave gets its own coroutine, so mini-waves spawn in parallel, each after its
            // own delay.
            countEnemyWave += wave.miniWaves[i].countEnemy;
            StartCoroutine(SpawnMiniWave(wave, wave.miniWaves[i]));
        }
    }

    IEnumerator WarningBoss()
    {
        uiManager.EnableWarning(true);
        yield return new WaitForSeconds(timeWarningBoss);
        uiManager.EnableWarning(false);
        uiManager.EnableBossHeathBar(true);
    }

    IEnumerator SpawnMiniWave(Wave wave, MiniWave miniWave)
    {
        yield return new WaitForSeconds(miniWave.timeDelaySpawn);
        for (int i = 0; i < miniWave.countEnemy; i++)
        {
            // Stops once the game has ended or the wave has changed (for example after a boss
            // kill), so an old wave's enemies never appear in a new one.
            if (gameState != GameState.Play || wave != waveManager.listWave[curWave])
            {
                yield break;
            }
            SpawnEnemy(wave, miniWave);
            yield return new WaitForSeconds(miniWave.timeRateSpawn);
        }
    }

    void SpawnEnemy(Wave wave, MiniWave miniWave)
    {
        // Picks either side with equal chance. The clamp keeps the enemy inside the wave's limits:
        // with the left border at -12 in wave 0, the enemy appears at -10.
        Transform border = Random.Range(0, 2) == 0 ? leftBorderCam : rightBorderCam;
        float x = Mathf.Clamp(border.position.x, wave.minPosCam, wave.maxPosCam);
        // idEnemy indexes listEnemies. The scales are set before SetActive(true), so they are in
        // place when the object is activated.
        GameObject enemy = PoolManager.instance.ReuseNotActive(mapDetail.listEnemies[miniWave.idEnemy], new Vector3(x, 0, 0), Quaternion.identity);

        Entity entity = enemy.GetComponent<Entity>();
        entity.scaleHP = miniWave.scaleHP;
        entity.scaleDamage = miniWave.scaleDamage;
        entity.scaleArmor = miniWave.scaleArmor;
        entity.scaleCoin = miniWave.scaleCoin;
        entity.scaleSoul = miniWave.scaleSoul;
        entity.scaleSpeed = miniWave.scaleSpeed;
        // isBorn false marks a wave enemy, one that counts toward countKillWave.
        entity.isBorn = false;
        enemy.SetActive(true);
        listCurEnemies.Add(enemy);
    }

    // Born enemies (children of bosses, Maokai and spiders) are not in the wave's count,
    // but the wave is cleared only when they are dead too. A dead boss clears its wave.
    public void IncToTalKillWave(bool isBorn, bool isBoss, GameObject enemy)
    {
        // Removed before the state check, so the list stays correct after the game ends.
        listCurEnemies.Remove(enemy);
        if (gameState != GameState.Play)
        {
            return;
        }
        if (!isBorn)
        {
            countKillWave++;
            totalKill++;
        }
        // With countEnemyWave 3, the third kill is not enough while a born child is still listed;
        // the wave ends when that child's own death call empties the list. A boss kill ends the
        // wave at once.
        if (isBoss || (countKillWave >= countEnemyWave && listCurEnemies.Count == 0))
        {
            NextWave();
        }
    }

    void NextWave()
    {
        // Past the last wave the map is won. Otherwise StartWave sets the new clamp before the
        // camera switches to EndWave.
        curWave++;
        if (curWave >= waveManager.listWave.Count)
        {
            StartCoroutine(WinGame());
            return;
        }
        UIProgressWave.instance.UpdateUITarget(curWave);
        StartWave();
        CameraFollow.instance.cameState = CameState.EndWave;
    }
    #endregion

    #region count
    public void IncDash()
    {
        countDash++;
    }

    public void IncSkill()
    {
        countSkill++;
    }

    public void IncCombo()
    {
        // Each landed hit extends the chain, updates maxCombo and restarts the timeout that Update
        // checks.
        curCombo++;
        if (curCombo > maxCombo)
        {
            maxCombo = curCombo;
        }
        timePendingCombo = Time.time;
        uiManager.ShowComboAttackText(true);
        uiManager.UpdateComboAttack(curCombo);
    }

    // The missions: MissionInGame.id is the index of its text in MapDetail.listMission,
    // its text is name1 + " " + value + name2 (id 1 has no value)
    bool CheckMission(MissionInGame mission)
    {
        // Called only from WinGame, so case 1 is always true there. Unknown ids fail.
        switch (mission.id)
        {
            case 0:     // kill at least value enemies
                return totalKill >= mission.value;
            case 1:     // complete the map
                return gameState == GameState.Win;
            case 2:     // reach a combo of value hits
                return maxCombo >= mission.value;
            case 3:     // finish within value seconds
                return uiManager.curTime <= mission.value;
            case 4:     // dash at most value times
                return countDash <= mission.value;
            case 5:     // use skills at most value times
                return countSkill <= mission.value;
        }
        return false;
    }
    #endregion

    #region drop
    public void EnemyDeath(Vector3 pos, int coin, int soul, bool isBoss)
    {
        // With 10 coins and perIncGoldKillEnemy 50 this gives 15. The cast truncates.
        coin = (int)(coin * (100f + PlayerStats.instance.perIncGoldKillEnemy) / 100f);
        totalCoinReward += coin;
        totalSoul += soul;

        // A boss always shows the big coin, while other enemies show the small or medium one at
        // random (the int range excludes 2). The coin hides after one second, unless ReuseActive
        // returned null.
        GameObject goCoin = PoolManager.instance.ReuseActive(coinPref[isBoss ? 2 : Random.Range(0, 2)], pos, Quaternion.identity);
        if (goCoin != null)
        {
            StartCoroutine(DisableGo(goCoin));
        }
        uiManager.FloatingPopCoin(pos, "+" + coin);
        if (soul > 0)
        {
            PoolManager.instance.ReuseActive(soulPref, pos, Quaternion.identity);
        }

        // Rates are in percent; a boss tries countDropBoss times
        int countDrop = isBoss ? mapDetail.countDropBoss : 1;
        float rate = isBoss ? mapDetail.dropRateBoss : mapDetail.dropRateItem;
        for (int i = 0; i < countDrop; i++)
        {
            if (Random.Range(0f, 100f) < rate)
            {
                // The item is a new copy placed one unit above the death point.
                Instantiate(RandomItem(), new Vector3(pos.x, pos.y + 1, 0), Quaternion.identity);
            }
        }
    }

    // itemDrops[i].id is an index into listItems, itemDrops[i].dropRate its weight
    Item RandomItem()
    {
        float sum = 0;
        for (int i = 0; i < mapDetail.itemDrops.Count; i++)
        {
            sum += mapDetail.itemDrops[i].dropRate;
        }
        // With the weights 40, 30, 15, 15 from Maps and random = 65, the loop gives 65 - 40 = 25,
        // then 25 - 30 = -5, so item 1 is picked. The last entry takes whatever remains without a
        // subtraction.
        float random = Random.Range(0f, sum);
        for (int i = 0; i < mapDetail.itemDrops.Count - 1; i++)
        {
            random -= mapDetail.itemDrops[i].dropRate;
            if (random < 0)
            {
                return mapDetail.listItems[mapDetail.itemDrops[i].id];
            }
        }
        return mapDetail.listItems[mapDetail.itemDrops[mapDetail.itemDrops.Count - 1].id];
    }

    IEnumerator DisableGo(GameObject go)
    {
        yield return new WaitForSeconds(1f);
        go.SetActive(false);
    }
    #endregion

    #region end game
    IEnumerator WinGame()
    {
        // Win is set first, so spawns and kill counting stop.
        gameState = GameState.Win;
        TimerManager.instance.SlowMotion();
        yield return new WaitForSecondsRealtime(timeShowEndGame);

        int star = 0;
        // Each mission done adds a star, and every mission's result is shown at its index.
        for (int i = 0; i < mapDetail.listMissionInGame.Count; i++)
        {
            bool isDone = CheckMission(mapDetail.listMissionInGame[i]);
            if (isDone)
            {
                star++;
            }
            uiManager.UpdateEachMission(mapDetail.listMissionInGame[i], isDone, i);
        }

        PlayerManager playerManager = PlayerManager.instance;
        // The level is read before CheckUpgradeLevel so the two can be compared. The exp is the
        // souls scaled by perExpGain: 40 souls at 25 gives 50.
        int level = playerManager.playerData.level;
        playerManager.CheckUpgradeLevel((int)(totalSoul * (100f + PlayerStats.instance.perExpGain) / 100f));
        playerManager.isLevelUp = playerManager.playerData.level > level;

        // coinRewardStar[i]: the coins for i + 1 stars
        if (star > 0)
        {
            // On a Maps tier 0 map, 2 stars add 40 coins before SaveCoinReward scales the total.
            totalCoinReward += mapDetail.coinRewardStar[star - 1];
        }
        SaveCoinReward();

        Map map = listMaps.listMaps[curIndexMap];
        // Only the first win unlocks the next map and reports the max level. The stored stars only
        // ever rise.
        if (map.state != 3)
        {
            map.state = 3;
            if (curIndexMap + 1 < listMaps.listMaps.Count)
            {
                listMaps.listMaps[curIndexMap + 1].state = 1;
            }
            PlayerProfile.UpdateFBMaxLevel(curIndexMap + 1);
        }
        if (star > map.star)
        {
            map.star = star;
        }
        PlayerProfile.SaveMaps(listMaps);
        PlayerProfile.UpdateFBWinMap(curIndexMap + 1, uiManager.curTime);

        uiManager.EndGame();
        // GetInt returns 0 for a missing key, so the rate button also shows before the key is ever
        // set.
        if (PlayerPrefs.GetInt("IsRateGame") == 0)
        {
            uiManager.ButtonRateGame(true);
        }
        // Index 29 is the 30th and last map.
        if (curIndexMap == 29)
        {
            uiManager.ShowEndLevel30(true);
        }
    }

    public IEnumerator FailedGame()
    {
        // Only the first call made while playing goes on; after a win it does nothing. A loss
        // saves the scaled coins from kills, but gives no star coins and no exp and leaves the
        // maps unchanged.
        if (gameState != GameState.Play)
        {
            yield break;
        }
        gameState = GameState.Lose;
        yield return new WaitForSeconds(timeShowEndGame);

        for (int i = 0; i < mapDetail.listMissionInGame.Count; i++)
        {
            uiManager.UpdateEachMissionFailed(mapDetail.listMissionInGame[i], i);
        }
        SaveCoinReward();
        uiManager.FailedGame();
        PlayerProfile.UpdateFBTotalLose(curIndexMap + 1, uiManager.curTime);
    }

    void SaveCoinReward()
    {
        // 200 coins with perTotalCoinReward 10 become 220. Called once on each end path.
        totalCoinReward = (int)(totalCoinReward * (100f + PlayerStats.instance.perTotalCoinReward) / 100f);
        PlayerProfile.AddCoin(totalCoinReward);
    }
    #endregion
}
