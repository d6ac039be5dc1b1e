/*
 * Drives the main menu through the text command runner and checks its screens against the player
 * profile, item tables and map data. Each test first calls ToMenu, which enters a name and caches
 * the MainMenuManager. Private UI fields are read by their field names through Wire.Get. Most
 * button presses go through Do as "call Class.Method args" lines, with "wait" lines giving timed
 * transitions and animations time to finish. Profile values are set directly before a step and
 * read back after it to check prices, refusals and rewards.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu (scene MainMenu): header, skills, inventory, craft, map select, tutorial, and the rules they rest on.
public class MenuTests : GameTest
{
    /// <summary>
    /// Set by ToMenu, so every test must call ToMenu before touching it.
    /// </summary>
    MainMenuManager menu;

    // the first main menu (its tutorial skipped unless kept)
    void ToMenu(bool tutorial = false)
    {
        // Types the name into the input field and confirms it; the two-second wait lets the menu
        // come up before the tutorial is skipped or the menu is looked up.
        Do("call InputField.text Hero", "call TapToStart.GoName", "wait 2");
        // Skipping here keeps tutorial overlays from sitting in front of the panels the other
        // tests open.
        if (!tutorial)
            Do("call TutorialManager.ButtonSkipTutorial");
        menu = Find<MainMenuManager>();
    }

    /// <summary>
    /// Reads the string of a Text held in a private field, looked up by the field's name.
    /// </summary>
    static string Text(Component c, string field) => Wire.Get<Text>(c, field).text;

    static GameObject Go(Component c, string field) => Wire.Get<GameObject>(c, field);

    /// <summary>
    /// Refusal messages and the coming-soon notice are all written to this one label on the loading
    /// scene's instance, so tests read it after each refused action.
    /// </summary>
    static string PopUp => Text(LoadingScene.instance, "txtComingSoon");

    /// <summary>
    /// GameData.Item takes the item type, a color and a star count; tests use the Item component of
    /// that prefab as the template for items they add.
    /// </summary>
    static Item Prefab(string type, int color, int star) => GameData.Item(type, color, star).GetComponent<Item>();

    static void NoExceptions()
    {
        // Null log entries are skipped; any entry beginning with "[exception]" fails the test.
        Assert.DoesNotContain(Debug.Logs, l => l != null && l.StartsWith("[exception]"));
    }

    [Fact]
    public void HeaderPanelsAndNotifications()
    {
        ToMenu();
        // A fresh profile starts at level 1 with no gems and full stamina of 100.
        Assert.Equal(new[] { "Hero", "LV. 1", "0", "100/100" }, new[] { "txtName", "txtLevel", "txtGem", "txtStamina" }.Select(f => Text(menu, f)));
        PlayerProfile.AddCoin(1234567);
        menu.SetUICoin();
        // The coin label groups thousands with dots, so 1234567 is shown as 1.234.567.
        Assert.Equal("1.234.567", Text(menu, "txtCoin"));

        GameObject[] redDots = Wire.Get<GameObject[]>(menu, "listRedDotButton");
        // Neither red dot is lit on a fresh profile; an item and a second player level are then
        // added before both are refreshed.
        Assert.False(redDots[0].activeSelf || redDots[1].activeSelf);
        ItemsManager.instance.AddSword(Prefab("Sword", 1, 0));
        PlayerStats.playerData.level = 2;
        menu.ShowRedDotInventory();
        menu.ShowRedDotSkill();
        Assert.True(redDots[0].activeSelf && redDots[1].activeSelf);

        foreach (string panel in new[] { "ClickUISkill:uiSkill", "ClickUIInventory:uiInventory", "ClickUICraft:uiCraft", "ButtonSpin:uiSpin" })
        {
            // Each entry pairs a button handler with the panel field it toggles, split at the
            // colon, so "ClickUISkill:uiSkill" calls ClickUISkill with true and with false and
            // checks uiSkill each time.
            string[] p = panel.Split(':');
            Do("call MainMenuManager." + p[0] + " true");
            Assert.True(Go(menu, p[1]).activeSelf);
            Do("call MainMenuManager." + p[0] + " false");
            Assert.False(Go(menu, p[1]).activeSelf);
        }
        // Escape on the main menu opens the exit confirmation.
        Do("key Escape");
        Assert.True(Go(menu, "uiConfirmExit").activeSelf);

        menu.Notifi("HELLO", "see you soon");
        // The popup's second child holds the message text; the title passed first is not checked.
        Assert.Equal("see you soon", Go(menu, "popupNoti").transform.GetChild(1).GetComponent<Text>().text);
        Do("call MainMenuManager.CloseNoti", "call MainMenuManager.CommingSoon");
        Assert.False(Go(menu, "popupNoti").activeSelf);
        Assert.Equal("COMING SOON!", PopUp);

        // leaving: five reminders, and the free chest's while its timer runs; coming back cancels them
        Engine.Pause(true);
        // Pausing stands for the app going to the background; resuming clears every scheduled
        // reminder.
        Assert.Equal(5, NotificationManager.Scheduled.Count);
        Engine.Pause(false);
        Assert.Empty(NotificationManager.Scheduled);
        // With the free chest timer started now and 3600 seconds left, quitting schedules one more
        // reminder than pausing did, six in all.
        PlayerPrefs.SetString("chest_free_timecd", DateTime.UtcNow.ToString());
        PlayerPrefs.SetInt("chest_free_timeremain", 3600);
        Do("quit");
        Assert.Equal(6, NotificationManager.Scheduled.Count);
        NoExceptions();
    }

    [Fact]
    public void SkillAndPassiveUpgrade()
    {
        ToMenu();
        PlayerStats.playerData.level = 2;
        // One skill point and level 2 make the level-1 skill upgradable; 1500 coins pay for the
        // passive later.
        PlayerProfile.AddSkillPoint(1);
        PlayerProfile.AddCoin(1500);
        Do("call MainMenuManager.ClickUISkill true", "call UISkillManager.ButtonSkill 1");
        UISkillManager ui = Find<UISkillManager>();
        Assert.Equal("FLAME SLASH", Text(ui, "txtNameUpgrade"));
        Do("call UISkillManager.ButtonUpgrade");
        Assert.Equal(2, PlayerProfile.listSkills.listSkills[1].level);
        // A skill upgrade is paid in skill points only, so the single point is used up.
        Assert.Equal(0, PlayerProfile.GetSkillPoint());

        // the passive's price is PassiveUpgrade's for its level
        Do("call UISkillManager.ButtonPassive 0");
        Assert.Equal("CRITICAL STRIKE", Text(ui, "txtNameUpgrade"));
        Assert.Equal("-" + GameData.passiveUpgrade.listPassiveUpgrade[0].level[0], Text(ui, "txtValueNeedUpgrade"));
        Do("call UISkillManager.ButtonUpgrade");
        Assert.Equal(2, PlayerProfile.listPassives.listPassives[0].level);
        // 1500 less 500 left means the level-1 passive upgrade took 1000 coins.
        Assert.Equal(500, PlayerProfile.GetCoin());
        NoExceptions();
    }

    [Fact]
    public void UpgradesAreRefusedWithoutPointsCoinsOrLevel()
    {
        ToMenu();
        // With no skill points the points check refuses first.
        Do("call MainMenuManager.ClickUISkill true", "call UISkillManager.ButtonSkill 2", "call UISkillManager.ButtonUpgrade");
        Assert.Equal("NOT ENOUGH SKILL POINTS", PopUp);
        PlayerProfile.AddSkillPoint(1);
        // With a point but the player still at level 1, the skill at level 1 is refused by the
        // level rule.
        Do("call UISkillManager.ButtonUpgrade");
        Assert.Equal("SKILLS LEVEL DOESN'T EXCEED CHARACTER'S LEVEL", PopUp);
        // The passive costs coins and the profile has none.
        Do("call UISkillManager.ButtonPassive 1", "call UISkillManager.ButtonUpgrade");
        Assert.Equal("NOT ENOUGH COINS", PopUp);
        // The refused upgrades leave both levels at 1.
        Assert.Equal(1, PlayerProfile.listSkills.listSkills[2].level);
        Assert.Equal(1, PlayerProfile.listPassives.listPassives[1].level);
    }

    [Fact]
    public void InventoryEquipLockSellSlotsAndCraft()
    {
        ToMenu();
        ItemsManager items = ItemsManager.instance;
        items.AddArmor(Prefab("Armor", 1, 0), 1, 0);
        items.AddRing(Prefab("Ring", 0, 0), 1, 0);
        // List 2 shows the armors; selecting the first one clears its new-item flag.
        Do("call MainMenuManager.ClickUIInventory true", "call UIInventoryManager.ButtonShowListItem 2", "call UIInventoryManager.ButtonClickItemInventory 0");
        UIInventoryManager ui = Find<UIInventoryManager>();
        BaseItem armor = items.listArmors.listArmors[0];
        Assert.Equal("IRON ARMOR", Text(ui, "itemName"));
        Assert.False(armor.isNewItem);

        Do("call UIInventoryManager.ButtonEquipItem");
        Assert.Same(armor, items.curArmor);
        // The stats label shows the player's base armor plus the equipped armor's value, cast to
        // int.
        Assert.Equal(((int)(GameData.player.armor + armor.armor)).ToString(), Text(ui, "txtArmor"));
        // Slot 2 of the equipped items is the armor slot; unequipping leaves an item with id 0 in
        // curArmor.
        Do("call UIInventoryManager.ButtonClickItem 2", "call UIInventoryManager.ButtonUnEquipItem");
        Assert.Equal(0, items.curArmor.id);

        // The lock button toggles with the same argument each time: the first press locks the
        // armor, so the sale is refused, and the second press unlocks it.
        Do("call UIInventoryManager.ButtonClickItemInventory 0", "call UIInventoryManager.ButtonClickLockItem true", "call UIInventoryManager.ButtonSellItem");
        Assert.Equal("ITEM IS LOCKED", PopUp);
        Do("call UIInventoryManager.ButtonClickLockItem true", "call UIInventoryManager.ButtonSellItem");
        Assert.Empty(items.listArmors.listArmors);
        // Coins were 0, so the balance equals the sell price for star 0.
        Assert.Equal((int)armor.priceSellStar[0], PlayerProfile.GetCoin());

        // the ring slot opens by video
        Do("call UIInventoryManager.ButtonShowListItem 3", "call UIInventoryManager.ButtonClickItemInventory 0", "call UIInventoryManager.ButtonEquipItem");
        Assert.Equal("RING SLOT IS LOCKED", PopUp);
        // The short wait lets the rewarded video's callback open the ring slot before equipping
        // again.
        Do("call UIInventoryManager.ButtonWatchVideoOpenSlotRing", "wait 0.1", "call UIInventoryManager.ButtonEquipItem");
        Assert.True(items.curRing.isSelect);

        // one more slot by video, all slots by purchase
        Do("call UIInventoryManager.ButtonWatchVideoOpenSlot", "wait 0.1");
        Assert.Equal(25, PlayerProfile.GetSlotInventory());
        // Makes the next store purchase succeed, so buying every slot raises the count from 25 to
        // 60.
        Store.PayNextPurchase();
        Do("call UIInventoryManager.ButtonBuyAllSlot");
        Assert.Equal(60, PlayerProfile.GetSlotInventory());

        items.AddPendant(Prefab("Pendant", 2, 1), 1, 0);
        // List 4 holds pendants; crafting from the inventory switches to the craft panel with that
        // pendant already chosen to evolve.
        Do("call UIInventoryManager.ButtonShowListItem 4", "call UIInventoryManager.ButtonClickItemInventory 0", "call UIInventoryManager.ButtonCraftItem");
        Assert.True(Go(menu, "uiCraft").activeSelf);
        Assert.False(Go(menu, "uiInventory").activeSelf);
        Assert.Same(items.listPendants.listPendants[0], Wire.Get<BaseItem>(Find<UICraftManager>(), "curItemEvolve"));
        NoExceptions();
    }

    [Fact]
    public void CraftPowerUpAndEvolve()
    {
        ToMenu();
        ItemsManager items = ItemsManager.instance;
        for (int i = 0; i < 8; i++)
            items.AddSword(Prefab("Sword", 1, 0), 1, 0);
        // ButtonSelectTypeCraft toggles between the two craft modes; this first call leads to
        // power-up, and the later call goes back to evolve.
        Do("call MainMenuManager.ClickUICraft true", "call UICraftManager.ButtonSelectTypeCraft", "call UICraftManager.ButtonShowListItem 1");
        UICraftManager ui = Find<UICraftManager>();
        Do("call UICraftManager.ButtonClickItemInventory 0", "call UICraftManager.ButtonCraftItem");
        BaseItem sword = Wire.Get<BaseItem>(ui, "curItemPowerUp");
        // Slot 0 is clicked four times to add four materials to the sword chosen for power-up.
        Do(Enumerable.Repeat("call UICraftManager.ButtonClickItemInventory 0", 4).ToArray());
        // four level-1 materials make level 2, at the price of level 1
        Assert.Equal("+2 IRON SWORD", Text(ui, "txtNameItemPowerUp"));
        Do("call UICraftManager.ButtonPowerUpItem");
        Assert.Equal("NOT ENOUGH COINS", PopUp);
        // The price of going from level 1 to 2 is priceUpgradeLevel[0], so adding exactly that
        // leaves 0 coins after the power-up.
        PlayerProfile.AddCoin((int)GameData.expUpgrade.priceUpgradeLevel[0]);
        // Waits out the power-up animation before the level is read.
        Do("call UICraftManager.ButtonPowerUpItem", "wait 2.5");
        Assert.Equal(2, sword.level);
        Assert.Equal(0, PlayerProfile.GetCoin());
        Assert.Equal(5, items.listSwords.listSwords.Count);

        // evolve with three materials of the same star and a hammer: a sure success
        Do("call UICraftManager.ButtonSelectTypeCraft", "call UICraftManager.ButtonClickItemInventory 0", "call UICraftManager.ButtonCraftItem",
            "call UICraftManager.ButtonEvolve");
        // Evolving without materials is refused before coins are checked.
        Assert.Equal("NOT ENOUGH MATERIAL", PopUp);
        BaseItem evolving = Wire.Get<BaseItem>(ui, "curItemEvolve");
        Do(Enumerable.Repeat("call UICraftManager.ButtonClickItemInventory 0", 3).ToArray());
        // Hammer 0 is picked after three materials; coins are still missing, so evolve is refused
        // again.
        Do("call UICraftManager.ButtonClickHammer 0", "call UICraftManager.ButtonEvolve");
        Assert.Equal("NOT ENOUGH COINS", PopUp);
        PlayerProfile.AddCoin((int)GameData.expUpgrade.priceUpgradeStar[0]);
        PlayerProfile.AddGem(10);
        Do("call UICraftManager.ButtonEvolve");
        // With coins and gems paid in, evolve asks for confirmation instead of starting.
        Assert.True(Go(ui, "popupConfirmEvolve").activeSelf);
        Do("call UICraftManager.ButtonOKStartEvolve", "wait 6");
        Assert.True(Go(ui, "popUpSuccess").activeSelf);
        Assert.Equal(1, evolving.star);
        // Coins and gems both reach 0, so evolving takes priceUpgradeStar[0] coins and the 10 gems
        // given for the hammer.
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerProfile.GetCoin(), PlayerProfile.GetGem() });
        // The three materials are used up along with the evolve, leaving two of the five swords.
        Assert.Equal(2, items.listSwords.listSwords.Count);

        // a 4-star sword evolved to the top star: the evolve panel empties, with no error
        for (int i = 0; i < 4; i++)
            items.AddSword(Prefab("Sword", 1, 4), 1, 0);
        BaseItem[] swords = items.listSwords.listSwords.Where(s => s.star == 4).ToArray();
        // Finds the slot showing a given item, since slot order does not follow the order the
        // items were added; Array.FindIndex gives -1 when no slot shows it.
        string Slot(BaseItem item) => "call UICraftManager.ButtonClickItemInventory " + Array.FindIndex(Wire.Get<Transform[]>(ui, "listSlots"), s => s.GetComponent<UIItemInventory>().item == item);
        // Clears the item chosen for the earlier evolve so a 4-star sword can take its place.
        Do("call UICraftManager.ButtonUnEvolveItem");
        Do(Slot(swords[0]), "call UICraftManager.ButtonCraftItem");
        foreach (BaseItem material in swords.Skip(1))
            Do(Slot(material));
        // A rate of 100 at star index 4 makes this evolve succeed, so the test does not depend on
        // chance.
        swords[0].rateUpgradeFake[4] = 100;
        PlayerProfile.AddCoin((int)GameData.expUpgrade.priceUpgradeStar[4]);
        Do("call UICraftManager.ButtonEvolve", "call UICraftManager.ButtonOKStartEvolve", "wait 6");
        Assert.Equal(5, swords[0].star);
        // A star-5 result leaves the evolve content panel hidden.
        Assert.False(Go(ui, "uiContentEvolve").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void NewItemsDrawTheirOptionsFromTheTables()
    {
        ToMenu();
        Item ring = Prefab("Ring", 2, 1);
        // With all weight on the third entry, each ring gets one or two non-zero options; with all
        // weight on the first entry below, every option stays 0.
        ConstManager.ITEM_RATE_OPTION = new[] { 0, 0, 1, 0 };
        for (int n = 0; n < 50; n++)
        {
            Option[] options = ItemsManager.instance.CreateRing(ring).options.Where(o => o.value != 0).ToArray();
            Assert.InRange(options.Length, 1, 2);
            foreach (Option o in options)
            {
                // Options of a color-2 item come from options[2], and each option's index picks
                // its config row there.
                OptionData data = GameData.options[2].optionConfigs[o.index];
                Assert.Equal((data.name, data.unit), (o.name, o.unit));
                // A drawn value lies between the config's minimum and maximum, each shifted by
                // valueUpgrade.
                Assert.InRange(o.value, data.minValue + data.valueUpgrade, data.maxValue + data.valueUpgrade);
            }
        }
        ConstManager.ITEM_RATE_OPTION = new[] { 1, 0, 0, 0 };
        Assert.All(ItemsManager.instance.CreateRing(ring).options, o => Assert.Equal(0f, o.value));
    }

    [Fact]
    public void MapSelectInfoAndFight()
    {
        ToMenu();
        SelectMapPanel panel = SelectMapPanel.instance;
        // Map 0 is set as cleared with two stars and map 1 as open; the map-select screen shows
        // these through fixed child positions of each map entry.
        GamePlayManager.listMaps.listMaps[0].state = 3;
        GamePlayManager.listMaps.listMaps[0].star = 2;
        GamePlayManager.listMaps.listMaps[1].state = 1;
        // The 1.1-second wait covers the transition into map select.
        Do("call MainMenuManager.ClickPlayAdventure", "wait 1.1");
        Assert.True(Go(panel, "canvasSelect").activeSelf);
        SelectMapManager maps = Find<SelectMapManager>();
        Transform[] map = Wire.Get<Transform[]>(maps, "maps");
        Assert.True(map[0].GetChild(2).gameObject.activeSelf && map[0].GetChild(3).GetChild(1).GetChild(1).gameObject.activeSelf);
        Assert.True(map[1].GetChild(0).gameObject.activeSelf && map[2].GetChild(1).gameObject.activeSelf);

        GameObject[] panels = Wire.Get<GameObject[]>(panel, "listPanel");
        Do("call SelectMapPanel.ClickNext");
        Assert.True(panels[1].activeSelf && !panels[0].activeSelf);
        // map 3's four enemies, then map 1's one
        GamePlayManager.listMaps.listMaps[2].state = 1;
        Do("call SelectMapPanel.ClickBack", "call SelectMapManager.SelectMap 2", "call InforMapManager.CanCel", "call SelectMapManager.SelectMap 0");
        InforMapManager infor = Find<InforMapManager>();
        Assert.Equal(MapDetail.instance.mapName, Text(infor, "mapName"));
        // Child 1 of goldStar is lit for the two stars set on map 0.
        Assert.True(Wire.Get<Transform>(infor, "goldStar").GetChild(1).gameObject.activeSelf);
        // map 1's one enemy and four drops
        Assert.Equal(new[] { 1, 4 }, new[] { "listImgEnemies", "listImgItems" }.Select(f => Wire.Get<Image[]>(infor, f).Count(i => i.gameObject.activeSelf)));
        Do("call InforMapManager.CanCel");
        Assert.False(infor.gameObject.activeSelf);

        Do("call SelectMapManager.SelectMap 1", "call InforMapManager.Fight", "wait 1.5");
        // The fight takes 10 of the 100 stamina and loads the GamePlay scene after the 1.5-second
        // wait.
        Assert.Equal(90, PlayerProfile.GetStamina());
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MapRulesLockedStaminaFullInventoryAndBack()
    {
        ToMenu();
        Do("call MainMenuManager.ClickPlayAdventure", "wait 1.1", "call SelectMapManager.SelectMap 1");
        SelectMapPanel panel = SelectMapPanel.instance;
        // Map 2 is still locked on a fresh profile, so selecting it opens no info panel.
        Assert.False(Go(panel, "canvasInfor").activeSelf);

        // Five stamina is less than the 10 a fight takes.
        PlayerProfile.AddStamina(-95);
        Do("call SelectMapManager.SelectMap 0", "call InforMapManager.Fight");
        Assert.Equal("NOT ENOUGH STAMINA, GET STAMINA FREE IN SHOP", PopUp);
        // Stamina later reads 100, not 105, so the sum is held at 100.
        PlayerProfile.AddStamina(100);

        // three free slots or fewer: the warning once, then the fight; a full inventory takes nothing more
        PlayerPrefs.SetInt("slotasgfd", Hash.En(3));
        for (int i = 0; i < 4; i++)
            ItemsManager.instance.AddArmor(Prefab("Armor", 0, 0));
        Assert.Equal(3, ItemsManager.instance.listArmors.listArmors.Count);
        InforMapManager infor = Find<InforMapManager>();
        Do("call InforMapManager.Fight");
        Assert.True(Go(infor, "uiFullSlot").activeSelf);
        // The full-inventory warning stops the fight, so no stamina is spent.
        Assert.Equal(100, PlayerProfile.GetStamina());

        int shown = Ads.InterstitialCount;
        Do("call InforMapManager.CanCel", "call SelectMapManager.Back");
        // Going back from map select shows one interstitial ad.
        Assert.Equal(shown + 1, Ads.InterstitialCount);
        Assert.False(Go(panel, "canvasSelect").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void TutorialLeadsStepByStepAndSkipEndsIt()
    {
        ToMenu(true);
        TutorialManager tutorial = TutorialManager.Instance;
        // With the tutorial kept, only its first step is shown on the menu.
        Assert.Equal(new[] { true, false }, tutorial.tutorials.Take(2).Select(t => t.gameObject.activeSelf));
        Do("call ClickButtonTutorial.ButtonClickAdventure", "wait 1.1");
        Assert.True(Go(SelectMapPanel.instance, "canvasSelect").activeSelf);
        Assert.True(tutorial.tutorials[1].gameObject.activeSelf && !tutorial.tutorials[0].gameObject.activeSelf);
        Do("call ClickButtonTutorial.ButtonClickSelectMap1");
        Assert.True(Go(SelectMapPanel.instance, "canvasInfor").activeSelf);
        Do("call ClickButtonTutorial.ButtonClickFight", "wait 1.5");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        // On entering GamePlay the tutorial's parent object is hidden; after 2.5 more seconds step
        // 3 shows inside the game.
        Assert.False(tutorial.transform.parent.gameObject.activeSelf);
        Do("wait 2.5");
        Assert.True(tutorial.tutorials[3].gameObject.activeInHierarchy);
        Do("call TutorialManager.ButtonSkipTutorial");
        // Skipping removes the tutorial instance.
        Assert.True(TutorialManager.Instance == null);

        Restart();
        // The second start, on the same save folder, goes through LoadScene, and no tutorial comes
        // back, so the skip was saved.
        Do("wait 1.1", "call TapToStart.LoadScene", "wait 2");
        Assert.True(TutorialManager.Instance == null);
    }
}
