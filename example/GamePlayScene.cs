/*
 * Builds the fight scene in two steps that share this class's static fields. RegisterPrefabs makes
 * the enemy, boss, projectile and effect prefabs and keeps them in those fields. Build then makes
 * the scene objects and hands those prefabs to PoolManager, GamePlayManager, ToolManager, the
 * player and the UI, so RegisterPrefabs must run first, and GameData.Load before Build. The
 * prefabs come from layered helpers: Data fills stats, Body makes the physical enemy, Enemy and
 * Boss add controller and manager, and Melee and Hit add trigger children. Link and Wire.Set write
 * component fields by name.
 */
using UnityEngine;
using UnityEngine.UI;

// Scene "GamePlay": the fight. The enemy and boss prefabs with their data, attacks and children, the pool prefabs,
// and the scene: camera, ground, player with its hit boxes, HUD and end panels, and the managers.
// Hit boxes are inactive children named plainly (PlayerAttack, Skeleton1Attack, HecarimAttack, BuffaloSkill ...):
// the blank clips switch them with `active <name> true|false`, and give their events with `call`.
public static class GamePlayScene
{
    // the enemy prefabs by type (MapDetail.listEnemies and ToolManager.enemies take them)
    public static GameObject skeleton1, skeleton2, skeleton3, skeleton4, skeleton5, skeleton6, bat, spiderM, spiderC,
        maokaiM, maokaiC, hecarim, buffalo;

    /// <summary>
    /// Filled by RegisterPrefabs and read by Build. enemies keeps the thirteen enemy prefabs in the
    /// order of the public fields above, so index 0 is skeleton1 and index 12 is buffalo.
    /// </summary>
    static GameObject[] enemies, coins;
    /// <summary>
    /// Build passes each of these to PoolManager, GamePlayManager, PlayerController or the UI; they
    /// are still null if Build runs before RegisterPrefabs.
    /// </summary>
    static GameObject soul, ghost, hitSlash, floatingText, floatingTextCrit, magic, fire, arrow, silk, stone;

    public static void RegisterPrefabs()
    {
        // One array of three coin prefabs; Build gives the same array to both PoolManager and
        // GamePlayManager.
        coins = new[] { Engine.Prefab("Coin1"), Engine.Prefab("Coin2"), Engine.Prefab("Coin3") };
        soul = Engine.Prefab("Soul");
        soul.AddComponent<ParticleSystem>();
        SoulManager soulManager = soul.AddComponent<SoulManager>();
        // Wire.Set names fields by string, so each name must match the component's field exactly;
        // the compiler does not check it.
        Wire.Set(soulManager, "speedSoul", 2f);
        Wire.Set(soulManager, "timeDestroy", 0.5f);
        ghost = Engine.Prefab("PlayerGhost");
        PlayerGhost playerGhost = ghost.AddComponent<PlayerGhost>();
        Wire.Set(playerGhost, "timeLife", 0.3f);
        // Each part is added and passed in one call, so PlayerGhost's fields point at the ghost
        // prefab's own Animator and MeshRenderer.
        Wire.Set(playerGhost, "animator", ghost.AddComponent<Animator>());
        Wire.Set(playerGhost, "m_Mat", ghost.AddComponent<MeshRenderer>());
        hitSlash = Engine.Prefab("HitSlash");
        floatingText = Popup("FloatingText");
        floatingTextCrit = Popup("FloatingTextCrit");

        // Data's arguments are health, damage, attack range, armor, move speed, coin and soul.
        // Skeleton1 has 80 health, 10 damage and a 1.5 range, so Melee makes its hit box 1.5 * 2 +
        // 1 = 4 wide.
        skeleton1 = Melee<Enemy1SkeletonController, Enemy1SkeletonManager, Enemy1SkeletonAttack>("Skeleton1", Data(80, 10, 1.5f, 0, 3, 10, 10));
        skeleton2 = Melee<Enemy2SkeletonController, Enemy2SkeletonManager, Enemy2SkeletonAttack>("Skeleton2", Data(80, 12, 1.5f, 2, 3.5f, 12, 12));
        skeleton3 = Melee<Enemy3SkeletonController, Enemy3SkeletonManager, Enemy3SkeletonAttack>("Skeleton3", Data(100, 12, 1.8f, 3, 3, 15, 15));
        skeleton4 = Melee<Enemy4SkeletonController, Enemy4SkeletonManager, Enemy4SkeletonAttack>("Skeleton4", Data(100, 10, 1.5f, 5, 2.5f, 15, 15));
        // The bat has 40 health and 0 base damage; lifeSteal 20 is written into its controller's
        // data after Melee has built it.
        bat = Melee<BatController, BatManager, BatAttack>("Bat", Data(40, 0, 1.2f, 0, 4, 8, 8));
        bat.GetComponent<BatController>().data.lifeSteal = 20;

        // the mage: magic balls, and a fire pillar under the player every 4th attack
        EnemySkeleton mage = Data(60, 12, 7, 0, 3, 15, 15);
        // Only the two ranged skeletons set distanceMoveBack 3 and distanceStopMoveBack 6. Their
        // attack ranges, 7 and 8, reach far past the melee ones of 1.2 to 2.
        mage.distanceMoveBack = 3;
        mage.distanceStopMoveBack = 6;
        mage.speedMagic = 8;
        // The projectiles are made before skeleton5 because Link hands both to it; the magic ball
        // and the fire pillar both have gravity off.
        magic = Projectile<Enemy5SkeletonAttack>("Enemy5Magic", mage, new Vector3(0.6f, 0.6f, 1), false);
        fire = Projectile<Enemy5SkeletonSkill>("Enemy5Fire", mage, new Vector3(2, 3, 1), false);
        // This is Enemy, not Melee, so skeleton5 gets no attack hit box. The two positions made by
        // the Link below become its children 0 and 1, because arguments are evaluated left to
        // right. The line after lifts child 0, the attack position, to height 1.
        skeleton5 = Enemy<Enemy5SkeletonController, Enemy5SkeletonManager>("Skeleton5", mage);
        Link(skeleton5, "magicAttack", magic, "fireSkill", fire);
        Link(skeleton5, "attackPos", Wire.Go("Skeleton5AttackPos", skeleton5.transform).transform, "skillPos", Wire.Go("Skeleton5SkillPos", skeleton5.transform).transform);
        skeleton5.transform.GetChild(0).localPosition = new Vector3(0, 1, 0);

        // the archer: arrows that fly in an arc
        EnemySkeleton archer = Data(50, 12, 8, 0, 3, 15, 15);
        archer.distanceMoveBack = 3;
        archer.distanceStopMoveBack = 6;
        archer.forceArrow = new Vector3(12, 4, 0);
        // Among the projectiles only the arrow uses gravity, so with forceArrow (12, 4) its path
        // bends down.
        arrow = Projectile<Enemy6SkeletonAttack>("Arrow", archer, new Vector3(0.8f, 0.2f, 1), true);
        skeleton6 = Enemy<Enemy6SkeletonController, Enemy6SkeletonManager>("Skeleton6", archer);
        Link(skeleton6, "arrowPrefab", arrow, "arrowPos", Wire.Go("Skeleton6ArrowPos", skeleton6.transform).transform);
        // Skeleton6ArrowPos is the archer's only child, so child 0 is that position, raised to
        // 1.2.
        skeleton6.transform.GetChild(0).localPosition = new Vector3(0, 1.2f, 0);

        // the spider mother: bites, shoots silk that binds, gives birth to small spiders
        spiderC = Melee<SpiderCController, SpiderCManager, SpiderCAttack>("SpiderC", Data(30, 6, 1.2f, 0, 4, 5, 5));
        EnemySkeleton spider = Data(150, 10, 2, 3, 2, 30, 30);
        spider.silkSpeed = 8;
        spider.silkRange = 6;
        spider.timeBindingPlayer = 2;
        spider.timeBorn = 8;
        spider.minSpiderChild = 1;
        spider.maxSpiderChild = 2;
        spider.forceBorn = new Vector3(3, 4, 0);
        silk = Projectile<SpiderMSilk>("SpiderSilk", spider, new Vector3(1, 0.5f, 1), false);
        // A melee range of 2 makes SpiderMAttack 2 * 2 + 1 = 5 wide.
        spiderM = Melee<SpiderMController, SpiderMManager, SpiderMAttack>("SpiderM", spider);
        // spiderC was built above so that it can be handed to the mother here as spiderChild;
        // Build also gives the same prefab to PoolManager.
        Link(spiderM, "silkPrefab", silk, "spiderChild", spiderC);
        Link(spiderM, "silkPos", Wire.Go("SpiderMSilkPos", spiderM.transform).transform, "bornPos", Wire.Go("SpiderMBornPos", spiderM.transform).transform);
        // Child 0 is SpiderMAttack from Melee, and the Link above made SilkPos and then BornPos,
        // so children 1 and 2 are those two positions, both lifted to height 1.
        spiderM.transform.GetChild(1).localPosition = new Vector3(0, 1, 0);
        spiderM.transform.GetChild(2).localPosition = new Vector3(0, 1, 0);

        // the Maokai tree: throws children that jump to the player and explode
        EnemySkeleton child = Data(20, 20, 1, 0, 4, 5, 0);
        // The thrown child gives 5 coins but 0 soul, Data's last argument.
        child.forceJump = 5;
        maokaiC = Enemy<MaokaiCController, MaokaiCManager>("MaokaiC", child);
        // The explosion is a Hit box 3 wide and 2 high, so it starts inactive like the attack
        // boxes; the particle child made next goes into the controller's explosion field.
        Hit<MaokaiCExplosive>("MaokaiCExplosive", maokaiC.transform, new Vector3(3, 2, 1));
        Wire.Set(maokaiC.GetComponent<MaokaiCController>(), "explosion", Wire.Add<ParticleSystem>("MaokaiCExplosion", maokaiC.transform));
        EnemySkeleton tree = Data(150, 12, 2, 5, 1.5f, 30, 30);
        tree.timeThrow = 6;
        tree.forceThrow = new Vector3(1, 6, 0);
        // MaokaiM is built after maokaiC so Link can hand it over as maokaiChild; PoolManager
        // pools the same child prefab.
        maokaiM = Melee<MaokaiMController, MaokaiMManager, MaokaiMAttack>("MaokaiM", tree);
        Link(maokaiM, "maokaiChild", maokaiC, "throwPos", Wire.Go("MaokaiMThrowPos", maokaiM.transform).transform);
        // Child 0 is MaokaiMAttack, so child 1 is MaokaiMThrowPos, raised to height 2.
        maokaiM.transform.GetChild(1).localPosition = new Vector3(0, 2, 0);

        // Bosses have their own data types. Boss builds the body without data, and the data is
        // assigned straight to the controller's data field afterwards.
        BossHecarim hecarimData = new BossHecarim
        {
            health = 600, armor = 5, dmgBase = 20, moveSpeed = 3, attackRange = 2.5f, minTimeAttackPending = 1, maxTimeAttackPending = 2,
            timeTired = 3, scaleDistanceSkill2 = 2, timeSkill2 = 1.5f, minTimeBorn = 8, maxTimeBorn = 12, minHecarimChild = 1,
            maxHecarimChild = 2, minHecarimChildRage = 2, maxHecarimChildRage = 3, timeBorn2Child = 0.5f, timeBorn2ChildRage = 0.3f,
            rageMoveSpeed = 5, rageMoveSpeedAnim = 1.5f, rageAttackSpeedAnim = 1.5f, soulReward = 100, coinReward = 200
        };
        hecarim = Boss<BossHecarimController, BossHecarimManager>("Hecarim");
        hecarim.GetComponent<BossHecarimController>().data = hecarimData;
        // hecarimChild is the Skeleton1 prefab, the same one Build gives GamePlayManager as
        // hecarimChild.
        Link(hecarim, "hecarimChild", skeleton1, "slashEffect", Wire.Go("HecarimSlash", hecarim.transform).transform);
        // A fixed 5 by 3 trigger, wider than any melee box; it is not made by Melee, so its size
        // does not follow attackRange.
        Hit<BossHecarimAttack>("HecarimAttack", hecarim.transform, new Vector3(5, 3, 1));

        BossBuffalo buffaloData = new BossBuffalo
        {
            health = 800, armor = 5, moveSpeed = 2.5f, rageMoveSpeed = 4, attackRange = 2.5f, minTimeAttackPending = 1, maxTimeAttackPending = 2,
            timeSkill = 5, soulReward = 150, coinReward = 300, dmgSkill = 30, timeStartDash = 1, timeDash = 1, dashSpeed = 12,
            dmgStone = 20, distance2Stone = 3, timeThrow = 0.5f, timeBetweenStones = 0.3f, heightStone = 5
        };
        // The stone is made before the buffalo so Link can pass it in as stone; PoolManager also
        // pools it as bossStone.
        stone = Engine.Prefab("BuffaloStone");
        stone.AddComponent<AudioSource>();
        // A 1 by 1 by 1 trigger centred on the stone itself.
        Box(stone, Vector3.one, Vector3.zero, true);
        BossBuffaloStone bossStone = stone.AddComponent<BossBuffaloStone>();
        Wire.Set(bossStone, "data", buffaloData);
        Wire.Set(bossStone, "speedRotate", 360f);
        Wire.Set(bossStone, "speedMoveUp", 10f);
        Wire.Set(bossStone, "speedMoveThrow", 12f);
        buffalo = Boss<BossBuffaloController, BossBuffaloManager>("Buffalo");
        buffalo.GetComponent<BossBuffaloController>().data = buffaloData;
        // BuffaloSkill is a 3 by 3 trigger child. Its parent field points back to the buffalo's
        // transform, and Link also passes its GameObject to the buffalo as skillHitBox.
        BossBuffaloSkill skill = Hit<BossBuffaloSkill>("BuffaloSkill", buffalo.transform, new Vector3(3, 3, 1));
        Wire.Set(skill, "parent", buffalo.transform);
        Link(buffalo, "stone", stone, "skillHitBox", skill.gameObject);

        // The same order as the public fields; Build gives this array to ToolManager.enemies.
        enemies = new[] { skeleton1, skeleton2, skeleton3, skeleton4, skeleton5, skeleton6, bat, spiderM, spiderC, maokaiM, maokaiC, hecarim, buffalo };
        // Runs after every Link, once per enemy, on the same PoolObject component that Link wrote
        // to.
        foreach (GameObject enemy in enemies)
            Wire.Fill(enemy.GetComponent<PoolObject>());
    }

    // ---- prefab parts ----

    static GameObject Popup(string name)
    {
        GameObject go = Engine.Prefab(name);
        // The popup's Text is added through Wire.Add under the prefab's own name.
        Wire.Add<Text>(name, go.transform);
        return go;
    }

    /// <summary>
    /// center is in local space, which is how Hit and Body set a box's bottom at the object's
    /// pivot.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    // an inactive child hit box: a trigger around its parent's body, switched on by the clips
    static T Hit<T>(string name, Transform parent, Vector3 size) where T : Component
    {
        GameObject go = Wire.Go(name, parent, false);
        // Centred half its height up, so its bottom sits at the parent's pivot; a box 2 high spans
        // y 0 to 2.
        Box(go, size, new Vector3(0, size.y / 2, 0), true);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Defaults shared by every skeleton-type enemy: detect range 20, minTimeAttackPending 1 and
    /// maxTimeAttackPending 2, and the same four knock forces. Callers then add the fields their
    /// kind needs.
    /// </summary>
    static EnemySkeleton Data(float health, float damage, float attackRange, float armor, float moveSpeed, float coin, float soul)
    {
        EnemySkeleton data = new EnemySkeleton();
        data.health = health;
        data.damage = damage;
        data.attackRange = attackRange;
        data.detectRange = 20;
        data.armor = armor;
        data.moveSpeed = moveSpeed;
        data.minTimeAttackPending = 1;
        data.maxTimeAttackPending = 2;
        data.forceBehit = new Vector3(1, 0, 0);
        data.forceAirborne = new Vector3(1, 5, 0);
        data.forceAirborne2 = new Vector3(1, 4, 0);
        data.forceAirborneSkill2 = new Vector3(0, 7, 0);
        data.coinReward = coin;
        data.soulReward = soul;
        return data;
    }

    // an enemy's body: tagged Enemy, a box standing on the ground, the engine parts its controller caches
    static GameObject Body(string name, float width, float height)
    {
        GameObject go = Engine.Prefab(name);
        go.tag = "Enemy";
        go.AddComponent<Rigidbody>();
        // The bottom sits at the pivot: an enemy at 1 by 2 spans y 0 to 2, and a boss at 2 by 3
        // spans y 0 to 3, so both stand on the ground's top face at y 0.
        Box(go, new Vector3(width, height, 1), new Vector3(0, height / 2, 0), false);
        go.AddComponent<Animator>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<AudioSource>();
        Entity entity = go.AddComponent<Entity>();
        entity.scaleDamage = entity.scaleHP = entity.scaleSpeed = entity.scaleArmor = entity.scaleCoin = entity.scaleSoul = 1;
        // The sprite is looked up by the prefab's own name, e.g. "Skeleton1".
        entity.image = Resources.Load<Sprite>(name);
        Scenes.Label(go, name.ToUpper());
        return go;
    }

    static GameObject Enemy<TController, TManager>(string name, EnemySkeleton data)
        where TController : Component where TManager : Component
    {
        GameObject go = Body(name, 1, 2);
        // Only regular enemies get their data by field name here; Boss leaves data to its caller.
        Wire.Set(go.AddComponent<TController>(), "data", data);
        go.AddComponent<TManager>();
        return go;
    }

    // a melee enemy: its attack hit box is child 0, named <name>Attack
    static GameObject Melee<TController, TManager, TAttack>(string name, EnemySkeleton data)
        where TController : Component where TManager : Component where TAttack : Component
    {
        GameObject go = Enemy<TController, TManager>(name, data);
        // Width grows with reach as attackRange * 2 + 1, so 1.2 gives 3.4 and 2 gives 5; the
        // height is fixed at 2.
        Hit<TAttack>(name + "Attack", go.transform, new Vector3(data.attackRange * 2 + 1, 2, 1));
        return go;
    }

    static GameObject Boss<TController, TManager>(string name) where TController : Component where TManager : Component
    {
        // Bosses get a 2 by 3 body, against 1 by 2 for regular enemies.
        GameObject go = Body(name, 2, 3);
        go.AddComponent<TController>();
        TManager manager = go.AddComponent<TManager>();
        // The rage effect is an inactive child named after the boss plus "Rage", e.g.
        // "HecarimRage".
        Wire.Set(manager, "rageEffect", Wire.Go(name + "Rage", go.transform, false));
        Wire.Set(manager, "haveRage", true);
        return go;
    }

    // a shot or thrown attack, pooled by PoolManager
    static GameObject Projectile<T>(string name, EnemySkeleton data, Vector3 size, bool gravity) where T : Component
    {
        GameObject go = Engine.Prefab(name);
        // Only the arrow passes gravity true.
        go.AddComponent<Rigidbody>().useGravity = gravity;
        // Centred on the origin, unlike the boxes from Hit and Body, which sit on the pivot.
        Box(go, size, Vector3.zero, true);
        Wire.Set(go.AddComponent<T>(), "data", data);
        return go;
    }

    static void Link(GameObject go, string field1, Object value1, string field2, Object value2)
    {
        // Both fields go onto the object's PoolObject component, the one that Wire.Fill later
        // receives.
        Component c = (Component)go.GetComponent<PoolObject>();
        Wire.Set(c, field1, value1);
        Wire.Set(c, field2, value2);
    }

    // ---- the scene ----

    public static void Build()
    {
        // camera with the borders of its view (distanceCam 19 on a 16:9 screen)
        GameObject camera = Wire.Go("Main Camera");
        // The MainCamera tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 3, -10);
        Transform left = Wire.Go("LeftBorderCam", camera.transform).transform;
        // The camera sits at (0, 3, -10), so the borders land at world (-9.5, 0, 0) and (9.5, 0,
        // 0): ground level on the z = 0 plane, 19 apart.
        left.localPosition = new Vector3(-9.5f, -3, 10);
        Transform right = Wire.Go("RightBorderCam", camera.transform).transform;
        right.localPosition = new Vector3(9.5f, -3, 10);
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        Wire.Set(follow, "speedEndWave", 10f);
        Wire.Set(follow, "left", left);
        Wire.Set(follow, "right", right);
        CameraShake shake = camera.AddComponent<CameraShake>();
        Wire.Set(shake, "magnitudeAttack", 0.1f);
        Wire.Set(shake, "magnitudeBuf_Start", 0.2f);

        GameObject ground = Wire.Go("Ground");
        ground.tag = "Ground";
        // 1000 wide and 100 deep, centred at y -0.5, so its top face is at y 0, where every body
        // box built here starts.
        Box(ground, new Vector3(1000, 1, 100), new Vector3(0, -0.5f, 0), false);

        // Each field below receives a prefab from RegisterPrefabs; the coin array and soul also go
        // to GamePlayManager.
        PoolManager pool = Wire.Add<PoolManager>("PoolManager");
        Wire.Set(pool, "coinPref", coins);
        Wire.Set(pool, "soulPref", soul);
        Wire.Set(pool, "playerGhost", ghost);
        Wire.Set(pool, "hitSlash", hitSlash);
        Wire.Set(pool, "arrow", arrow);
        Wire.Set(pool, "attackEnemy5", magic);
        Wire.Set(pool, "skillEnemy5", fire);
        Wire.Set(pool, "maokaiChild", maokaiC);
        Wire.Set(pool, "silkPref", silk);
        Wire.Set(pool, "spiderChild", spiderC);
        Wire.Set(pool, "bossStone", stone);

        GamePlayManager manager = Wire.Add<GamePlayManager>("GamePlayManager");
        // The same two border transforms that CameraFollow holds.
        manager.leftBorderCam = left;
        manager.rightBorderCam = right;
        Wire.Set(manager, "coinPref", coins);
        Wire.Set(manager, "soulPref", soul);
        // The Skeleton1 prefab, the same one Hecarim's hecarimChild holds.
        Wire.Set(manager, "hecarimChild", skeleton1);

        Player();
        Canvas();

        Wire.Add<TimerManager>("TimerManager");
        // ToolManager gets all thirteen prefabs, which Listeners' "ToolManager.InitEnemy 0-12"
        // indexes.
        Wire.Set(Wire.Add<ToolManager>("ToolManager"), "enemies", enemies);
        Wire.Add<RewardedManager>("RewardedManager");
    }

    // The player: body, meshes, hit boxes (child 4 holds the silk that binds it at child 0), effects.
    static void Player()
    {
        GameObject player = Wire.Go("Player");
        player.tag = "Player";
        Transform pt = player.transform;
        // Children follow creation order: Mesh1 0, Mesh2 1, PlayerAttack 2, PlayerSkill1 3,
        // Effects 4, PlayerSkill2 5, PlayerSkill3 6. The inner Wire.Go makes Effects before
        // SilkBinding goes under it, and moving any of these lines shifts the indexes.
        GameObject mesh1 = Wire.Go("Mesh1", pt);
        GameObject mesh2 = Wire.Go("Mesh2", pt);
        // Widths 6, 6, 8 and 20, all 3 high and standing on the player's pivot.
        PlayerHit<PlayerAttack>("PlayerAttack", pt, 6);
        PlayerHit<PlayerSkill1>("PlayerSkill1", pt, 6);
        Wire.Go("SilkBinding", Wire.Go("Effects", pt).transform, false);
        PlayerHit<PlayerSkill2>("PlayerSkill2", pt, 8);
        // Only skill 3's object is kept, for PlayerController's skill3 field.
        GameObject skill3 = PlayerHit<PlayerSkill3>("PlayerSkill3", pt, 20).gameObject;

        player.AddComponent<Rigidbody>();
        // The player's 1 by 2 body stands on its pivot, like the enemies'.
        Box(player, new Vector3(1, 2, 1), new Vector3(0, 1, 0), false);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<PlayerStats>();
        // PlayerManager and PlayerController both receive GameData.player, which stays null unless
        // GameData.Load has run.
        player.AddComponent<PlayerManager>().data = GameData.player;
        PlayerController control = player.AddComponent<PlayerController>();
        control.data = GameData.player;
        Wire.Set(control, "playerGhost", ghost);
        Wire.Set(control, "time2Ghost", 0.1f);
        Wire.Set(control, "mesh1", mesh1);
        Wire.Set(control, "mesh2", mesh2);
        Wire.Set(control, "skill3", skill3);

        // effects by sword colour and armor set (colours below 6 wear set 0)
        PlayerEffect effect = player.AddComponent<PlayerEffect>();
        // Six colours, so six sword parts and six slash textures, each made under the player.
        int colors = GameData.ColorNames.Length;
        Scenes.Parts<Transform>(effect, "listSwordObj", "Sword", colors, pt);
        Scenes.Parts<Texture>(effect, "listTextureSlash", "TextureSlash", colors, pt);
        Wire.Set(effect, "listColorHitSlash", new Color[colors]);
        ListSetMesh set = new ListSetMesh();
        set.meshs = new[] { Wire.Go("ArmorBody", pt), Wire.Go("ArmorHelmet", pt) };
        Wire.Set(effect, "listSetMeshes", new[] { set });
        // Fill comes after every explicit Set on the effect.
        Wire.Fill(effect);
        player.AddComponent<PlayerEquipment>();
    }

    static T PlayerHit<T>(string name, Transform parent, float width) where T : Component
    {
        T hit = Hit<T>(name, parent, new Vector3(width, 3, 1));
        // All four player hit boxes carry the Sword tag.
        hit.gameObject.tag = "Sword";
        return hit;
    }

    // The HUD and the panels, children of one canvas; panels the game opens start inactive.
    static void Canvas()
    {
        GameObject canvas = Wire.Go("Canvas");
        canvas.AddComponent<Canvas>();
        Transform ct = canvas.transform;
        UIGamePlayManager ui = canvas.AddComponent<UIGamePlayManager>();

        // The HUD panel starts active and gets a Canvas of its own inside the root canvas.
        Transform hud = Scenes.Panel(ui, "UIGamePlay", "UIGamePlay", ct, true).transform;
        hud.gameObject.AddComponent<Canvas>();
        UIProgressWave progress = Wire.Add<UIProgressWave>("UIProgressMapBar", hud);
        // The bar's GameObject is also kept in the manager's UIProgressMapBar field.
        Wire.Set(ui, "UIProgressMapBar", progress.gameObject);
        // the bar of n waves: a mark a wave, 200 apart in all, that the marker (at x 0) moves on to
        GameObject[] bars = new GameObject[8];
        // Eight bars, named Waves2 to Waves9, one for each wave count from 2 to 9.
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i] = Wire.Go("Waves" + (i + 2), progress.transform, false);
            // Bar i has i + 2 marks spread evenly over 200. Waves2 gets marks at x 0 and 200;
            // Waves4 (i = 2) gets 0, 66.7, 133.3 and 200.
            for (int m = 0; m <= i + 1; m++)
                Wire.Go("Mark" + (m + 1), bars[i].transform).transform.localPosition = new Vector3(200f * m / (i + 1), 0, 0);
        }
        Wire.Set(progress, "listUIProgess", bars);
        Wire.Set(progress, "speed", 100f);
        Wire.Fill(progress);
        Scenes.Part<Image>(ui, "bossHealthBar", Scenes.Panel(ui, "UIBossHeathBar", "UIBossHeathBar", hud).transform);
        Scenes.Part<Text>(ui, "textComboAttack", Scenes.Panel(ui, "comboAttack", "ComboAttack", hud).transform);
        Scenes.Panel(ui, "arrow", "Arrow", hud);
        Scenes.Part<Text>(ui, "time", hud);

        UIPlayerController control = Wire.Add<UIPlayerController>("UIPlayerController", hud);
        Wire.Set(control, "data", GameData.player);
        Wire.Fill(control);
        // the buffs' offers: child 0 is the bar of the time left to take them
        Wire.Go("imgBGBuffDamage", Wire.Get<GameObject>(control, "imgBuffDamage").transform);
        // Keep these after Wire.Fill(control): they read its imgBuffDamage and imgBuffArmor fields
        // through Wire.Get.
        Wire.Go("imgBGBuffArmor", Wire.Get<GameObject>(control, "imgBuffArmor").transform);
        UIPlayerMovement movement = Wire.Add<UIPlayerMovement>("UIPlayerMovement", hud);
        Wire.Go("Joystick", movement.transform);
        // The joystick area is 300 by 300; myCanvas is the root canvas, not the HUD's inner one.
        movement.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
        movement.myCanvas = canvas.GetComponent<Canvas>();
        Wire.Add<UIPlayerAttack>("UIPlayerAttack", hud).gameObject.AddComponent<Animator>();

        Transform end = Scenes.Panel(ui, "UIEndGame", "UIEndGame", ct).transform;
        Scenes.Label(Wire.Go("Victory", end), "VICTORY");
        // The mission and info panels start active inside the end panel, so they show whenever the
        // end panel does.
        Transform mission = Scenes.Panel(ui, "UIMission", "UIMission", end, true).transform;
        Scenes.Parts<Text>(ui, "listTextMission", "Mission", 3, mission);
        // Three gold and three failed stars, all inactive, for the three mission texts above.
        Stars(ui, "listStarGold", "StarGold", "GOLD STAR", mission);
        Stars(ui, "listStarFailed", "StarFailed", "NO STAR", mission);
        Transform infor = Scenes.Panel(ui, "UIInfor", "UIInfor", end, true).transform;
        Scenes.Part<Text>(ui, "textChapterName", infor);
        Scenes.Part<Text>(ui, "textCurLevel", infor);
        Scenes.Part<Text>(ui, "textExpReward", infor);
        Scenes.Part<Image>(ui, "imgBarEXP", infor);
        Transform found = Scenes.Panel(ui, "UIFoundItem", "UIFoundItem", end).transform;
        Scenes.Label(Wire.Go("FoundTitle", found), "ITEMS FOUND");
        Wire.Go("Items", found);
        Transform reward = Scenes.Panel(ui, "UIReward", "UIReward", end).transform;
        Scenes.Part<Text>(ui, "textCoinReward", reward);
        Scenes.Part<Text>(ui, "textGemReward", reward);
        // The next button and wing start active within the end panel; BtnMain starts inactive.
        Scenes.Panel(ui, "BtnNextPanel", "BtnNextPanel", end, true);
        Scenes.Panel(ui, "wingWin", "WingWin", end, true);
        Scenes.Panel(ui, "BtnMain", "BtnMain", end);

        Transform failed = Scenes.Panel(ui, "UIFailedGame", "UIFailedGame", ct).transform;
        Scenes.Label(Wire.Go("Defeat", failed), "DEFEAT");
        // The failed panel has its own three mission texts, kept apart from the won panel's.
        Scenes.Parts<Text>(ui, "listTextMissionFailed", "MissionFailed", 3, failed);
        Scenes.Part<Text>(ui, "textChapterNameFailed", failed);
        Scenes.Part<Text>(ui, "textCoinRewardFailed", failed);
        Scenes.Part<Text>(ui, "textGemRewardFailed", failed);

        Transform pause = Scenes.Panel(ui, "UIPauseGame", "UIPauseGame", ct).transform;
        Scenes.Label(Wire.Go("Paused", pause), "PAUSED");
        Toggle(ui, "BtnSound", pause);
        Toggle(ui, "BtnMusic", pause);
        Scenes.Label(Scenes.Panel(ui, "UIWarning", "UIWarning", ct), "WARNING! THE BOSS IS COMING");
        Transform levelUp = Scenes.Panel(ui, "levelUpPanel", "LevelUp", ct).transform;
        // One Text each for level, attack, health, armor and skill points on the level-up panel.
        foreach (string field in new[] { "txtLevel", "txtAttack", "txtHealth", "txtArmor", "txtSkillPoint" })
            Scenes.Part<Text>(ui, field, levelUp);

        // Rate panel starts inactive; its five stars match the handler "UIRateGamePlay.ButtonStar
        // 1-5".
        UIRateGamePlay rate = Wire.Add<UIRateGamePlay>("RateGame", ct, false);
        Wire.Set(ui, "rateGame", rate.gameObject);
        Scenes.Label(rate.gameObject, "RATE THE GAME");
        Scenes.Parts<Image>(rate, "star", "Star", 5, rate.transform);
        Wire.Fill(rate);
        // The number 30 in the label matches the 30 maps of "SelectMapManager.SelectMap 0-29".
        Scenes.Label(Scenes.Panel(ui, "endMap30", "EndMap30", ct), "YOU HAVE CLEARED ALL 30 MAPS!");

        Scenes.Part<Transform>(ui, "poolParent", ct);
        Wire.Set(ui, "floatingText", floatingText);
        Wire.Set(ui, "floatingTextCrit", floatingTextCrit);
        // Fill comes last, after every explicit Set on the UI manager.
        Wire.Fill(ui);
    }

    static void Stars(Component c, string field, string name, string label, Transform parent)
    {
        // Three stars per set, named with a 1-based suffix, e.g. StarGold1 to StarGold3.
        GameObject[] stars = new GameObject[3];
        for (int i = 0; i < stars.Length; i++)
            Scenes.Label(stars[i] = Wire.Go(name + (i + 1), parent, false), label);
        Wire.Set(c, field, stars);
    }

    // a sound or music button: child 0 shows it on, child 1 off
    static void Toggle(Component c, string field, Transform parent)
    {
        // Used for the BtnSound and BtnMusic fields; On is made before Off, so On is child 0.
        Transform button = Scenes.Part<Transform>(c, field, parent);
        Wire.Go("On", button);
        Wire.Go("Off", button);
    }
}
