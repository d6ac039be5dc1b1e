/*
 * Builds every static game table in memory in one Load call: the player's base stats, one option
 * group per item type, a 4 by 6 grid of ItemConfig components under one prefab, the passive and
 * level tables, and 4 by 6 by 6 item prefabs registered under Resources paths. All of them are
 * public static fields that stay null until Load runs, so Load must come before any reader;
 * GamePlayScene's Player and Canvas, for one, hand GameData.player to the player's components.
 * Item later finds a registered prefab again by rebuilding the same path that Load registered it
 * under.
 */
using UnityEngine;

// The game data that Unity keeps in assets (the Player asset, option and upgrade tables, item configs and item
// prefabs), in its plainest working form.
public static class GameData
{
    /// <summary>
    /// The order fixes each item type's number as index + 1, so Sword is type 1 and Pendant type 4;
    /// options, itemConfigs and ItemPrefab all index with type - 1.
    /// </summary>
    public static readonly string[] ItemTypes = { "Sword", "Armor", "Ring", "Pendant" };
    /// <summary>
    /// The index is the colour number used in config names, prefab paths and item ids, so colour
    /// digits run 0 to 5.
    /// </summary>
    public static readonly string[] ColorNames = { "WOODEN", "IRON", "SILVER", "GOLDEN", "DIAMOND", "DEVIL" };
    /// <summary>
    /// Stars run 0 to StarCount - 1 in the prefab loop and in priceSellStar.
    /// </summary>
    public const int StarCount = 6;

    /// <summary>
    /// Load assigns fresh objects to all five fields on each call instead of adding to the old
    /// ones.
    /// </summary>
    public static Player player;
    public static OptionConfig[] options;       // per item type (index type - 1)
    public static ItemConfig[][] itemConfigs;   // per item type (index type - 1), per colour
    public static PassiveUpgrade passiveUpgrade;
    public static ExpUpgradeLevel expUpgrade;

    public static void Load()
    {
        player = new Player();
        player.dmgBase = 20;
        player.health = 200;
        player.armor = 5;
        player.baseExp = 100;
        player.speedMove = 5;
        player.speedDash = 20;
        player.timeResetCombo = 1;
        player.timeMissionCombo = 3;
        player.timeResetKnockDown = 2;
        player.timeCoolDownDash = 3;
        player.timeCoolDownSkill1 = 5;
        player.timeCoolDownSkill2 = 8;
        player.timeCoolDownSkill3 = 12;
        player.distanceFowardAttack = 0.5f;
        player.dmgAttack = new float[] { 100, 100, 110, 120, 150, 150 };
        player.dmgSkill1 = new float[] { 110, 120, 150 };
        player.dmgSkill2 = 200;
        player.dmgSkill3 = 300;

        // options 0-4 are common, 5-6 rare; their uses are in PlayerStats.UpdatePlayerStats
        options = new OptionConfig[]
        {
            Options(Option("DAMAGE", "%", 1, 5, 1), Option("CRIT RATE", "%", 1, 3, 1), Option("CRIT DAMAGE", "%", 5, 15, 2),
                Option("EXP GAIN", "%", 1, 5, 1), Option("COIN REWARD", "%", 1, 5, 1), Option("LIFE STEAL", "%", 1, 2, 1),
                Option("ONE HIT KILL", "%", 1, 2, 1)),
            Options(Option("ARMOR PER LEVEL", "", 1, 2, 1), Option("ARMOR", "%", 1, 5, 1), Option("HEALTH", "", 10, 30, 5),
                Option("EXP GAIN", "%", 1, 5, 1), Option("COIN REWARD", "%", 1, 5, 1), Option("BLOCK RATE", "%", 1, 3, 1),
                Option("DAMAGE REDUCTION", "%", 1, 3, 1)),
            Options(Option("SKILL DAMAGE", "%", 1, 5, 1), Option("LUCK", "%", 1, 3, 1), Option("COOLDOWN REDUCTION", "%", 1, 3, 1),
                Option("EXP GAIN", "%", 1, 5, 1), Option("COIN REWARD", "%", 1, 5, 1), Option("DAMAGE PER LEVEL", "", 1, 2, 1),
                Option("GOLD PER KILL", "%", 1, 5, 1)),
            Options(Option("HEALTH PER LEVEL", "", 2, 5, 1), Option("LUCK", "%", 1, 3, 1), Option("COOLDOWN REDUCTION", "%", 1, 3, 1),
                Option("EXP GAIN", "%", 1, 5, 1), Option("COIN REWARD", "%", 1, 5, 1), Option("HEALTH RECOVERY", "%", 1, 2, 1),
                Option("GOLD PER KILL", "%", 1, 5, 1)),
        };

        // main value of an item by colour: damage, armor, crit rate %, health %
        GameObject configs = Engine.Prefab("ItemConfigs");
        // The outer index is type - 1 and the inner one the colour, so itemConfigs[0][2] is the
        // Sword config for colour 2, SILVER.
        itemConfigs = new ItemConfig[4][];
        for (int t = 0; t < 4; t++)
        {
            itemConfigs[t] = new ItemConfig[ColorNames.Length];
            for (int c = 0; c < ColorNames.Length; c++)
            {
                // Each config sits on its own child of the ItemConfigs prefab, named type plus
                // colour index, e.g. "Armor4".
                GameObject go = Wire.Go(ItemTypes[t] + c, configs.transform);
                ItemConfig config = go.AddComponent<ItemConfig>();
                // t only runs 0 to 3, so exactly one case fires. For a Sword at c = 2: min 10 + 20
                // = 30, max 15 + 24 = 39, upgrade 5 + 6 = 11, level 1 + 2 = 3.
                switch (t)
                {
                    case 0: Config(config, 10 + 10 * c, 15 + 12 * c, 5 + 3 * c, 1 + c); break;
                    case 1: Config(config, 3 + 3 * c, 5 + 4 * c, 2 + c, 0.5f + 0.5f * c); break;
                    // Rings and pendants keep the same upgrade and level values at every colour;
                    // only min and max grow.
                    case 2: Config(config, 1 + c, 3 + c, 1, 0.2f); break;
                    case 3: Config(config, 2 + 2 * c, 5 + 2 * c, 2, 0.5f); break;
                }
                itemConfigs[t][c] = config;
            }
        }

        passiveUpgrade = new PassiveUpgrade();
        passiveUpgrade.listPassiveUpgrade = new PassiveUpgradeLevel[3];
        // Three passives, each with 20 level values rising by 1000: index 0 holds 1000 and index
        // 19 holds 20000.
        for (int i = 0; i < 3; i++)
        {
            passiveUpgrade.listPassiveUpgrade[i] = new PassiveUpgradeLevel();
            passiveUpgrade.listPassiveUpgrade[i].level = new int[20];
            for (int j = 0; j < 20; j++)
                passiveUpgrade.listPassiveUpgrade[i].level[j] = 1000 * (j + 1);
        }

        // item levels go up to ConstManager.CRAFT_MAX_LEVEL_STAR; the tables reach well past it
        expUpgrade = new ExpUpgradeLevel();
        expUpgrade.expUpgradeLevel = new float[101];
        expUpgrade.valueExpLevel = new float[101];
        expUpgrade.priceUpgradeLevel = new float[101];
        // Each table has 101 entries, indexes 0 to 100: at l = 0 they hold 100, 50 and 200; at l =
        // 100 they hold 10100, 5050 and 20200.
        for (int l = 0; l <= 100; l++)
        {
            expUpgrade.expUpgradeLevel[l] = 100 * (l + 1);
            expUpgrade.valueExpLevel[l] = 50 * (l + 1);
            expUpgrade.priceUpgradeLevel[l] = 200 * (l + 1);
        }
        // Six star prices, one for each star index 0 to 5.
        expUpgrade.priceUpgradeStar = new float[] { 1000, 3000, 8000, 20000, 50000, 100000 };

        // item prefabs: Resources "Item/<Type>/<Type>_<color>_<star>"
        for (int t = 0; t < 4; t++)
            for (int c = 0; c < ColorNames.Length; c++)
                for (int s = 0; s < StarCount; s++)
                    Resources.Register("Item/" + ItemTypes[t] + "/" + ItemTypes[t] + "_" + c + "_" + s, ItemPrefab(t + 1, c, s));
    }

    // the registered prefab of an item
    public static GameObject Item(string type, int color, int star)
    {
        // type must be spelled exactly as in ItemTypes, with the colour and star numbers after it.
        // For example, Item("Ring", 2, 5) loads "Item/Ring/Ring_2_5", the path Load registered.
        return Resources.Load<GameObject>("Item/" + type + "/" + type + "_" + color + "_" + star);
    }

    static GameObject ItemPrefab(int type, int color, int star)
    {
        // type is 1-based here, unlike t in Load, hence the - 1 on every ItemTypes lookup.
        string name = ItemTypes[type - 1] + "_" + color + "_" + star;
        GameObject go = Engine.Prefab(name);
        GameObject body = Wire.Go("Body", go.transform);
        Wire.Go("Sprite", body.transform).AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().isTrigger = true;
        Item item = go.AddComponent<Item>();
        // Three decimal digits: type, colour, star. Colour and star both stay below 10, so no two
        // prefabs share an id; type 2, colour 3, star 4 gives 234.
        item.id = type * 100 + color * 10 + star;
        item.type = type;
        item.color = color;
        item.imageInventory = Resources.Load<Sprite>(name);
        // Display name in capitals, e.g. colour 2 and type 3 give "SILVER RING".
        item.name = ColorNames[color] + " " + ItemTypes[type - 1].ToUpper();
        item.star = star;
        // Five upgrade rates in each array, against the six sell prices below.
        item.rateUpgradeReal = new float[] { 90, 70, 50, 30, 10 };
        item.rateUpgradeFake = new float[] { 95, 80, 60, 40, 20 };
        item.priceSellStar = new float[StarCount];
        // The sell price grows with both colour and star: colour 2 at star index 3 gives 100 * 3 *
        // 4 = 1200.
        for (int s = 0; s < StarCount; s++)
            item.priceSellStar[s] = 100 * (color + 1) * (s + 1);
        item.setItem = -1;
        return go;
    }

    /// <summary>
    /// Wraps one item type's options; params lets Load write the seven options inline.
    /// </summary>
    static OptionConfig Options(params OptionData[] data)
    {
        OptionConfig config = new OptionConfig();
        config.optionConfigs = data;
        return config;
    }

    static OptionData Option(string name, string unit, int min, int max, int upgrade)
    {
        OptionData option = new OptionData();
        option.name = name;
        option.unit = unit;
        option.minValue = min;
        option.maxValue = max;
        option.valueUpgrade = upgrade;
        return option;
    }

    /// <summary>
    /// Every item config gets the same minOption 0 and maxOption 3; only the main value ranges
    /// differ by type and colour.
    /// </summary>
    static void Config(ItemConfig config, int min, int max, float upgrade, float level)
    {
        config.minValue = min;
        config.maxValue = max;
        config.minOption = 0;
        config.maxOption = 3;
        config.valueUpgrade = upgrade;
        config.valueLevel = level;
    }
}
