/*
 * Static store for the player's progress, built on PlayerPrefs. Currency, stamina, skill points,
 * experience, spin points and inventory slots are saved as ints passed through Hash.En and read
 * back through Hash.De. Skills, passives, maps, player data and video rewards are saved as JSON
 * through JsonUtility. listSkills and listPassives are shared in-memory copies: PlayerFirstPlay,
 * CheckPlayerPref or GetSkills/GetPassives must fill them before the upgrade checks run, and
 * SaveSkill or SavePassive must follow each change to keep it. Several counters are also mirrored
 * to Firebase user properties through FireBaseControl.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayerProfile
{
    /// <summary>
    /// Holds four skills in a fixed order once loaded; CheckCanUpgradeSkill reads indices 0 to 3.
    /// </summary>
    public static ListSkill listSkills;
    /// <summary>
    /// Holds three passives once loaded; CheckCanUpgradePassive reads indices 0 to 2.
    /// </summary>
    public static ListPassive listPassives;
    
    public static string GetName()
    {
        return PlayerPrefs.GetString("whatttt");
    }
    public static int GetCoin()
    {
        return Hash.De(PlayerPrefs.GetInt("system32"));
    }
    public static int GetGem()
    {
       return Hash.De(PlayerPrefs.GetInt("iphone6s"));
    }

    public static int GetSkillPoint()
    {
        return Hash.De(PlayerPrefs.GetInt("deadscreen"));
    }
    public static int GetEXP()
    {
        return Hash.De(PlayerPrefs.GetInt("ahuuhhu"));
    }

    /// <summary>
    /// Creates the stamina entry at 100 on first use. Any stored value above 100 is clamped to 100
    /// and written back, so the result never exceeds 100.
    /// </summary>
    public static int GetStamina()
    {
        int amount;
        if (!PlayerPrefs.HasKey("staminasdasfd"))
        {
            amount = 100;
            PlayerPrefs.SetInt("staminasdasfd", Hash.En(amount));
        }
        else
		{
            amount = Hash.De(PlayerPrefs.GetInt("staminasdasfd"));
        }
        if (amount > 100)
        {
            amount = 100;
            PlayerPrefs.SetInt("staminasdasfd", Hash.En(amount));
        }
        return amount;
    }
    /// <summary>
    /// Writes an encoded 0 on the first call, so a later AddSpinPoint reads a real entry.
    /// </summary>
    public static int GetSpinPoint()
    {
        if (!PlayerPrefs.HasKey("spinasss"))
        {
            PlayerPrefs.SetInt("spinasss", Hash.En(0));
            return 0;
        }
        return Hash.De(PlayerPrefs.GetInt("spinasss"));
    }
    public static void SetEXP(int value)
    {
        PlayerPrefs.SetInt("ahuuhhu", Hash.En(value));
    }

    #region get load item mau
    /// <summary>
    /// Loads a sprite by name from an ItemIcon folder under Resources; Resources.Load returns null
    /// when nothing matches.
    /// </summary>
    public static Sprite GetItemIcon(string name)
    {
        return Resources.Load<Sprite>("ItemIcon/" + name);
    }
    #endregion

    #region data player
    public static PlayerData GetDataPlayer()
    {
        return JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("PlayerData"));
    }
    #endregion

    #region get and save bang map
    /// <summary>
    /// PlayerFirstPlay stores an empty string here, and PlayerPrefs.GetString returns an empty
    /// string for a missing key, so both cases yield a fresh ListMap(30).
    /// </summary>
    public static ListMap GetMaps()
    {
        string data = PlayerPrefs.GetString("ListMap");
        if (!data.Equals(string.Empty))
        {
            return JsonUtility.FromJson<ListMap>(PlayerPrefs.GetString("ListMap"));
        }
        else
        {
            return new ListMap(30);
        }
    }
    public static void SaveMaps(ListMap listMaps)
    {
        string data = JsonUtility.ToJson(listMaps);
        PlayerPrefs.SetString("ListMap", data);
    }
    #endregion

    #region add exp + coin + gem + stamina
    /// <summary>
    /// Decodes, adds and re-encodes, so a negative amount lowers the total. The new total is sent
    /// to Firebase as coin_remain.
    /// </summary>
    public static void AddCoin(int amount)
    {
        int coin = Hash.De(PlayerPrefs.GetInt("system32"));
        coin += amount;
        PlayerPrefs.SetInt("system32", Hash.En(coin));
        FireBaseControl.SetUserProperties("coin_remain", coin + string.Empty);
    }
    public static void AddGem(int amount)
    {
        int gem = Hash.De(PlayerPrefs.GetInt("iphone6s"));
        gem += amount;
        PlayerPrefs.SetInt("iphone6s", Hash.En(gem));
        FireBaseControl.SetUserProperties("gem_remain", gem + string.Empty);
    }
    /// <summary>
    /// Caps stamina at 100 like GetStamina: 95 plus 20 stores 100.
    /// </summary>
    public static void AddStamina(int amount)
    {
        int stamina = Hash.De(PlayerPrefs.GetInt("staminasdasfd"));
        stamina += amount;
        if (stamina > 100) { stamina = 100; }
        PlayerPrefs.SetInt("staminasdasfd", Hash.En(stamina));
    }
    public static void AddSkillPoint(int amount)
    {
        int skillPoint = Hash.De(PlayerPrefs.GetInt("deadscreen"));
        skillPoint += amount;
        PlayerPrefs.SetInt("deadscreen", Hash.En(skillPoint));
    }

    public static void AddSpinPoint(int amount)
    {
        int spinPoint = Hash.De(PlayerPrefs.GetInt("spinasss"));
        spinPoint += amount;
        PlayerPrefs.SetInt("spinasss", Hash.En(spinPoint));
    }
    #endregion

    #region ring
    /// <summary>
    /// True only when OpenSlotRing has set the flag to exactly 1; PlayerFirstPlay resets it to 0.
    /// </summary>
    public static bool CheckOpenRing()
    {
        if (PlayerPrefs.GetInt("haverinas") == 1)
        {
            return true;
        }
        return false;
    }
    public static void OpenSlotRing()
    {
        PlayerPrefs.SetInt("haverinas", 1);
    }
    #endregion

    #region pendant
    public static bool CheckOpenPendant()
    {
        if (PlayerPrefs.GetInt("haveghgdd") == 1)
        {
            return true;
        }
        return false;
    }
    public static void OpenSlotPendant()
    {
        PlayerPrefs.SetInt("haveghgdd", 1);
    }
    #endregion

    #region check canupgrade skill
    /// <summary>
    /// True if any of the four skills can be upgraded now. The player must hold at least that
    /// skill's pointUpgrade skill points, and the skill's level must be below the character level
    /// in PlayerStats.playerData. Example: 2 points, a level 4 skill needing 2 and a level 6
    /// character give true.
    /// </summary>
    public static bool CheckCanUpgradeSkill()
    {
        int skillPoint = GetSkillPoint();
        for (int i = 0; i < 4; i++)
        {
            if (skillPoint >= listSkills.listSkills[i].pointUpgrade && listSkills.listSkills[i].level < PlayerStats.playerData.level)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region check canupgrade passive
    /// <summary>
    /// Runs the same check for the three passives, but the price is in coin. The cost for a passive
    /// at level L is read from MainMenuManager.instance.passiveData at index L - 1, so level 1 uses
    /// entry 0. MainMenuManager.instance must exist when this runs.
    /// </summary>
    public static bool CheckCanUpgradePassive()
    {
        int coin = GetCoin();
        for (int i = 0; i < 3; i++)
        {
            int needCoin = MainMenuManager.instance.passiveData.listPassiveUpgrade[i].level[listPassives.listPassives[i].level - 1];
            if (coin >= needCoin && listPassives.listPassives[i].level < PlayerStats.playerData.level)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region inventory
    /// <summary>
    /// Counts every sword, armor, ring and pendant held by ItemsManager.instance; the combined list
    /// exists only to be counted.
    /// </summary>
    public static int GetCountAllItem()
    {
        List<BaseItem> items = new List<BaseItem>();
        items.AddRange(ItemsManager.instance.listSwords.listSwords);
        items.AddRange(ItemsManager.instance.listArmors.listArmors);
        items.AddRange(ItemsManager.instance.listRings.listRings);
        items.AddRange(ItemsManager.instance.listPendants.listPendants);
        return items.Count;
    }
    /// <summary>
    /// Subtracts one for each of the four current-equipment slots whose id is not 0, so those items
    /// take no inventory space. Example: 10 items with a sword and an armor equipped gives 8.
    /// </summary>
    public static int GetCountAllItemNotSelect()
    {
        List<BaseItem> items = new List<BaseItem>();
        items.AddRange(ItemsManager.instance.listSwords.listSwords);
        items.AddRange(ItemsManager.instance.listArmors.listArmors);
        items.AddRange(ItemsManager.instance.listRings.listRings);
        items.AddRange(ItemsManager.instance.listPendants.listPendants);
        int count = items.Count;
        if (ItemsManager.instance.curArmor.id != 0)
        {
            count -= 1;
        }
        if (ItemsManager.instance.curPendant.id != 0)
        {
            count -= 1;
        }
        if (ItemsManager.instance.curSword.id != 0)
        {
            count -= 1;
        }
        if (ItemsManager.instance.curRing.id != 0)
        {
            count -= 1;
        }

        return count;
    }
    /// <summary>
    /// Uses strict less-than: with 24 slots, 23 counted items leave room for one more and 24 do
    /// not.
    /// </summary>
    public static bool CheckAvailableSlot()
    {
        if (GetCountAllItemNotSelect() < GetSlotInventory())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Checks room for amount more items: with 24 slots and 22 counted, amount 2 fits and 3 does
    /// not.
    /// </summary>
    public static bool CheckAvailableSlot(int amount)
    {
        if ((GetCountAllItemNotSelect() + amount) <= GetSlotInventory())
        {
            return true;
        }
        return false;
    }
    #endregion

    #region click iap
    /// <summary>
    /// Keeps a local counter only; nothing here sends it to Firebase.
    /// </summary>
    public static void ClickIAP()
    {
        int curClick = PlayerPrefs.GetInt("click_iap");
        curClick += 1;
        PlayerPrefs.SetInt("click_iap", curClick);
    }
    #endregion

    #region check new item in inventory
    /// <summary>
    /// True as soon as any held item still has isNewItem set.
    /// </summary>
    public static bool CheckNewItemInventory()
    {
        List<BaseItem> items = new List<BaseItem>();
        items.AddRange(ItemsManager.instance.listSwords.listSwords);
        items.AddRange(ItemsManager.instance.listArmors.listArmors);
        items.AddRange(ItemsManager.instance.listRings.listRings);
        items.AddRange(ItemsManager.instance.listPendants.listPendants);
        for (int k = 0; k < items.Count; k++)
        {
            if (items[k].isNewItem)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region play die pass
    /// <summary>
    /// Resets every saved value to its start: zero currencies, experience and points, 100 stamina,
    /// 24 inventory slots, closed ring and pendant slots and empty map data. It then writes the
    /// default skills and passives and a level 1 PlayerData built from the Player's base stats. The
    /// Firebase counters are zeroed both locally and as user properties.
    /// </summary>
    public static void PlayerFirstPlay(Player data)
    {
        PlayerData playerData = new PlayerData();
        playerData.damage = data.dmgBase;
        playerData.level = 1;
        playerData.armor = data.armor;
        playerData.health = data.health;

        PlayerPrefs.SetInt("FirstPlay", 1);
        PlayerPrefs.SetInt("system32", Hash.En(0));
        PlayerPrefs.SetInt("ahuuhhu", Hash.En(0));
        PlayerPrefs.SetInt("iphone6s", Hash.En(0));
        PlayerPrefs.SetInt("staminasdasfd", Hash.En(100));
        PlayerPrefs.SetInt("deadscreen", Hash.En(0));
        PlayerPrefs.SetInt("spinasss", Hash.En(0));
        PlayerPrefs.SetInt("haverinas", 0);
        PlayerPrefs.SetInt("haveghgdd", 0);
        PlayerPrefs.SetInt("slotasgfd", Hash.En(24));
        PlayerPrefs.SetString("whatttt", string.Empty);
        PlayerPrefs.SetInt("IsRateGame", 0);
        PlayerPrefs.SetString("ListMap", string.Empty);

        // Constructor order is name, level, perDmg, timeCoolDown, timeDecCoolDown, pointUpgrade,
        // isUnlock. Cooldowns come from Player; only the third and fourth skills take perDmg from
        // Player, and the first two start at 0.
        Skill skill1 = new Skill("ILLUSION FLASH", 1, 0, data.timeCoolDownDash, 0.025f, 1, true);
        Skill skill2 = new Skill("FLAME SLASH", 1, 0, data.timeCoolDownSkill1, 0.2f, 1, true);
        Skill skill3 = new Skill("ICE CRACK", 1, data.dmgSkill2, data.timeCoolDownSkill2, 0.1f, 1, true);
        Skill skill4 = new Skill("NO MERCY", 1, data.dmgSkill3, data.timeCoolDownSkill3, 0.2f, 1, true);
        listSkills = new ListSkill();
        listSkills.listSkills.Add(skill1);
        listSkills.listSkills.Add(skill2);
        listSkills.listSkills.Add(skill3);
        listSkills.listSkills.Add(skill4);
        SaveSkill();

        // Constructor order is name, perRate, level, perRateUpgrade, which differs from the field
        // order.
        Passive passive1 = new Passive("CRITICAL STRIKE", 0.5f, 1, 0.5f);
        Passive passive2 = new Passive("PERFECT BLOCKING", 0.5f, 1, 0.5f);
        Passive passive3 = new Passive("BLOOD HUNTER", 0.5f, 1, 2.5f);
        listPassives = new ListPassive();
        listPassives.listPassives.Add(passive1);
        listPassives.listPassives.Add(passive2);
        listPassives.listPassives.Add(passive3);
        SavePassive();

        #region firebase key
        PlayerPrefs.SetInt("max_level_game", 1);
        PlayerPrefs.SetInt("life_time", 0);
        PlayerPrefs.SetInt("start_time", 0);
        PlayerPrefs.SetInt("total_win", 0);
        PlayerPrefs.SetInt("total_lose", 0);
        PlayerPrefs.SetInt("coin_remain", 0);
        PlayerPrefs.SetInt("gem_remain", 0);
        PlayerPrefs.SetInt("click_inventory", 0);
        PlayerPrefs.SetInt("shop_out", 0);

        FireBaseControl.SetUserProperties("max_level_game", "1");
        FireBaseControl.SetUserProperties("character_level_game", "1");
        FireBaseControl.SetUserProperties("life_time", "0");
        FireBaseControl.SetUserProperties("start_time", "0");
        FireBaseControl.SetUserProperties("total_win", "0");
        FireBaseControl.SetUserProperties("total_lose", "0");
        FireBaseControl.SetUserProperties("coin_remain", "0");
        FireBaseControl.SetUserProperties("gem_remain", "0");
        FireBaseControl.SetUserProperties("click_inventory", "0");
        FireBaseControl.SetUserProperties("shop_out", "0");
        FireBaseControl.SetUserProperties("tut_step", "0");
        #endregion

        SavePlayer(playerData);
    }
    #endregion

    #region check have skill
    /// <summary>
    /// Writes the same four default skills as PlayerFirstPlay, but only when no skill list has been
    /// saved, so existing progress is kept.
    /// </summary>
    public static void CheckHaveSkill(Player data)
    {
        if (!PlayerPrefs.HasKey("fghjfgjk"))
        {
            Skill skill1 = new Skill("ILLUSION FLASH", 1, 0, data.timeCoolDownDash, 0.025f, 1, true);
            Skill skill2 = new Skill("FLAME SLASH", 1, 0, data.timeCoolDownSkill1, 0.2f, 1, true);
            Skill skill3 = new Skill("ICE CRACK", 1, data.dmgSkill2, data.timeCoolDownSkill2, 0.1f, 1, true);
            Skill skill4 = new Skill("NO MERCY", 1, data.dmgSkill3, data.timeCoolDownSkill3, 0.2f, 1, true);
            listSkills = new ListSkill();
            listSkills.listSkills.Add(skill1);
            listSkills.listSkills.Add(skill2);
            listSkills.listSkills.Add(skill3);
            listSkills.listSkills.Add(skill4);
            SaveSkill();
        }
    }
    #endregion

    #region check havepassvie
    /// <summary>
    /// Writes the three default passives only when none have been saved.
    /// </summary>
    public static void CheckHavePassive()
    {
        if (!PlayerPrefs.HasKey("hgffggbbfdh"))
        {
            Passive passive1 = new Passive("CRITICAL STRIKE", 0.5f, 1, 0.5f);
            Passive passive2 = new Passive("PERFECT BLOCKING", 0.5f, 1, 0.5f);
            Passive passive3 = new Passive("BLOOD HUNTER", 0.5f, 1, 2.5f);
            listPassives = new ListPassive();
            listPassives.listPassives.Add(passive1);
            listPassives.listPassives.Add(passive2);
            listPassives.listPassives.Add(passive3);
            SavePassive();
        }
    }
    #endregion

    #region save all
    public static void SavePlayer(PlayerData playerData)
    {
        string data = JsonUtility.ToJson(playerData);
        PlayerPrefs.SetString("PlayerData", data);
    }
    #endregion

    #region FIREBASE
    /// <summary>
    /// Counts the win and reports the level end. The last argument is 1 only on the level's first
    /// attempt, which relies on UpdateFBStartLevel having already raised that level's count for
    /// this run.
    /// </summary>
    public static void UpdateFBWinMap(int level, int curTime)
    {
        int fbTotalWin = PlayerPrefs.GetInt("total_win");
        fbTotalWin += 1;
        PlayerPrefs.SetInt("total_win", fbTotalWin);
        FireBaseControl.SetUserProperties("total_win", fbTotalWin + string.Empty);
        int countPlay = PlayerPrefs.GetInt("countPlay" + level);
        if (countPlay == 1)
        {
            FireBaseControl.LogEventEndLevel(level, "Win", curTime, 1);
        }
        else
            FireBaseControl.LogEventEndLevel(level, "Win", curTime, 0);
    }

    /// <summary>
    /// Lose counterpart of UpdateFBWinMap, with the same first-attempt flag.
    /// </summary>
    public static void UpdateFBTotalLose(int level, int curTime)
    {
        int fbTotalLose = PlayerPrefs.GetInt("total_lose");
        fbTotalLose += 1;
        PlayerPrefs.SetInt("total_lose", fbTotalLose);
        FireBaseControl.SetUserProperties("total_lose", fbTotalLose + string.Empty);
        int countPlay = PlayerPrefs.GetInt("countPlay" + level);
        if (countPlay == 1)
        {
            FireBaseControl.LogEventEndLevel(level, "Lose", curTime, 1);
        }
        else
            FireBaseControl.LogEventEndLevel(level, "Lose", curTime, 0);
    }

    /// <summary>
    /// Counts attempts per level under a key built from the level number, and logs the start event
    /// only on the first attempt.
    /// </summary>
    public static void UpdateFBStartLevel(int level)
    {
        int countPlay = PlayerPrefs.GetInt("countPlay" + level);
        countPlay += 1;
        PlayerPrefs.SetInt("countPlay" + level, countPlay);
        if (countPlay == 1)
        {
            FireBaseControl.LogEventStartLevel(level);
        }
    }

    public static void UpdateFBStartTime()
    {
        int fbStartTime = PlayerPrefs.GetInt("start_time");
        fbStartTime += 1;
        PlayerPrefs.SetInt("start_time", fbStartTime);
        FireBaseControl.SetUserProperties("start_time", fbStartTime + string.Empty);
    }

    public static void UpdateFBClickShop()
    {
        int fbClickShop = PlayerPrefs.GetInt("shop_out");
        fbClickShop += 1;
        PlayerPrefs.SetInt("shop_out", fbClickShop);
        FireBaseControl.SetUserProperties("shop_out", fbClickShop + string.Empty);
    }

    public static void UpdateFBClickInventory()
    {
        int fbclickInventory = PlayerPrefs.GetInt("click_inventory");
        fbclickInventory += 1;
        PlayerPrefs.SetInt("click_inventory", fbclickInventory);
        FireBaseControl.SetUserProperties("click_inventory", fbclickInventory + string.Empty);
    }

    /// <summary>
    /// Adds the minutes since TapToStart.timeStartPlay, rounded up: 61 seconds adds 2 and 0 seconds
    /// adds 0. Each call adds the whole span from that start time, not from the previous call.
    /// </summary>
    public static void UpdateFBLifeTime(string eventName)
    {
        int fbLifeTime = PlayerPrefs.GetInt("life_time");
        int minutesPlayed = (int)Mathf.Ceil((Time.time - TapToStart.timeStartPlay) / 60f);
        fbLifeTime += minutesPlayed;
        PlayerPrefs.SetInt("life_time", fbLifeTime);
        FireBaseControl.SetUserProperties("life_time", fbLifeTime + string.Empty);
        FireBaseControl.LogEvent(eventName);
    }

    public static void UpdateFBCharacterLevel(int level)
    {
        FireBaseControl.SetUserProperties("character_level_game", level + string.Empty);
    }

    /// <summary>
    /// Also stored locally so GetMaxMapLevelPassed can read it; PlayerFirstPlay starts it at 1.
    /// </summary>
    public static void UpdateFBMaxLevel(int level)
    {
        FireBaseControl.SetUserProperties("max_level_game", level + string.Empty);
        PlayerPrefs.SetInt("max_level_game", level);
    }
    public static int GetMaxMapLevelPassed()
    {
        return PlayerPrefs.GetInt("max_level_game");
    }
    #endregion

    #region GetSkill
    /// <summary>
    /// Loads the shared skill list from JSON. A saved list of exactly three skills gets a default
    /// ILLUSION FLASH with a 1 second cooldown inserted at index 0 and is saved again, so
    /// CheckCanUpgradeSkill finds four skills.
    /// </summary>
    public static void GetSkills()
    {
        listSkills = JsonUtility.FromJson<ListSkill>(PlayerPrefs.GetString("fghjfgjk"));
        if (listSkills.listSkills.Count == 3)
        {
            Skill skill = new Skill("ILLUSION FLASH", 1, 0, 1f, 0.025f, 1, true);
            listSkills.listSkills.Insert(0, skill);
            SaveSkill();
        }
    }
    public static void SaveSkill()
    {
        string json = JsonUtility.ToJson(listSkills);
        PlayerPrefs.SetString("fghjfgjk", json);
    }
    /// <summary>
    /// Upgrades in memory and saves at once; it spends no skill points itself.
    /// </summary>
    public static void UpgradeSkill(int index)
    {
        listSkills.listSkills[index].Upgrade();
        SaveSkill();
    }
    #endregion

    #region GetPassive
    /// <summary>
    /// Loads the shared passive list from JSON and applies no default here; CheckHavePassive covers
    /// a missing entry.
    /// </summary>
    public static void GetPassives()
    {
        listPassives = JsonUtility.FromJson<ListPassive>(PlayerPrefs.GetString("hgffggbbfdh"));
    }
    public static void SavePassive()
    {
        string json = JsonUtility.ToJson(listPassives);
        PlayerPrefs.SetString("hgffggbbfdh", json);
    }
    public static void UpgradePassive(int index)
    {
        listPassives.listPassives[index].Upgrade();
        SavePassive();
    }
    #endregion

    #region CHECK PLAYER PREF
    /// <summary>
    /// Fills in skills, passives and a 24-slot inventory where any of them was never saved, and
    /// leaves existing values alone.
    /// </summary>
    public static void CheckPlayerPref(Player data)
    {
        CheckHaveSkill(data);
        CheckHavePassive();
        if (!PlayerPrefs.HasKey("slotasgfd"))
        {
            PlayerPrefs.SetInt("slotasgfd", Hash.En(24));
        }
    }
    #endregion

    #region VIDEO REWARD
    public static void SaveListVideoReward(List<VideoReward> videoRewards)
    {
        ListVideoReward listReward = new ListVideoReward();
        listReward.videoRewards = videoRewards;
        string data = JsonUtility.ToJson(listReward);
        PlayerPrefs.SetString("rewardvidoes", data);
    }
    /// <summary>
    /// Returns an empty ListVideoReward when nothing has been saved.
    /// </summary>
    public static ListVideoReward GetListVideoReward()
    {
        if (PlayerPrefs.HasKey("rewardvidoes"))
        {
            return JsonUtility.FromJson<ListVideoReward>(PlayerPrefs.GetString("rewardvidoes"));
        }
        else
        {
            return new ListVideoReward();
        }
    }
    #endregion

    #region slot inventory
    public static int GetSlotInventory()
    {
        return Hash.De(PlayerPrefs.GetInt("slotasgfd"));
    }
    /// <summary>
    /// Adds to the encoded slot count: 24 plus 6 stores 30.
    /// </summary>
    public static void AddSlotInventory(int amount)
    {
        int slot = Hash.De(PlayerPrefs.GetInt("slotasgfd"));
        slot += amount;
        PlayerPrefs.SetInt("slotasgfd", Hash.En(slot));
    }
    /// <summary>
    /// Sets the slot count to 60 outright, whatever it was before.
    /// </summary>
    public static void AddSlotInventoryAll()
    {
        PlayerPrefs.SetInt("slotasgfd", Hash.En(60));
    }
    #endregion

    #region has internet connection or not
    public static bool GetInternetConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
    #endregion

    #region daily reward 10 times
    public static int GetCountWatch10Video()
    {
        return PlayerPrefs.GetInt("watch10x0x0");
    }
    public static void SetCountWatch10Video(int count)
    {
        PlayerPrefs.SetInt("watch10x0x0", count);
    }
    #endregion

    #region check date
    public static int GetCountDayLogin()
    {
        return PlayerPrefs.GetInt("count_login");
    }
    /// <summary>
    /// Returns true only when today's login reward is already claimed. On the first run it records
    /// today, sets the day count to 1 and returns false. When the claimed flag is 1 and the saved
    /// day differs from the UnbiasedTime date, it clears the flag, saves today and advances the
    /// count, then returns false; a count of 14 becomes 7 and then 8. On the same day it returns
    /// true, and when the flag is not 1 it returns false without changing anything.
    /// </summary>
    public static bool CheckClaimedLogin()
    {
        if (PlayerPrefs.HasKey("last_day_play"))
        {
            if (PlayerPrefs.GetInt("login_7_claimed") == 1)
            {
                string date = PlayerPrefs.GetString("last_day_play");
                System.DateTime lastDate = System.Convert.ToDateTime(date);
                System.DateTime curDate = UnbiasedTime.Instance.Now();
                if (lastDate.Date != curDate.Date)
                {
                    PlayerPrefs.SetInt("login_7_claimed", 0);
                    PlayerPrefs.SetString("last_day_play", UnbiasedTime.Instance.Now().ToString());
                    int countLogin = PlayerPrefs.GetInt("count_login");
                    if (countLogin == 14)
                    {
                        countLogin = 7;
                    }
                    PlayerPrefs.SetInt("count_login", countLogin + 1);
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            PlayerPrefs.SetString("last_day_play", UnbiasedTime.Instance.Now().ToString());
            PlayerPrefs.SetInt("count_login", 1);
            PlayerPrefs.SetInt("login_7_claimed", 0);
            return false;
        }
    }
    #endregion
}
/// <summary>
/// En and De XOR with the same constant, so each undoes the other: De(En(x)) equals x for any int,
/// negatives included.
/// </summary>
public static class Hash
{
    public static int En(int value)
    {
        return value ^ 2702;
    }

    public static int De(int value)
    {
        return value ^ 2702;
    }
    /// <summary>
    /// Inserts a dot every three characters from the right. For "1234567", step = 6 / 3 = 2 and
    /// specialStep = 7 - 6 = 1; the first loop builds ".234.567" from the back, and the second adds
    /// the leading "1" to give "1.234.567". Lengths 1 to 3 get no dot, and an empty string returns
    /// empty.
    /// </summary>
    public static string Convert(string value)
    {
        int step = (value.Length - 1) / 3;
        int specialStep = value.Length - (step * 3);
        string result = string.Empty;

        for (int i = step - 1; i >= 0; i--)
        {
            result = value[(i * 3) + 2 + specialStep] + result;
            result = value[(i * 3) + 1 + specialStep] + result;
            result = value[(i * 3) + specialStep] + result;
            result = "." + result;
        }

        for (int i = specialStep - 1; i >= 0; i--)
        {
            result = value[i] + result;
        }
        return result;
    }
}
/// <summary>
/// Serializable so JsonUtility can save it inside ListSkill; only its public fields are stored.
/// </summary>
[System.Serializable]
public class Skill
{
    public string name;
    public int level;
    public float perDmg;
    public float timeCoolDown;
    public float timeDecCoolDown;
    public int pointUpgrade;
    public bool isUnlock;

    public Skill(string name, int level, float perDmg, float timeCoolDown, float timeDecCoolDown, int pointUpgrade, bool isUnlock)
    {
        this.name = name;
        this.level = level;
        this.perDmg = perDmg;
        this.timeCoolDown = timeCoolDown;
        this.timeDecCoolDown = timeDecCoolDown;
        this.pointUpgrade = pointUpgrade;
        this.isUnlock = isUnlock;
    }

    /// <summary>
    /// Raises level up to 20, adding 5 to perDmg and subtracting timeDecCoolDown from the cooldown
    /// each time. Reaching levels 4, 9, 14 and 19 adds 1 to pointUpgrade, so a skill starting at
    /// cost 1 costs 2 from level 4 and 5 from level 19. At level 20 a call changes nothing.
    /// </summary>
    public void Upgrade()
    {
        if (level < 20)
        {
            level += 1;
            perDmg += 5f;
            timeCoolDown -= timeDecCoolDown;
            if (level == 4 || level == 9 || level == 14 || level == 19)
            {
                pointUpgrade += 1;
            }
        }
    }
}
/// <summary>
/// Wrapper because JsonUtility cannot serialize a bare List; the constructor gives an empty list,
/// never null.
/// </summary>
[System.Serializable]
public class ListSkill
{
    public List<Skill> listSkills;
    public ListSkill() {
        listSkills = new List<Skill>();
    }
}
[System.Serializable]
public class Passive
{
    public string name;
    public float perRate;
    public float perRateUpgrade;
    public int level;

    public Passive(string name, float perRate, int level, float perRateUpgrade)
    {
        this.name = name;
        this.level = level;
        this.perRate = perRate;
        this.perRateUpgrade = perRateUpgrade;
    }

    /// <summary>
    /// Adds perRateUpgrade per level up to 20: BLOOD HUNTER goes 0.5, 3.0, 5.5 at levels 1, 2 and
    /// 3.
    /// </summary>
    public void Upgrade()
    {
        if (level < 20)
        {
            level += 1;
            perRate += perRateUpgrade;
        }
    }
}
/// <summary>
/// Same JSON wrapper role, for passives.
/// </summary>
[System.Serializable]
public class ListPassive
{
    public List<Passive> listPassives;
    public ListPassive() {
        listPassives = new List<Passive>();
    }
}
