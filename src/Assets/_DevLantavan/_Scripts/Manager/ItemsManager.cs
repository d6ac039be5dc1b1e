/*
 * Keeps the player's swords, armors, rings and pendants, each in its own JSON file under the
 * persistent data path. New items get rolled stats and options from per-color config tables, and
 * evolve and power-up calls raise an item's star or level. Awake must run first: it sets the
 * shared file paths, loads all four lists and then caches the selected item of each kind. Every
 * create, evolve and power-up path ends in the matching Save method, which sorts the list
 * strongest-first and overwrites the whole file. The four kinds are handled by parallel methods of
 * the same shape.
 */
using System;
using UnityEngine;
using System.IO;

public class ItemsManager : MonoBehaviour
{
    /// <summary>
    /// Single live manager; the first Awake claims it and any later copy destroys its GameObject.
    /// </summary>
    public static ItemsManager instance;
    /// <summary>
    /// Selected item of each kind, cached once at the end of Awake; nothing in this class reassigns
    /// these fields afterwards.
    /// </summary>
    public BaseItem curSword;
    public BaseItem curArmor;
    public BaseItem curRing;
    public BaseItem curPendant;

    /// <summary>
    /// In-memory inventories, replaced wholesale by the Get methods and reordered in place by the
    /// Save methods.
    /// </summary>
    public ListSword listSwords;
    public ListArmor listArmors;
    public ListPendant listPendants;
    public ListRing listRings;

    /// <summary>
    /// Template for the sword that GetSelectedSword creates when no sword is selected.
    /// </summary>
    [SerializeField]
	private Item swordDefault;

    /// <summary>
    /// Option tables per kind; the create methods index optionConfigs with values 0 to 6, so each
    /// table needs at least seven entries.
    /// </summary>
    [SerializeField]
    private OptionConfig dataSwordOption;
    [SerializeField]
    private OptionConfig dataArmorOption;
    [SerializeField]
    private OptionConfig dataRingOption;
    [SerializeField]
    private OptionConfig dataPendantOption;
    
    /// <summary>
    /// Base stat tables per kind, indexed by an item's color: each entry gives the min/max roll,
    /// the per-star valueUpgrade and the per-level valueLevel.
    /// </summary>
    [SerializeField]
    private ItemConfig[] dataSword;
    [SerializeField]
    private ItemConfig[] dataArmor;
    [SerializeField]
    private ItemConfig[] dataRing;
    [SerializeField]
    private ItemConfig[] dataPendant;

    public ExpUpgradeLevel expUpgrade;

    /// <summary>
    /// The paths are static and set only by the first instance's Awake, so every Save and Get reads
    /// or writes the same four files.
    /// </summary>
    private static string dataPathSword;

    private static string dataPathArmor;

    private static string dataPathRing;

    private static string dataPathPendant;

    #region Monobehaviors
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Detached to the scene root because DontDestroyOnLoad only keeps root GameObjects
            // alive across scene loads.
            transform.parent = null;
            dataPathSword = Path.Combine(Application.persistentDataPath, "ListSword.txt");
            dataPathArmor = Path.Combine(Application.persistentDataPath, "ListArmor.txt");
            dataPathRing = Path.Combine(Application.persistentDataPath, "ListRing.txt");
            dataPathPendant = Path.Combine(Application.persistentDataPath, "ListPendant.txt");

            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Loading must come first: the GetSelected calls below read these lists, and
        // GetSelectedSword may save a default sword, which needs dataPathSword set above.
        GetAllItem();
        curSword = GetSelectedSword();
        curArmor = GetSelectedArmor();
        curRing = GetSelectedRing();
        curPendant = GetSelectedPendant();
    }
    #endregion

    #region handle get item info
    /// <summary>
    /// Reloads all four lists from disk, so any unsaved in-memory changes are dropped.
    /// </summary>
    public void GetAllItem()
    {
        GetSwords();
        GetArmors();
        GetRings();
        GetPendants();
    }

    #endregion

    #region Item load info
    /// <summary>
    /// Builds a new, unsaved sword from a template. Level rolls 1 to 5, because Random.Range
    /// excludes the int max. A weighted roll then decides how many extra options the sword gets.
    /// item.color must be a valid index into dataSword.
    /// </summary>
    public BaseItem CreateSword(Item item)
    {
        var newItem = new BaseItem();
        newItem.color = item.color;
        newItem.name = item.name;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.isNewItem = true;
        newItem.typeItem = (int)ConstManager.TypeItem.Sword;
        newItem.level = UnityEngine.Random.Range(1, 6);

        // damage = base roll + valueUpgrade × star + (level − 1) × valueLevel; e.g. valueUpgrade
        // 3, star 2, level 4 and valueLevel 5 give base + 6 + 15.
        newItem.damage = UnityEngine.Random.Range(dataSword[item.color].minValue, dataSword[item.color].maxValue) + dataSword[item.color].valueUpgrade * item.star +
            (newItem.level - 1) * dataSword[item.color].valueLevel;
        newItem.valueUpgrade = dataSword[item.color].valueUpgrade;
        newItem.valueLevel = dataSword[item.color].valueLevel;

        // Turns the ITEM_RATE_OPTION weights into running totals; e.g. weights {50, 30, 20} would
        // give thresholds {50, 80, 100}.
        var sum = 0;
        var thresholds = new int[ConstManager.ITEM_RATE_OPTION.Length];
        for (int i = 0; i < ConstManager.ITEM_RATE_OPTION.Length; i++)
        {
            sum += ConstManager.ITEM_RATE_OPTION[i];
            thresholds[i] = sum;
        }

        var optionCount = 0;

        // Rolls 1..sum and takes the first index whose threshold covers the roll, so the option
        // count equals that index. With the thresholds above, 65 lands at index 1 (one option) and
        // 30 at index 0 (none). Counts therefore range from 0 to Length − 1. If every weight is 0,
        // the roll is 1, nothing matches and the count stays 0.
        var rateRandom = UnityEngine.Random.Range(1, sum + 1);
        var prevRate = 0;
        for (int i = 0; i < ConstManager.ITEM_RATE_OPTION.Length; i++)
        {
            // The lower bound always holds when reached, since any roll at or below an earlier
            // threshold has already broken out.
            if (rateRandom >= prevRate && rateRandom <= thresholds[i])
            {
                optionCount = i;
                break;
            }
            prevRate = thresholds[i];
        }

        for (int i = 0; i < optionCount; i++)
        {
            // A 1..125 roll of 100 or less (80%) picks config index 0–4 evenly, otherwise (20%)
            // index 5 or 6; nothing stops the same index being picked twice.
            var sumOptionRate = 125;
            var perOption = UnityEngine.Random.Range(1, sumOptionRate + 1);
            int choose;
            if (perOption <= 100)
            {
                choose = UnityEngine.Random.Range(0, 5);
            }
            else
            {
                choose = UnityEngine.Random.Range(5, 7);
            }

            // The value below rolls from minValue up to maxValue + 1, which keeps maxValue
            // reachable for an int roll, and adds valueUpgrade per current star; valueUpgrade is
            // also stored in the Option.
            var option = dataSwordOption.optionConfigs[choose];

            //inc upgrade value
            var valueOption = UnityEngine.Random.Range(option.minValue, option.maxValue + 1)+newItem.star*option.valueUpgrade;
            var newOption = new Option(option.name, option.unit, choose, valueOption,option.valueUpgrade);

            newItem.AddOption(newOption);
        }
        return newItem;
    }

    /// <summary>
    /// Same as CreateSword(Item), except the caller fixes level and the option count, so the
    /// weighted count roll is skipped; countOption of 0 or less adds no options and level is not
    /// range-checked.
    /// </summary>
    public BaseItem CreateSword(Item item, int level, int countOption)
    {
        var newItem = new BaseItem();
        newItem.color = item.color;
        newItem.name = item.name;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.isNewItem = true;
        newItem.typeItem = (int)ConstManager.TypeItem.Sword;
        newItem.level = level;

        newItem.damage = UnityEngine.Random.Range(dataSword[item.color].minValue, dataSword[item.color].maxValue) + dataSword[item.color].valueUpgrade * item.star +
            (newItem.level - 1) * dataSword[item.color].valueLevel;
        newItem.valueUpgrade = dataSword[item.color].valueUpgrade;
        newItem.valueLevel = dataSword[item.color].valueLevel;


        for (int i = 0; i < countOption; i++)
        {
            var sumOptionRate = 125;
            var perOption = UnityEngine.Random.Range(1, sumOptionRate + 1);
            int choose;
            if (perOption <= 100)
            {
                choose = UnityEngine.Random.Range(0, 5);
            }
            else
            {
                choose = UnityEngine.Random.Range(5, 7);
            }

            var option = dataSwordOption.optionConfigs[choose];

            //inc upgrade value
            var valueOption = UnityEngine.Random.Range(option.minValue, option.maxValue + 1) + newItem.star * option.valueUpgrade;
            var newOption = new Option(option.name, option.unit, choose, valueOption, option.valueUpgrade);

            newItem.AddOption(newOption);
        }
        return newItem;
    }

    /// <summary>
    /// Armor counterpart of CreateSword: same level, count and option rolls, but the stat is armor
    /// from dataArmor and the options come from dataArmorOption.
    /// </summary>
    public BaseItem CreateArmor(Item item)
    {
        var newItem = new BaseItem();
        newItem.color = item.color;
        newItem.name = item.name;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.isNewItem = true;
        newItem.typeItem = (int)ConstManager.TypeItem.Armor;
        newItem.level = UnityEngine.Random.Range(1, 6);



        newItem.armor = UnityEngine.Random.Range(dataArmor[item.color].minValue, dataArmor[item.color].maxValue) + dataArmor[item.color].valueUpgrade * item.star +
            (newItem.level - 1) * dataArmor[item.color].valueLevel;
        newItem.valueUpgrade = dataArmor[item.color].valueUpgrade;
        newItem.valueLevel = dataArmor[item.color].valueLevel;

        var sum = 0;
        var thresholds = new int[ConstManager.ITEM_RATE_OPTION.Length];
        for (int i = 0; i < ConstManager.ITEM_RATE_OPTION.Length; i++)
        {
            sum += ConstManager.ITEM_RATE_OPTION[i];
            thresholds[i] = sum;
        }

        var optionCount = 0;

        var rateRandom = UnityEngine.Random.Range(1, sum + 1);
        var prevRate = 0;
        for (int i = 0; i < ConstManager.ITEM_RATE_OPTION.Length; i++)
        {
            if (rateRandom >= prevRate && rateRandom <= thresholds[i])
            {
                optionCount = i;
                break;
            }
            prevRate = thresholds[i];
        }

        for (int i = 0; i < optionCount; i++)
        {
            var sumOptionRate = 125;
            var perOption = UnityEngine.Random.Range(1, sumOptionRate + 1);
            int choose;
            if (perOption <= 100)
            {
                choose = UnityEngine.Random.Range(0, 5);
            }
            else
            {
                choose = UnityEngine.Random.Range(5, 7);
            }

            var option = dataArmorOption.optionConfigs[choose];

            //inc upgrade value
            var valueOption = UnityEngine.Random.Range(option.minValue, option.maxValue + 1) + newItem.star * option.valueUpgrade;
            var newOption = new Option(option.name, option.unit, choose, valueOption, option.valueUpgrade);

            newItem.AddOption(newOption);
        }
        return newItem;
    }

    /// <summary>
    /// Armor version with a caller-fixed level and option count, like the second CreateSword.
    /// </summary>
    public BaseItem CreateArmor(Item item, int level, int countOption)
    {
        var newItem = new BaseItem();
        newItem.color = item.color;
        newItem.name = item.name;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.isNewItem = true;
        newItem.typeItem = (int)ConstManager.TypeItem.Armor;
        newItem.level = level;

        newItem.armor = UnityEngine.Random.Range(dataArmor[item.color].minValue, dataArmor[item.color].maxValue) + dataArmor[item.color].valueUpgrade * item.star +
            (newItem.level - 1) * dataArmor[item.color].valueLevel;
        newItem.valueUpgrade = dataArmor[item.color].valueUpgrade;
        newItem.valueLevel = dataArmor[item.color].valueLevel;
        
        for (int i = 0; i < countOption; i++)
        {
            var sumOptionRate = 125;
            var perOption = UnityEngine.Random.Range(1, sumOptionRate + 1);
            int choose;
            if (perOption <= 100)
            {
                choose = UnityEngine.Random.Range(0, 5);
            }
            else
            {
                choose = UnityEngine.Random.Range(5, 7);
            }

            var option = dataArmorOption.optionConfigs[choose];

            //inc upgrade value
            var valueOption = UnityEngine.Random.Range(option.minValue, option.maxValue + 1) + newItem.star * option.valueUpgrade;
            var newOption = new Option(option.name, option.unit, choose, valueOption, option.valueUpgrade);

            newItem.AddOption(newOption);
        }
        return newItem;
    }

    /// <summary>
    /// Ring counterpart of CreateSword: the rolled stat is perRateCrit from dataRing, and the
    /// options come from dataRingOption.
    /// </summary>
    public BaseItem CreateRing(Item item)
    {
        var newItem = new BaseItem();
        newItem.name = item.name;
        newItem.color = item.color;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.isNewItem = true;
        newItem.typeItem = (int)ConstManager.TypeItem.Ring;
        newItem.level = UnityEngine.Random.Range(1, 6);

        newItem.perRateCrit = UnityEngine.Random.Range(dataRing[item.color].minValue, dataRing[item.color].maxValue)+ dataRing[item.color].valueUpgrade * item.star + 
            (newItem.level - 1) * dataRing[item.color].valueLevel;
        newItem.valueUpgrade = dataRing[item.color].valueUpgrade;
        newItem.valueLevel = dataRing[item.color].valueLevel;


        var sum = 0;
        var thresholds = new int[ConstManager.ITEM_RATE_OPTION.Length];
        for (int i = 0; i < ConstManager.ITEM_RATE_OPTION.Length; i++)
        {
            sum += ConstManager.ITEM_RATE_OPTION[i];
            thresholds[i] = sum;
        }


        var optionCount = 0;

        var rateRandom = UnityEngine.Random.Range(1, sum + 1);
        var prevRate = 0;
        for (int i = 0; i < ConstManager.ITEM_RATE_OPTION.Length; i++)
        {
            if (rateRandom >= prevRate && rateRandom <= thresholds[i])
            {
                optionCount = i;
                break;
            }
            prevRate = thresholds[i];
        }

        for (int i = 0; i < optionCount; i++)
        {
            var sumOptionRate = 125;
            var perOption = UnityEngine.Random.Range(1, sumOptionRate + 1);
            int choose;
            if (perOption <= 100)
            {
                choose = UnityEngine.Random.Range(0, 5);
            }
            else
            {
                choose = UnityEngine.Random.Range(5, 7);
            }

            var option = dataRingOption.optionConfigs[choose];

            //inc upgrade value
            var valueOption = UnityEngine.Random.Range(option.minValue, option.maxValue + 1) + newItem.star * option.valueUpgrade;
            var newOption = new Option(option.name, option.unit, choose, valueOption, option.valueUpgrade);

            newItem.AddOption(newOption);
        }
        return newItem;
    }

    /// <summary>
    /// Ring version with a caller-fixed level and option count.
    /// </summary>
    public BaseItem CreateRing(Item item, int level, int countOption)
    {
        var newItem = new BaseItem();
        newItem.name = item.name;
        newItem.color = item.color;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.isNewItem = true;
        newItem.typeItem = (int)ConstManager.TypeItem.Ring;
        newItem.level = level;

        newItem.perRateCrit = UnityEngine.Random.Range(dataRing[item.color].minValue, dataRing[item.color].maxValue) + dataRing[item.color].valueUpgrade * item.star +
            (newItem.level - 1) * dataRing[item.color].valueLevel;
        newItem.valueUpgrade = dataRing[item.color].valueUpgrade;
        newItem.valueLevel = dataRing[item.color].valueLevel;

        for (int i = 0; i < countOption; i++)
        {
            var sumOptionRate = 125;
            var perOption = UnityEngine.Random.Range(1, sumOptionRate + 1);
            int choose;
            if (perOption <= 100)
            {
                choose = UnityEngine.Random.Range(0, 5);
            }
            else
            {
                choose = UnityEngine.Random.Range(5, 7);
            }

            var option = dataRingOption.optionConfigs[choose];

            //inc upgrade value
            var valueOption = UnityEngine.Random.Range(option.minValue, option.maxValue + 1) + newItem.star * option.valueUpgrade;
            var newOption = new Option(option.name, option.unit, choose, valueOption, option.valueUpgrade);

            newItem.AddOption(newOption);
        }
        return newItem;
    }

    /// <summary>
    /// Pendant counterpart of CreateSword: the rolled stat is perIncHealth from dataPendant, and
    /// the options come from dataPendantOption.
    /// </summary>
    public BaseItem CreatePendant(Item item)
    {
        var newItem = new BaseItem();
        newItem.color = item.color;
        newItem.name = item.name;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.isNewItem = true;
        newItem.typeItem = (int)ConstManager.TypeItem.Pendant;
        newItem.level = UnityEngine.Random.Range(1, 6);


        newItem.perIncHealth = UnityEngine.Random.Range(dataPendant[item.color].minValue, dataPendant[item.color].maxValue) +
            dataPendant[item.color].valueUpgrade * item.star + (newItem.level-1)*dataPendant[item.color].valueLevel;
        newItem.valueUpgrade = dataPendant[item.color].valueUpgrade;
        newItem.valueLevel = dataPendant[item.color].valueLevel;

        var sum = 0;
        var thresholds = new int[ConstManager.ITEM_RATE_OPTION.Length];
        for (int i = 0; i < ConstManager.ITEM_RATE_OPTION.Length; i++)
        {
            sum += ConstManager.ITEM_RATE_OPTION[i];
            thresholds[i] = sum;
        }

        var optionCount = 0;

        var rateRandom = UnityEngine.Random.Range(1, sum + 1);
        var prevRate = 0;
        for (int i = 0; i < ConstManager.ITEM_RATE_OPTION.Length; i++)
        {
            if (rateRandom >= prevRate && rateRandom <= thresholds[i])
            {
                optionCount = i;
                break;
            }
            prevRate = thresholds[i];
        }

        for (int i = 0; i < optionCount; i++)
        {
            var sumOptionRate = 125;
            var perOption = UnityEngine.Random.Range(1, sumOptionRate + 1);
            int choose;
            if (perOption <= 100)
            {
                choose = UnityEngine.Random.Range(0, 5);
            }
            else
            {
                choose = UnityEngine.Random.Range(5, 7);
            }

            var option = dataPendantOption.optionConfigs[choose];

            //inc upgrade value
            var valueOption = UnityEngine.Random.Range(option.minValue, option.maxValue + 1) + newItem.star * option.valueUpgrade;
            var newOption = new Option(option.name, option.unit, choose, valueOption, option.valueUpgrade);

            newItem.AddOption(newOption);
        }
        return newItem;
    }

    /// <summary>
    /// Pendant version with a caller-fixed level and option count.
    /// </summary>
    public BaseItem CreatePendant(Item item, int level, int countOption)
    {
        var newItem = new BaseItem();
        newItem.color = item.color;
        newItem.name = item.name;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.isNewItem = true;
        newItem.typeItem = (int)ConstManager.TypeItem.Pendant;
        newItem.level = level;

        newItem.perIncHealth = UnityEngine.Random.Range(dataPendant[item.color].minValue, dataPendant[item.color].maxValue) +
            dataPendant[item.color].valueUpgrade * item.star + (newItem.level - 1) * dataPendant[item.color].valueLevel;
        newItem.valueUpgrade = dataPendant[item.color].valueUpgrade;
        newItem.valueLevel = dataPendant[item.color].valueLevel;

        for (int i = 0; i < countOption; i++)
        {
            var sumOptionRate = 125;
            var perOption = UnityEngine.Random.Range(1, sumOptionRate + 1);
            int choose;
            if (perOption <= 100)
            {
                choose = UnityEngine.Random.Range(0, 5);
            }
            else
            {
                choose = UnityEngine.Random.Range(5, 7);
            }

            var option = dataPendantOption.optionConfigs[choose];

            //inc upgrade value
            var valueOption = UnityEngine.Random.Range(option.minValue, option.maxValue + 1) + newItem.star * option.valueUpgrade;
            var newOption = new Option(option.name, option.unit, choose, valueOption, option.valueUpgrade);

            newItem.AddOption(newOption);
        }
        return newItem;
    }

    /// <summary>
    /// Builds the starter sword: already selected, level 1, damage fixed at the color's minValue
    /// with no star or random bonus, and no options; isNewItem keeps its default.
    /// </summary>
    public BaseItem CreateSwordDefault(Item item)
    {
        var newItem = new BaseItem();
        newItem.color = item.color;
        newItem.name = item.name;
        newItem.star = item.star;
        newItem.avatar = item.imageInventory.name;
        newItem.id = item.id;
        newItem.isSelect = true;
        newItem.rateUpgradeReal = item.rateUpgradeReal;
        newItem.rateUpgradeFake = item.rateUpgradeFake;
        newItem.priceSellStar = item.priceSellStar;
        newItem.setItem = item.setItem;
        newItem.typeItem = (int)ConstManager.TypeItem.Sword;
        newItem.level = 1;

        newItem.damage = dataSword[item.color].minValue;
        newItem.valueUpgrade = dataSword[item.color].valueUpgrade;
        newItem.valueLevel = dataSword[item.color].valueLevel;

        return newItem;
    }

    /// <summary>
    /// Sorts in place before serializing, so the in-memory list is reordered too; File.CreateText
    /// replaces the whole file on every save.
    /// </summary>
    public void SaveSwords()
    {
        listSwords.listSwords.Sort(SortSword);
        var jsonFile = JsonUtility.ToJson(listSwords);
        using (var streamWriter = File.CreateText(dataPathSword))
        {
            streamWriter.Write(jsonFile);
        }
    }
    /// <summary>
    /// Same pattern as SaveSwords, ordered by SortArmor.
    /// </summary>
    public void SaveArmors()
    {
        listArmors.listArmors.Sort(SortArmor);
        var jsonFile = JsonUtility.ToJson(listArmors);
        using (var streamWriter = File.CreateText(dataPathArmor))
        {
            streamWriter.Write(jsonFile);
        }
    }
    /// <summary>
    /// Same pattern, ordered by SortRing.
    /// </summary>
    public void SaveRings()
    {
        listRings.listRings.Sort(SortRing);
        var jsonFile = JsonUtility.ToJson(listRings);
        using (var streamWriter = File.CreateText(dataPathRing))
        {
            streamWriter.Write(jsonFile);
        }
    }

    /// <summary>
    /// Same pattern, ordered by SortPendant.
    /// </summary>
    public void SavePendants()
    {
        listPendants.listPendants.Sort(SortPendant);
        var jsonFile = JsonUtility.ToJson(listPendants);
        using (var streamWriter = File.CreateText(dataPathPendant))
        {
            streamWriter.Write(jsonFile);
        }
    }

    /// <summary>
    /// Dispatches on the ConstManager.TypeItem value; any other value saves nothing.
    /// </summary>
    public void SaveAnyItem(int typeItem)
    {
        switch (typeItem)
        {
            case (int)ConstManager.TypeItem.Sword:
                SaveSwords();
                break;
            case (int)ConstManager.TypeItem.Pendant:
                SavePendants();
                break;
            case (int)ConstManager.TypeItem.Ring:
                SaveRings();
                break;
            case (int)ConstManager.TypeItem.Armor:
                SaveArmors();
                break;
        }
    }

    /// <summary>
    /// Replaces listSwords with the file's contents, or with an empty list when no file exists yet;
    /// the previous in-memory list is discarded either way.
    /// </summary>
    public void GetSwords()
    {
        if (File.Exists(dataPathSword))
        {
            using (var streamReader = File.OpenText(dataPathSword))
            {
                var jsonFile = streamReader.ReadToEnd();
                listSwords = JsonUtility.FromJson<ListSword>(jsonFile);
            }
        }
        else
        {
            listSwords = new ListSword();
        }
    }
    /// <summary>
    /// Same load-or-empty pattern for armors.
    /// </summary>
    public void GetArmors()
    {
        if (File.Exists(dataPathArmor))
        {
            using (var streamReader = File.OpenText(dataPathArmor))
            {
                var jsonFile = streamReader.ReadToEnd();
                listArmors = JsonUtility.FromJson<ListArmor>(jsonFile);
            }
        }
        else
        {
            listArmors = new ListArmor();
        }
    }
    /// <summary>
    /// Same load-or-empty pattern for rings.
    /// </summary>
    public void GetRings()
    {
        if (File.Exists(dataPathRing))
        {
            using (var streamReader = File.OpenText(dataPathRing))
            {
                var jsonFile = streamReader.ReadToEnd();
                listRings = JsonUtility.FromJson<ListRing>(jsonFile);
            }
        }
        else
        {
            listRings = new ListRing();
        }
    }

    /// <summary>
    /// Same load-or-empty pattern for pendants.
    /// </summary>
    public void GetPendants()
    {
        if (File.Exists(dataPathPendant))
        {
            using (var streamReader = File.OpenText(dataPathPendant))
            {
                var jsonFile = streamReader.ReadToEnd();
                listPendants = JsonUtility.FromJson<ListPendant>(jsonFile);
            }
        }
        else
        {
            listPendants = new ListPendant();
        }
    }

    /// <summary>
    /// Treats a selected sword with id 0 as none selected and then creates, stores and saves the
    /// default sword, so a sword is always returned. Armor, ring and pendant have no such fallback.
    /// </summary>
    public BaseItem GetSelectedSword()
    {
        var item = listSwords.GetSelectedSword();
        if (item.id == 0)
        {
            item = CreateSwordDefault(swordDefault);
            listSwords.AddSword(item);
            SaveSwords();
        }
        return item;
    }
    public BaseItem GetSelectedArmor()
    {
        return listArmors.GetSelectedArmor();
    }
    public BaseItem GetSelectedRing()
    {
        return listRings.GetSelectedRing();
    }

    public BaseItem GetSelectedPendant()
    {
        return listPendants.GetSelectedPendant();
    }

    #endregion

    #region Update Item

    /// <summary>
    /// Routes to the per-kind evolve by typeItem; unknown types do nothing.
    /// </summary>
    public void EvolveItem(BaseItem item)
    {
        switch (item.typeItem)
        {
            case (int)ConstManager.TypeItem.Sword:
                EvolveSword(item);
                break;
            case (int)ConstManager.TypeItem.Armor:
                EvolveArmor(item);
                break;
            case (int)ConstManager.TypeItem.Ring:
                EvolveRing(item);
                break;
            case (int)ConstManager.TypeItem.Pendant:
                EvolvePendant(item);
                break;
        }
    }

    /// <summary>
    /// Adds one star and one valueUpgrade, keeping damage in step with the creation formula's
    /// valueUpgrade × star term. For example, a star 2 sword with valueUpgrade 3 becomes star 3 and
    /// gains 3 damage. Its options are then upgraded, and the list is saved and re-sorted.
    /// </summary>
    public void EvolveSword(BaseItem sword)
    {
        sword.star++;
        sword.damage = sword.damage + sword.valueUpgrade;
        sword.UpgradeOption();
        SaveSwords();
    }

    /// <summary>
    /// Armor counterpart of EvolveSword, raising armor by valueUpgrade.
    /// </summary>
    public void EvolveArmor(BaseItem armor)
    {
        armor.star++;
        armor.armor = armor.armor + armor.valueUpgrade;
        armor.UpgradeOption();
        SaveArmors();
    }

    /// <summary>
    /// Ring counterpart of EvolveSword, raising perRateCrit by valueUpgrade.
    /// </summary>
    public void EvolveRing(BaseItem ring)
    {
        ring.star++;
        ring.perRateCrit = ring.perRateCrit + ring.valueUpgrade;
        ring.UpgradeOption();
        SaveRings();
    }

    /// <summary>
    /// Pendant counterpart of EvolveSword, raising perIncHealth by valueUpgrade.
    /// </summary>
    public void EvolvePendant(BaseItem pendant)
    {
        pendant.star++;
        pendant.perIncHealth = pendant.perIncHealth + pendant.valueUpgrade;
        pendant.UpgradeOption();
        SavePendants();
    }

    /// <summary>
    /// Routes to the per-kind power-up; exp and level are already-computed results and are stored
    /// as given.
    /// </summary>
    public void PowerUpItem(BaseItem item, int exp, int level)
    {
        switch (item.typeItem)
        {
            case (int)ConstManager.TypeItem.Sword:
                PowerUpSword(item, exp, level);
                break;
            case (int)ConstManager.TypeItem.Armor:
                PowerUpArmor(item, exp, level);
                break;
            case (int)ConstManager.TypeItem.Ring:
                PowerUpRing(item, exp, level);
                break;
            case (int)ConstManager.TypeItem.Pendant:
                PowerUpPendant(item, exp, level);
                break;
        }
    }

    /// <summary>
    /// Adds valueLevel for each level gained, matching the (level − 1) × valueLevel term. For
    /// example, going from level 3 to 5 with valueLevel 4 adds 8. The stat must change before level
    /// is overwritten, since the delta uses the old level. A lower level gives a negative delta.
    /// </summary>
    private void PowerUpSword(BaseItem sword, int exp, int level)
    {
        sword.damage = sword.damage + sword.valueLevel * (level - sword.level);
        sword.level = level;
        sword.curExp = exp;
        SaveSwords();
    }

    /// <summary>
    /// Armor counterpart of PowerUpSword.
    /// </summary>
    private void PowerUpArmor(BaseItem armor, int exp, int level)
    {
        armor.armor = armor.armor + armor.valueLevel * (level - armor.level);
        armor.level = level;
        armor.curExp = exp;
        SaveArmors();
    }

    /// <summary>
    /// Ring counterpart of PowerUpSword.
    /// </summary>
    private void PowerUpRing(BaseItem ring, int exp, int level)
    {
        ring.perRateCrit = ring.perRateCrit + ring.valueLevel * (level - ring.level);
        ring.level = level;
        ring.curExp = exp;
        SaveRings();
    }

    /// <summary>
    /// Pendant counterpart of PowerUpSword.
    /// </summary>
    private void PowerUpPendant(BaseItem pendant, int exp, int level)
    {
        pendant.perIncHealth = pendant.perIncHealth + pendant.valueLevel * (level - pendant.level);
        pendant.level = level;
        pendant.curExp = exp;
        SavePendants();
    }

    #endregion

    #region Add Item
    /// <summary>
    /// Creates, stores and saves only when PlayerProfile.CheckAvailableSlot allows it; otherwise
    /// nothing is created and the caller gets no signal.
    /// </summary>
    public void AddSword(Item item)
    {
        if (PlayerProfile.CheckAvailableSlot())
        {
            var sword = CreateSword(item);
            listSwords.AddSword(sword);
            SaveSwords();
        }
    }

    /// <summary>
    /// Same slot check, using the fixed level and option count overload.
    /// </summary>
    public void AddSword(Item item, int level, int option)
    {
        if (PlayerProfile.CheckAvailableSlot())
        {
            var sword = CreateSword(item, level, option);
            listSwords.AddSword(sword);
            SaveSwords();
        }
    }

    /// <summary>
    /// Armor versions follow the same check-create-add-save order as AddSword.
    /// </summary>
    public void AddArmor(Item item)
    {
        if (PlayerProfile.CheckAvailableSlot())
        {
            var armor = CreateArmor(item);
            listArmors.AddArmor(armor);
            SaveArmors();
        }
    }

    public void AddArmor(Item item, int level, int option)
    {
        if (PlayerProfile.CheckAvailableSlot())
        {
            var armor = CreateArmor(item, level, option);
            listArmors.AddArmor(armor);
            SaveArmors();
        }
    }

    /// <summary>
    /// Ring versions follow the same check-create-add-save order.
    /// </summary>
    public void AddRing(Item item)
    {
        if (PlayerProfile.CheckAvailableSlot())
        {
            var ring = CreateRing(item);
            listRings.AddRing(ring);
            SaveRings();
        }
    }

    public void AddRing(Item item, int level, int option)
    {
        if (PlayerProfile.CheckAvailableSlot())
        {
            var ring = CreateRing(item, level, option);
            listRings.AddRing(ring);
            SaveRings();
        }
    }

    /// <summary>
    /// Pendant versions follow the same check-create-add-save order.
    /// </summary>
    public void AddPendant(Item item)
    {
        if (PlayerProfile.CheckAvailableSlot())
        {
            var pendant = CreatePendant(item);
            listPendants.AddPendant(pendant);
            SavePendants();
        }
    }

    public void AddPendant(Item item, int level, int option)
    {
        if (PlayerProfile.CheckAvailableSlot())
        {
            var pendant = CreatePendant(item, level, option);
            listPendants.AddPendant(pendant);
            SavePendants();
        }
    }
    #endregion

    #region Sort Item
    /// <summary>
    /// Compares item2 to item1 so that List.Sort yields descending damage, with ties broken by
    /// higher star, then higher level.
    /// </summary>
    static int SortSword(BaseItem item1, BaseItem item2)
    {
        var result = item2.damage.CompareTo(item1.damage);
        if (result == 0)
        {
            result = item2.star.CompareTo(item1.star);
            if (result == 0)
            {
                return item2.level.CompareTo(item1.level);
            }
        }
        return result;
    }

    /// <summary>
    /// Same descending order on armor, then star, then level.
    /// </summary>
    static int SortArmor(BaseItem item1, BaseItem item2)
    {
        var result = item2.armor.CompareTo(item1.armor);
        if (result == 0)
        {
            result = item2.star.CompareTo(item1.star);
            if (result == 0)
            {
                return item2.level.CompareTo(item1.level);
            }
        }
        return result;
    }

    /// <summary>
    /// Same descending order on perRateCrit, then star, then level.
    /// </summary>
    static int SortRing(BaseItem item1, BaseItem item2)
    {
        var result = item2.perRateCrit.CompareTo(item1.perRateCrit);
        if (result == 0)
        {
            result = item2.star.CompareTo(item1.star);
            if (result == 0)
            {
                return item2.level.CompareTo(item1.level);
            }
        }
        return result;
    }

    /// <summary>
    /// Same descending order on perIncHealth, then star, then level.
    /// </summary>
    static int SortPendant(BaseItem item1, BaseItem item2)
    {
        var result = item2.perIncHealth.CompareTo(item1.perIncHealth);
        if (result == 0)
        {
            result = item2.star.CompareTo(item1.star);
            if (result == 0)
            {
                return item2.level.CompareTo(item1.level);
            }
        }
        return result;
    }
    #endregion
}
