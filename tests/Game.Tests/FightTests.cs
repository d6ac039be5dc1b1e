/*
 * Drives whole fights in the GamePlay scene through Do steps and checks the managers' singletons
 * and fields read by name after each step. A test enters a map with Fight, and Until then advances
 * game time in 0.1 s waits until a condition holds. Clip events are fired by hand: end-of-clip
 * calls, and hit boxes switched on and off. ClearWave and Skill3 are the usual way to kill
 * enemies. Most tests finish with NoExceptions, which fails if any logged line was an exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The fight (scene GamePlay): moves, attacks, skills, enemies and bosses, the win and loss rules, the damage path and the Buffalo.
// The clips are blank: their events are `call`s and their hit boxes `active` switches, as in the start.
public class FightTests : GameTest
{
    static GamePlayManager Gm => GamePlayManager.instance;
    static PlayerController Player => PlayerController.instance;
    static UIGamePlayManager Ui => UIGamePlayManager.instance;
    /// <summary>
    /// Read by the field's name, so renaming curWave in GamePlayManager breaks these tests only
    /// when they run.
    /// </summary>
    static int Wave => Wire.Get<int>(Gm, "curWave");
    /// <summary>
    /// The current map's MapDetail; several tests change its missions or drop rate in place before
    /// the fight plays out.
    /// </summary>
    static MapDetail Map => GamePlayManager.curMap.GetComponent<MapDetail>();

    // the map's Fight button from the menu (index from 0), then the player out of its entrance clip
    void Fight(int index)
    {
        // Goes through the menu as a player would: name entered, tutorial skipped, adventure
        // opened; the waits give each scene change time to finish.
        Do("call InputField.text Hero", "call TapToStart.GoName", "wait 2", "call TutorialManager.ButtonSkipTutorial",
            "call MainMenuManager.ClickPlayAdventure", "wait 1.5");
        // Sets the map index and opens its info panel directly instead of tapping a map button, so
        // any index can be fought.
        GamePlayManager.curIndexMap = index;
        SelectMapPanel.instance.EnableInforMap(true);
        // OutAnimToIdle ends the player's entrance clip, standing in for the event that the blank
        // clip never fires.
        Do("call InforMapManager.Fight", "wait 1.5", "call PlayerController.OutAnimToIdle");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The loop adds 0.1 per pass, so 15 s means about 150 waits; the condition runs once per pass
    /// and once more in the Assert, so side effects such as ClearWave's skill run that extra time
    /// too.
    /// </summary>
    void Until(Func<bool> condition, float seconds = 15)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.1f)
            Do("wait 0.1");
        // Re-checks at the deadline, so a timeout fails the test instead of returning quietly.
        Assert.True(condition());
    }

    /// <summary>
    /// Compares x only; height and depth are ignored, so a knocked-up enemy still counts as near.
    /// </summary>
    static bool Near(GameObject enemy, float range) => Math.Abs(enemy.transform.position.x - Player.position.x) <= range;

    /// <summary>
    /// Takes the first current enemy that has a T; First throws when none has one, which fails the
    /// test.
    /// </summary>
    static T Enemy<T>() => Gm.listCurEnemies.Select(e => e.GetComponent<T>()).First(c => c != null);

    // NO MERCY: the skill 3 hit box covers the view
    void Skill3() => Do("active PlayerSkill3 true", "active PlayerSkill3 false");

    // NO MERCY until the wave is cleared; the knocked up get up at their clip's end
    void ClearWave()
    {
        // The wave index at the start; the loop below stops as soon as it changes.
        int wave = Wave;
        Until(() => Gm.listCurEnemies.Count > 0);
        // Up to 30 s. Each pass fires skill 3 and sends knocked-up skeletons back to moving so
        // they can be hit again. The pass ends the loop once the next wave starts or the game
        // leaves Play, as on a win or loss after the last wave.
        Until(() =>
        {
            Skill3();
            foreach (EnemySkeletonController c in Gm.listCurEnemies.Select(e => e.GetComponent<EnemySkeletonController>()))
                if (c != null && c.enemyState == EnemyState.KnockUp)
                    c.OutAnimToMoveState();
            return Wave != wave || Gm.gameState != GameState.Play;
        }, 30);
    }

    // the enemy's attack clip: its hit box (child 0) on and off
    void Hit(GameObject enemy)
    {
        // Child 0 is used as the enemy's attack hit box; the 0.02 s wait matches
        // Time.fixedDeltaTime, giving the physics a step to see it overlap the player.
        GameObject box = enemy.transform.GetChild(0).gameObject;
        box.SetActive(true);
        Do("wait 0.02");
        box.SetActive(false);
    }

    // an enemy's hit on the player, a frame each
    static void Damaged(params float[] damages)
    {
        foreach (float damage in damages)
        {
            // One engine step after each hit, so every hit is handled in its own frame, as
            // separate enemy attacks would be.
            PlayerManager.instance.DamagedByAttack(damage);
            Engine.Step();
        }
    }

    /// <summary>
    /// activeSelf is the object's own flag, regardless of whether its parents are active.
    /// </summary>
    static bool Active(Component c, string field) => Wire.Get<GameObject>(c, field).activeSelf;

    /// <summary>
    /// Scans every log line of the test so far, so an exception from any earlier step fails it;
    /// null lines are skipped.
    /// </summary>
    static void NoExceptions() => Assert.DoesNotContain(Debug.Logs, l => l != null && l.StartsWith("[exception]"));

    [Fact]
    public void FightStartSpawnsTheWavesAndBoundsCameraAndPlayer()
    {
        Fight(0);
        Assert.Same(SelectMapPanel.instance.listInforMap[0], GamePlayManager.curMap);
        // Map 0 has two waves: two skeletons first, then three.
        Assert.Equal(2, UIProgressWave.instance.totalWave);
        Until(() => Gm.listCurEnemies.Count == 2);
        Assert.All(Gm.listCurEnemies, e => Assert.StartsWith("Skeleton1", e.name));
        // Camera and player are both clamped to x -10..10 during the first wave.
        Assert.Equal(new[] { -10f, 10f, -10f, 10f }, new[] { CameraFollow.instance.xLeft, CameraFollow.instance.xRight, Player.clampXLeft, Player.clampXRight });
        // A clock between 1 and 9 seconds shows that the fight timer is running.
        Assert.Matches("time: 00:0[1-9]", Do("show"));

        ClearWave();
        // Once the first wave is cleared, the player's bounds move right to -5..15.
        Assert.Equal(new[] { -5f, 15f }, new[] { Player.clampXLeft, Player.clampXRight });
        Until(() => Gm.listCurEnemies.Count == 3);
        NoExceptions();
    }

    [Fact]
    public void PlayerMovesAttacksDashesUsesSkillsAndTakesDamage()
    {
        Fight(0);
        // A pointer down at x 100 on the pad pushes right at about 5 units a second: x is near 5
        // after 1 s, and 2 s later it stops at 10, the first wave's right clamp.
        Do("call UIPlayerMovement.OnPointerDown 100,0", "wait 1");
        Assert.Equal(PlayerState.Move, Player.playerState);
        Assert.InRange(Player.position.x, 4, 6);
        Do("wait 2");
        Assert.Equal(10, Player.position.x);
        Do("call UIPlayerMovement.OnPointerUp 0,0", "wait 0.1");
        Assert.Equal(PlayerState.Idle, Player.playerState);
        // the arrow keys held walk left and right
        Do("key LeftArrow 1");
        // Holding left for 1 s from x 10 brings the player back to about 5.
        Assert.Equal(PlayerState.Move, Player.playerState);
        Assert.InRange(Player.position.x, 4, 6);
        // Half a second of right from about 5 gives about 7.5; after the release and a 0.1 s wait
        // the player is idle again.
        Do("key RightArrow 0.5", "wait 0.1");
        Assert.Equal(PlayerState.Idle, Player.playerState);
        Assert.InRange(Player.position.x, 6, 8);

        // the combo goes on within timeResetCombo, else starts again
        Do("key C", "call PlayerController.OutAnimToIdle", "key C");
        // Two presses with the first clip ended between them reach attack 2; the later 1.1 s wait
        // is taken to outlast timeResetCombo, so the next press is attack 1.
        Assert.Equal(2, Player.curAttack);
        Do("call PlayerController.OutAnimToIdle", "wait 1.1", "key C");
        Assert.Equal(1, Player.curAttack);

        Do("key Q");
        // The second Q, pressed right after the dash ends, is refused by the cooldown.
        Assert.Equal(PlayerState.Dash, Player.playerState);
        Do("call PlayerController.OutAnimToIdle", "key Q");
        Assert.Equal(PlayerState.Idle, Player.playerState);
        // the cooldown starts 0.5 s after the dash and lasts its whole time
        Do("wait 0.6", "key Q");
        // Still inside the cooldown 0.6 s after the dash.
        Assert.Equal(PlayerState.Idle, Player.playerState);
        Do("key W");
        Assert.Equal(SkillState.Skill1, Player.skillState);
        Do("call PlayerController.OutAnimToIdle", "key W");
        Assert.Equal(PlayerState.Idle, Player.playerState);
        // 7.5 s is long enough for skill 1's cooldown to pass, so W works again.
        Do("wait 7.5", "key W");
        Assert.Equal(PlayerState.Skill, Player.playerState);

        // stats from level and sword; the damage buff by video
        PlayerManager manager = PlayerManager.instance;
        // Base damage 20 from the player's level plus the sword's; with a sword of 10, 30 becomes
        // 39 under the 1.3 video buff.
        Assert.Equal(20 + ItemsManager.instance.curSword.damage, manager.damage);
        Do("call UIPlayerController.ButtonWatchBuffDamage", "wait 0.1");
        Assert.Equal((20 + ItemsManager.instance.curSword.damage) * 1.3f, manager.damage, 3);

        // damage less armor; the 4th hit in a row knocks down, and a knocked down player takes none
        Do("call PlayerController.OutAnimToIdle");
        Damaged(50);
        // From 200 health, a hit of 50 costs 50 less armor; with armor 5 it leaves 155.
        Assert.Equal(200 - (50 - manager.armor), manager.curHealth, 3);
        Assert.Equal(PlayerState.Behit, Player.playerState);
        Damaged(50, 50, 50);
        // The fourth hit in a row knocks the player down, and the 1000 hit after it changes
        // nothing, so health is 200 - 4 × (50 - armor).
        Assert.Equal(PlayerState.KnockDown, Player.playerState);
        Damaged(1000);
        Assert.Equal(200 - 4 * (50 - manager.armor), manager.curHealth, 3);
        Do("call PlayerController.OutAnimToIdle");
        // bound by a silk, then killed: the binding's end leaves the player dead
        manager.DamagedBySilk(1, 1);
        Damaged(1000);
        Do("wait 1.1");
        // Death is checked only after the 1.1 s wait, once the binding has ended.
        Assert.Equal(PlayerState.Death, Player.playerState);
        NoExceptions();
    }

    [Fact]
    public void EnemiesWalkUpHitBackAndDieForCoinsAndSouls()
    {
        Fight(0);
        // Within 1.5 x of the player the skeleton switches to attacking.
        Until(() => Gm.listCurEnemies.Count > 0 && Near(Gm.listCurEnemies[0], 1.5f));
        Assert.Equal(EnemyState.Attack, Gm.listCurEnemies[0].GetComponent<EnemySkeletonController>().enemyState);
        // The skeleton's attack clip by hand: hit box on and off, then its end event.
        Do("active Skeleton1Attack true", "active Skeleton1Attack false", "call EnemySkeletonController.OutAttack");
        // One hit of 10 less armor from a full 200.
        Assert.Equal(200 - (10 - PlayerManager.instance.armor), PlayerManager.instance.curHealth, 3);
        Assert.Equal(PlayerState.Behit, Player.playerState);

        Until(() => Gm.listCurEnemies.Count == 2);
        Skill3();
        // One skill 3 kills both skeletons; each kill gives 10 coins and 10 souls, hence 20, 20
        // and two kills.
        Assert.Empty(Gm.listCurEnemies);
        Assert.Equal(20, Gm.totalCoinReward);
        Assert.Equal(20, Wire.Get<int>(Gm, "totalSoul"));
        Assert.Equal(2, Wire.Get<int>(Gm, "totalKill"));
        Assert.Contains("FloatingText: +10", Do("show"));
        NoExceptions();
    }

    [Fact]
    public void ShotThrownAndBornAttacksReachThePlayer()
    {
        // Index 4: a spider wave, then a wave with the Maokai.
        Fight(4);
        PlayerManager manager = PlayerManager.instance;
        Until(() => Gm.listCurEnemies.Count == 1 && Near(Gm.listCurEnemies[0], 5));
        // The silk binds the player after its flight, which takes up to 1 s, and the hit costs
        // health.
        Do("call SpiderMController.ShotSilk", "wait 1");
        Assert.Equal(PlayerState.Binding, Player.playerState);
        Assert.True(Player.transform.GetChild(4).GetChild(0).gameObject.activeSelf);
        Assert.True(manager.curHealth < 200);
        Do("call SpiderMController.StartBorningSpiderChild", "wait 1");
        // Spider children born by the spider's call join the enemy list marked isBorn.
        Assert.Contains(Gm.listCurEnemies, e => e.name.StartsWith("SpiderC") && e.GetComponent<Entity>().isBorn);
        Do("wait 1.5");
        // 1.5 s later the binding has worn off.
        Assert.Equal(PlayerState.Idle, Player.playerState);
        ClearWave();

        Until(() => Gm.listCurEnemies.Any(e => e.name.StartsWith("MaokaiM")));
        Do("call MaokaiMController.StartThrowingMaokaiChild");
        MaokaiCController child = Enemy<MaokaiCController>();
        // The thrown child reaches its death state by itself; its explosion hit box and Death call
        // are then fired by hand.
        Until(() => child.enemyState == EnemyState.Death);
        float health = manager.curHealth;
        Do("call PlayerController.OutAnimToIdle", "active MaokaiCExplosive true", "call MaokaiCController.Death");
        Assert.True(manager.curHealth < health);
        // Death takes the child out of the enemy list, so it does not hold up the wave's end.
        Assert.DoesNotContain(child.gameObject, Gm.listCurEnemies);
        NoExceptions();
    }

    [Fact]
    public void ArcherAndMageShootAtThePlayer()
    {
        Fight(3);
        PlayerManager manager = PlayerManager.instance;
        // Map 3: the Enemy6 shooter and the Enemy5 mage; the test waits for Enemy6 to be in attack
        // range first.
        Until(() => Gm.listCurEnemies.Count == 2 && Enemy<Enemy6SkeletonController>().enemyState == EnemyState.Attack);
        Do("call Enemy6SkeletonController.StartAttack");
        // The shot needs time to fly, so each hit gets up to 2 s to land.
        Until(() => manager.curHealth < 200, 2);
        float health = manager.curHealth;
        Do("call PlayerController.OutAnimToIdle");
        Until(() => Enemy<Enemy5SkeletonController>().enemyState == EnemyState.Attack);
        Do("call Enemy5SkeletonController.StartAttack");
        Until(() => manager.curHealth < health, 2);

        // attacks 2-4 end before their clip's event: the fifth casts the fire that the fourth would have, which knocks down
        Enemy5SkeletonController mage = Enemy<Enemy5SkeletonController>();
        // Each OutAttack ends an attack early and the mage returns to Attack, so four of them
        // count the attacks up and the next StartAttack is the fifth.
        for (int n = 0; n < 4; n++)
        {
            mage.OutAttack();
            Until(() => mage.enemyState == EnemyState.Attack);
        }
        Do("call PlayerController.OutAnimToIdle", "call Enemy5SkeletonController.StartAttack");
        Assert.Equal(PlayerState.KnockDown, Player.playerState);
        NoExceptions();
    }

    [Fact]
    public void HecarimWarnsCallsSkeletonsRagesAndDies()
    {
        Fight(2);
        ClearWave();
        // Clearing the first wave shows the boss warning; 3.1 s later the boss health bar replaces
        // the map progress bar.
        Assert.True(Active(Ui, "UIWarning"));
        Do("wait 3.1");
        Assert.True(Active(Ui, "UIBossHeathBar"));
        Assert.False(Active(Ui, "UIProgressMapBar"));

        BossHecarimController boss = Enemy<BossHecarimController>();
        Assert.Equal(HecarimState.Borning, boss.bossState);
        // The boss spawns its skeletons, and its birth clip's end puts it into Move.
        Do("call BossHecarimController.StartBornHecarimChild", "wait 1", "call BossHecarimController.OutBorn");
        Assert.Contains(Gm.listCurEnemies, e => e.GetComponent<Entity>().isBorn);
        Assert.Equal(HecarimState.Move, boss.bossState);
        // stunned, it neither moves nor attacks until the stun ends
        boss.SetStateStun(1);
        Do("wait 0.5");
        // Half a second into a 1 s stun it is still stunned; 0.6 s later it is not.
        Assert.Equal(HecarimState.Stun, boss.bossState);
        Do("wait 0.6");
        Assert.NotEqual(HecarimState.Stun, boss.bossState);

        Until(() => { Skill3(); return boss.isRage; });
        // Rage shows with the bar between 1% and 50%, so it starts at or below half health.
        Assert.InRange(Wire.Get<Image>(Ui, "bossHealthBar").fillAmount, 0.01f, 0.5f);
        Assert.Contains("bossHealthBar: 0.", Do("show"));
        Assert.True(Active(boss.GetComponent<BossHecarimManager>(), "rageEffect"));
        // killed while stunned: the stun's end leaves it dead
        boss.SetStateStun(1);
        boss.GetComponent<BossHecarimManager>().curHealth = 1;
        Skill3();
        // The win is set at the killing hit; the boss object is switched off only later.
        Assert.Equal(GameState.Win, Gm.gameState);
        Until(() => !boss.gameObject.activeSelf);
        Assert.Equal(HecarimState.Death, boss.bossState);
        NoExceptions();
    }

    [Fact]
    public void WinShowsMissionsRewardsAndOpensTheNextMap()
    {
        Fight(0);
        // 190 experience plus the fight's reward is expected to reach level 2.
        PlayerProfile.SetEXP(190);
        ClearWave();
        ClearWave();
        Assert.Equal(GameState.Win, Gm.gameState);
        Do("wait 2.5");
        Assert.True(Active(Ui, "UIEndGame"));
        Assert.All(Wire.Get<GameObject[]>(Ui, "listStarGold"), s => Assert.True(s.activeSelf));
        Assert.Contains("Mission2: KILL 5 ENEMIES", Do("show"));
        // 50 coins from five kills at 10 each, plus 80 for three stars; the Stars test gets 40 for
        // two.
        Assert.Equal(50 + 80, PlayerProfile.GetCoin());
        Assert.Equal(2, PlayerProfile.GetDataPlayer().level);
        Assert.Equal(15, PlayerProfile.GetGem());
        Assert.True(Active(Ui, "levelUpPanel"));
        Assert.True(Active(Ui, "rateGame"));
        Do("call UIGamePlayManager.NextPanelEndGame");
        Assert.Contains("textCoinReward: 130", Do("show"));

        Map map = PlayerProfile.GetMaps().listMaps[0];
        // A first pass sets map 0 to state 3 with 3 stars and opens map 1 at state 1.
        Assert.Equal(new[] { 3, 3, 1 }, new[] { map.state, map.star, PlayerProfile.GetMaps().listMaps[1].state });

        // the next map: its info, then its fight
        Do("call UIGamePlayManager.NextMap");
        Assert.Equal(1, GamePlayManager.curIndexMap);
        Do("call InforMapManager.Fight", "wait 2");
        Assert.Equal("MAP 2", MapDetail.instance.mapName);
        Assert.Same(SelectMapPanel.instance.listInforMap[1], GamePlayManager.curMap);

        // After Restart the saved star count still reads 3.
        Restart();
        Assert.Equal(3, PlayerProfile.GetMaps().listMaps[0].star);
        NoExceptions();
    }

    [Fact]
    public void LossShowsTheFailedPanelAndKeepsTheCoins()
    {
        Fight(0);
        Until(() => Gm.listCurEnemies.Count == 2);
        // Skill 3 clears the two skeletons, so the player dies in the second wave with 20 coins
        // earned.
        Skill3();
        Until(() => Gm.listCurEnemies.Count > 0 && Near(Gm.listCurEnemies[0], 1.5f));
        PlayerManager.instance.curHealth = 1;
        Hit(Gm.listCurEnemies[0]);
        Assert.Equal(PlayerState.Death, Player.playerState);
        Assert.Equal(GameState.Lose, Gm.gameState);
        Do("wait 2.1");
        string screen = Do("show");
        Assert.Contains("UIFailedGame", screen);
        Assert.Contains("MissionFailed2: KILL 5 ENEMIES", screen);
        // The loss keeps the 20 coins from the two kills, and the map's state is unchanged.
        Assert.Contains("textCoinRewardFailed: 20", screen);
        Assert.Equal(20, PlayerProfile.GetCoin());
        Assert.Equal(1, PlayerProfile.GetMaps().listMaps[0].state);

        Do("call UIGamePlayManager.ReplayMap", "call InforMapManager.Fight", "wait 2");
        Assert.Equal(GameState.Play, Gm.gameState);
        // The replay's fight charged stamina again, leaving 80.
        Assert.Equal(80, PlayerProfile.GetStamina());
        Do("call UIGamePlayManager.ShowPausePanel true", "call UIGamePlayManager.PauseToGameMenu", "wait 2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        NoExceptions();
    }

    [Fact]
    public void PauseSoundsComboAndFloatingTexts()
    {
        Fight(0);
        Until(() => Gm.listCurEnemies.Count == 2);
        Do("call UIGamePlayManager.ShowPausePanel true");
        Vector3 at = Gm.listCurEnemies[0].transform.position;
        int seconds = Ui.curTime;
        // Two seconds paused change neither the enemy's position nor the fight clock.
        Assert.Contains("UIPauseGame", Do("wait 2", "show"));
        Assert.Equal(at, Gm.listCurEnemies[0].transform.position);
        Assert.Equal(seconds, Ui.curTime);
        Do("call UIGamePlayManager.SoundOn false", "call UIGamePlayManager.MusicOn false");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, SoundManager.instance.audio_BG.volume);
        Assert.False(SoundManager.isSoundOn || SoundManager.isMusicOn);
        Do("call UIGamePlayManager.SoundOn true", "call UIGamePlayManager.MusicOn true");
        Assert.Equal(1, AudioListener.volume);
        Do("call UIGamePlayManager.ShowPausePanel false", "wait 1.1");
        // After the pause ends the enemy walks again.
        Assert.NotEqual(at, Gm.listCurEnemies[0].transform.position);

        Skill3();
        string screen = Do("show");
        // One skill 3 hitting both skeletons counts a combo of 2.
        Assert.Contains("textComboAttack: 2", screen);
        Assert.Matches("FloatingText: -[0-9]+", screen);
        Do("wait 3.1");
        // 3.1 s later the combo panel and the floating texts are gone.
        Assert.False(Active(Ui, "comboAttack"));
        Assert.DoesNotContain("FloatingText", Do("show"));
        NoExceptions();
    }

    // every type on map 2; the spider's silk and Hecarim's skeletons come from pools the map doesn't list
    [Fact]
    public void ToolManagerSpawnsEveryEnemyThatFightsAndReplays()
    {
        Fight(1);
        // One spawn for each enemy type the tool lists.
        for (int n = 0; n < Find<ToolManager>().enemies.Length; n++)
            Do("call ToolManager.InitEnemy " + n);
        Find<SpiderMController>().ShotSilk();
        Do("call BossHecarimController.StartBornHecarimChild");
        EnemySkeletonController skeleton = Gm.listCurEnemies.First(e => e.name.StartsWith("Skeleton1")).GetComponent<EnemySkeletonController>();
        Until(() => skeleton.enemyState == EnemyState.Attack);

        GamePlayManager first = Gm;
        Do("call ToolManager.Replay", "wait 0.1");
        // Replay loads the scene again, so GamePlayManager is a new instance.
        Assert.NotSame(first, Gm);
        NoExceptions();
    }

    [Fact]
    public void StarsFollowMissionsAndCoinsFollowStars()
    {
        Fight(0);
        Map.listMissionInGame[2].value = 0;     // finish within 0 seconds: failed
        ClearWave();
        ClearWave();
        Do("wait 2.5");
        // The third mission failed, so its gold star stays off and its failed star shows.
        Assert.Equal(new[] { true, true, false }, Wire.Get<GameObject[]>(Ui, "listStarGold").Select(s => s.activeSelf));
        Assert.True(Wire.Get<GameObject[]>(Ui, "listStarFailed")[2].activeSelf);
        // 50 kill coins plus 40 for two stars.
        Assert.Equal(50 + 40, PlayerProfile.GetCoin());
        Assert.Equal(2, GamePlayManager.listMaps.listMaps[0].star);
    }

    [Fact]
    public void TheLastMapEndsTheGame()
    {
        // Index 29, the thirtieth and last map.
        Fight(29);
        ClearWave();
        ClearWave();
        Do("wait 2.5");
        Assert.True(Active(Ui, "endMap30"));
        Assert.Equal(3, PlayerProfile.GetMaps().listMaps[29].state);
        Assert.Contains("SelectMap", Do("call UIGamePlayManager.SelectMap", "show"));
        Assert.Contains("scene: MainMenu", Do("call SelectMapManager.Back", "wait 2", "call MainMenuManager.ClickPlayAdventure", "show"));
        NoExceptions();
    }

    [Fact]
    public void OnlyAFirstPassOpensTheNextMapAndStarsAreKept()
    {
        Fight(0);
        // Map 0 already has three stars and map 1 is at state 2.
        GamePlayManager.listMaps.listMaps[0] = new Map(0, 3, 3);
        GamePlayManager.listMaps.listMaps[1] = new Map(1, 2, 0);
        Map.listMissionInGame[2].value = 0;
        ClearWave();
        ClearWave();
        Do("wait 2.5");
        ListMap saved = PlayerProfile.GetMaps();
        // With only two stars this time, the saved map 0 keeps 3, and map 1 stays at 2 instead of
        // being set back to 1.
        Assert.Equal(new[] { 3, 3, 2 }, new[] { saved.listMaps[0].state, saved.listMaps[0].star, saved.listMaps[1].state });
    }

    [Fact]
    public void ItemsDropAtRateOneAndNeverAtZero()
    {
        Fight(0);
        Until(() => Gm.listCurEnemies.Count == 2);
        // At rate 0 no item is left active after the kills.
        Map.dropRateItem = 0;
        Skill3();
        Assert.Null(Engine.Objects.FirstOrDefault(o => o.GetComponent<Item>() != null && o.activeInHierarchy));
        Until(() => Gm.listCurEnemies.Count > 0);
        // 100 makes the drop certain, and the dropped item must be one of the map's items.
        Map.dropRateItem = 100;
        Gm.listCurEnemies[0].GetComponent<IEnemyDamagedBySkill>().DamagedBySkill(new PlayerDamage { damage = -1 }, false);
        Item item = Engine.Objects.Select(o => o.GetComponent<Item>()).Single(i => i != null && i.gameObject.activeInHierarchy);
        Assert.Contains(item.name, Map.listItems.Select(i => i.name));

        // touched with no free slot it stays on the ground, unclaimed; with one, it is picked up
        int items = PlayerProfile.GetCountAllItem();
        PlayerPrefs.SetInt("slotasgfd", Hash.En(0));
        // The item is left 0.6 s before being moved onto the player.
        Do("wait 0.6");
        item.transform.position = Player.transform.position;
        Do("wait 0.1");
        Assert.True(item != null && item.gameObject.activeInHierarchy);
        Assert.Empty(Ui.listItemReward);
        PlayerPrefs.SetInt("slotasgfd", Hash.En(20));
        // Moved away first so the next move is a fresh overlap; the physics raises OnTriggerEnter
        // only when a pair starts to touch, not while it stays touching.
        item.transform.position = Player.transform.position + Vector3.right * 5;
        Do("wait 0.1");
        item.transform.position = Player.transform.position;
        Do("wait 0.1");
        Assert.True(item == null);
        Assert.Single(Ui.listItemReward);
        // Picked up once a slot is free: one reward shown and one more item saved.
        Assert.Equal(items + 1, PlayerProfile.GetCountAllItem());
    }

    // the player's attack hit box reaches an enemy, which takes the PlayerDamage through its manager
    [Fact]
    public void AttackHitBoxHurtsAnEnemyByPlayerDamageAndSkillsKnockItUp()
    {
        Fight(0);
        Until(() => Gm.listCurEnemies.Count > 0 && Near(Gm.listCurEnemies[0], 2.5f));
        EnemySkeletonManager enemy = Gm.listCurEnemies[0].GetComponent<EnemySkeletonManager>();
        Do("call UIPlayerController.Attack", "active PlayerAttack true", "active PlayerAttack false");
        // The enemy has 80 health; with damage 30 and dmgAttack[0] of 100, it drops by 30 to 50.
        float expected = 80 - PlayerManager.instance.damage / 100 * GameData.player.dmgAttack[0];
        Assert.Equal(expected, enemy.health, 3);
        EnemySkeletonController controller = enemy.GetComponent<EnemySkeletonController>();
        Assert.Equal(EnemyState.Behit, controller.enemyState);

        Do("call PlayerController.OutAnimToIdle", "key W", "call PlayerController.IncCurSkill1", "active PlayerSkill1 true", "active PlayerSkill1 false");
        Assert.True(enemy.health < expected);
        Assert.Equal(EnemyState.KnockDown, controller.enemyState);
        Do("wait 0.3");
        // Skill 1 knocks the enemy up off the ground; it lands at y 0, gets up and is KnockUp
        // within 3 s.
        Assert.True(controller.transform.position.y > 0);
        Until(() => controller.enemyState == EnemyState.KnockUp, 3);

        // a critical hit multiplies the damage of that hit: a combo's 4th attack, NO MERCY
        PlayerManager manager = PlayerManager.instance;
        // A rate of 100 makes every hit a crit.
        PlayerStats.instance.perRateCrit = 100;
        Player.curAttack = 4;
        // The crit multiplier; with perCritDmg 50, (150 + 50) / 100 = 2.
        float crit = (150 + PlayerStats.instance.perCritDmg) / 100;
        PlayerDamage hit = manager.CaculateDamageAttack();
        Assert.True(hit.isCrit);
        // The combo's fourth attack uses dmgAttack[3], since the list starts at index 0.
        Assert.Equal(manager.damage / 100 * GameData.player.dmgAttack[3] * crit, hit.damage, 3);
        // Skill 3's percent is its own perDmg plus the stats' skill bonus, times the crit.
        float skill3 = PlayerProfile.listSkills.listSkills[3].perDmg + PlayerStats.instance.perIncSkillDmg;
        Assert.Equal(manager.damage / 100 * skill3 * crit, manager.CaculateDamageSKill(3).damage, 3);
        NoExceptions();
    }

    // the Buffalo's boss wave, its dash and stones, its death
    [Fact]
    public void BuffaloDashesThrowsStonesAndItsDeathWins()
    {
        Fight(1);
        Transform marker = Wire.Get<Transform>(UIProgressWave.instance, "progressWave");
        // The wave marker starts at x 0 and moves to 200 when the boss wave comes.
        Assert.Equal(0, marker.localPosition.x);
        ClearWave();
        Assert.True(Active(Ui, "UIWarning"));
        Until(() => Gm.listCurEnemies.Count > 0);
        BossBuffaloController boss = Enemy<BossBuffaloController>();
        PlayerManager manager = PlayerManager.instance;
        Do("wait 3.1");
        Assert.True(Active(Ui, "UIBossHeathBar"));
        // the wave bar's marker has moved on to the second wave's mark
        Assert.Equal(200, marker.localPosition.x);

        // its skills take turns: dash, then stones
        Until(() => Reach(boss, BuffaloState.Dashing), 20);
        // The dash turns on the boss's skill hit box.
        Assert.True(Active(boss, "skillHitBox"));
        Until(() => Reach(boss, BuffaloState.Throwing), 20);
        float health = manager.curHealth;
        Do("call PlayerController.OutAnimToIdle");
        // After the dash, the stones hit the player within 3 s.
        Until(() => manager.curHealth < health, 3);

        Until(() => { Skill3(); return Gm.gameState == GameState.Win; });
        Assert.Equal(BuffaloState.Death, boss.bossState);
        // A boss kill is worth at least 300 coins.
        Assert.True(Gm.totalCoinReward >= 300);

        // back in its pool, then reused: it fights again
        Until(() => !boss.gameObject.activeSelf);
        // The pool hands back the same switched-off boss object.
        GameObject again = PoolManager.instance.ReuseNotActive(GamePlayScene.buffalo, Player.position + Vector3.right * 8, Quaternion.identity);
        Assert.Same(boss.gameObject, again);
        again.SetActive(true);
        Do("wait 0.1");
        // Switched on again, it starts in Move, tagged Enemy again.
        Assert.Equal((BuffaloState.Move, "Enemy"), (boss.bossState, again.tag));
        NoExceptions();
    }

    [Fact]
    public void BuffaloRagesAtHalfHealthThrowsThreeStonesAndStonesBreak()
    {
        Fight(1);
        // With the boss wave's armor scale at 0, skill 3's damage is not reduced.
        GamePlayManager.curMap.GetComponent<WaveManager>().listWave[1].miniWaves[0].scaleArmor = 0;
        ClearWave();
        Until(() => Gm.listCurEnemies.Count > 0);
        BossBuffaloController boss = Enemy<BossBuffaloController>();
        BossBuffaloManager manager = boss.GetComponent<BossBuffaloManager>();
        Assert.Equal(0, Wire.Get<float>(manager, "armor"));
        Until(() => Near(boss.gameObject, 8));
        // Up to 20 skill 3s until health falls to 400, taken as half; rage must not start before
        // that.
        for (int i = 0; i < 20 && manager.curHealth > 400; i++)
        {
            Assert.False(boss.isRage);
            Skill3();
        }
        Assert.True(boss.isRage);
        Assert.InRange(Wire.Get<Image>(Ui, "bossHealthBar").fillAmount, 0.01f, 0.5f);
        Assert.True(Active(manager, "rageEffect"));
        // Rage raises its move speed to 4.
        Assert.Equal(4, Wire.Get<float>(boss, "curMoveSpeed"));

        // no damage while it gets ready to dash; in rage three stones land left of, at and right of the player
        Until(() => Reach(boss, BuffaloState.StartDash), 20);
        float health = manager.curHealth;
        Skill3();
        // The skill does no damage while the boss gets ready to dash.
        Assert.Equal(health, manager.curHealth);
        Until(() => Reach(boss, BuffaloState.Throwing), 20);
        BossBuffaloStone[] stones = Engine.Objects.Select(o => o.GetComponent<BossBuffaloStone>()).Where(s => s != null).ToArray();
        Until(() => stones.All(s => s.curStone != 2 && s.stoneState != StoneState.Up), 3);
        Assert.Equal(new[] { -1, 0, 1 }, stones.Select(s => s.curStone).OrderBy(c => c));
        // Each stone aims 3 x times its index from the player; with the player at 5 they land at
        // 2, 5 and 8.
        Assert.All(stones, s => Assert.Equal(Player.position.x + 3 * s.curStone, Wire.Get<Vector3>(s, "targetPos").x, 3));
        Until(() => stones.Any(s => s.gameObject.activeSelf && s.stoneState == StoneState.Grounded), 3);
        BossBuffaloStone grounded = stones.First(s => s.gameObject.activeSelf && s.stoneState == StoneState.Grounded);

        // a grounded stone breaks after three sword hits
        for (int i = 0; i < 3; i++)
        {
            Assert.True(grounded.gameObject.activeSelf);
            // Each hit ends the previous clip, presses C and fires the attack hit box; the stone
            // is still there before each of the three hits.
            Do("call PlayerController.OutAnimToIdle", "key C", "active PlayerAttack true", "active PlayerAttack false");
        }
        Assert.False(grounded.gameObject.activeSelf);
        NoExceptions();
    }

    // the attack clip's end lets the Buffalo move again, and so reach its skills
    bool Reach(BossBuffaloController boss, BuffaloState state)
    {
        // The attack clip's end event lets the boss move again, so it can get to its skills.
        if (boss.bossState == BuffaloState.Attack)
            Do("call BossBuffaloController.OutAttack");
        return boss.bossState == state;
    }
}
