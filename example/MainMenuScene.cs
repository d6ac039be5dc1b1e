/*
 * Builds the MainMenu scene in code and registers the tutorial prefab. Build creates the camera,
 * MainMenuManager, PlayerStats and the menu player model. It then makes a canvas whose panels come
 * from the helper builders here and from MenuShop.Build, and stores them in the manager's fields
 * by name. Each builder sets a component's fields first and calls Wire.Fill on it last. The map
 * select is then built as its own root object with the 30 maps from Maps.Build, and the ad and
 * store service objects are added last. RegisterTutorial is separate: it builds the tutorial
 * canvas and registers it under "UI/Tutorial".
 */
using UnityEngine;
using UnityEngine.UI;

// Scene "MainMenu": the header (MainMenuManager), the player model, the skill, inventory and craft panels, the
// shop-side panels (MenuShop), the map select (SelectMapPanel, kept for the whole game) and the ad and store
// services. Panels the game opens with SetActive(true) start inactive.
public static class MainMenuScene
{
    /// <summary>
    /// The order matters: Skills builds one button per entry, and only index 0 ("Dash") gets its
    /// Selected mark active.
    /// </summary>
    static readonly string[] SkillNames = { "Dash", "Skill1", "Skill2", "Skill3" };
    /// <summary>
    /// Skills builds one button per entry with no selected mark; the loop count of 3 matches this
    /// length.
    /// </summary>
    static readonly string[] PassiveNames = { "Crit", "Block", "LifeSteal" };

    public static void Build()
    {
        // The "MainCamera" tag is the one Unity's Camera.main looks up.
        Camera camera = Wire.Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";

        MainMenuManager menu = Wire.Add<MainMenuManager>("MainMenuManager");
        menu.passiveData = GameData.passiveUpgrade;

        Wire.Add<PlayerStats>("PlayerStats");
        // This is the model shown in the menu itself, at the scene root. Inventory is handed this
        // same object as playerModelMenu and builds a second model of its own.
        PlayerMenu model = PlayerModel("PlayerMenu", null);

        GameObject canvas = Wire.Go("Canvas");
        canvas.AddComponent<Canvas>();
        Transform ct = canvas.transform;
        // Both red dots are made with the false flag that the header comment gives to objects the
        // game switches on later.
        Wire.Set(menu, "listRedDotButton", new[] { Wire.Go("RedDotInventory", ct, false), Wire.Go("RedDotSkill", ct, false) });
        // The skill, inventory and craft managers are stored as their GameObjects, not as
        // components.
        Wire.Set(menu, "uiSkill", Skills(ct).gameObject);
        Wire.Set(menu, "uiInventory", Inventory(ct, model).gameObject);
        Wire.Set(menu, "uiCraft", Craft(ct).gameObject);
        Scenes.Label(Scenes.Panel(menu, "uiConfirmExit", "ConfirmExit", ct), "DO YOU WANT TO EXIT THE GAME?");
        Scenes.Label(Scenes.Panel(menu, "noInternetPopup", "NoInternet", ct), "NO INTERNET CONNECTION!");
        // The notification popup gets two Text children, NotiTitle and NotiContent.
        GameObject noti = Scenes.Panel(menu, "popupNoti", "PopupNoti", ct);
        Wire.Add<Text>("NotiTitle", noti.transform);
        Wire.Add<Text>("NotiContent", noti.transform);
        // MenuShop.Build also writes uiShop, uiSpin, uiLogin7Day and uiReward on the manager, so
        // it runs before Wire.Fill(menu).
        MenuShop.Build(ct, menu);
        Wire.Fill(menu);

        // The map select is not placed under this canvas; SelectMap makes it a root object with
        // its own Canvas.
        SelectMap();

        Wire.Add<RewardedManager>("RewardedManager");
        Wire.Add<IAPControl>("IAPControl");
        Wire.Add<FullAdsManager>("FullAdsManager");
    }

    // The 3D model (in the menu and in the inventory): swords by colour, one armor set of meshes.
    static PlayerMenu PlayerModel(string name, Transform parent)
    {
        PlayerMenu model = Wire.Add<PlayerMenu>(name, parent);
        Transform mt = model.transform;
        // There is one sword per colour, so the count follows GameData.ColorNames.Length.
        Scenes.Parts<Transform>(model, "listSwordObj", "Sword", GameData.ColorNames.Length, mt);
        // Six armor textures and one eyes texture are created under the model.
        Scenes.Parts<Texture>(model, "listTextureArmor", "TextureArmor", 6, mt);
        Scenes.Parts<Texture>(model, "listTextureEyes", "TextureEyes", 1, mt);
        // A single mesh set groups the Body and Helmet objects.
        ListSetMesh set = new ListSetMesh();
        set.meshs = new[] { Wire.Go("Body", mt), Wire.Go("Helmet", mt) };
        Wire.Set(model, "listSetMeshes", new[] { set });
        Wire.Fill(model);
        return model;
    }

    static UISkillManager Skills(Transform canvas)
    {
        UISkillManager ui = Wire.Add<UISkillManager>("UISkill", canvas, false);
        Transform t = ui.transform;
        // a skill button: 0 icon, 1 frame, 2 selected mark, 3 level text
        Transform[] skills = new Transform[4];
        for (int i = 0; i < 4; i++)
            skills[i] = SkillButton(SkillNames[i], t, i == 0);
        Wire.Set(ui, "skills", skills);
        Transform[] passives = new Transform[3];
        for (int i = 0; i < 3; i++)
            passives[i] = SkillButton(PassiveNames[i], t, false);
        Wire.Set(ui, "passives", passives);
        // The 20 level images sit under a Levels child rather than directly on the panel.
        Scenes.Parts<Image>(ui, "listLevelUpgrade", "Level", 20, Wire.Go("Levels", t).transform);
        ui.data = GameData.player;
        Wire.Fill(ui);
        return ui;
    }

    static Transform SkillButton(string name, Transform parent, bool selected)
    {
        Transform button = Wire.Go(name, parent).transform;
        Wire.Go("Icon", button);
        Wire.Go("Frame", button);
        Wire.Go("Selected", button, selected);
        Wire.Add<Text>(name + "Level", button);
        return button;
    }

    static UIInventoryManager Inventory(Transform canvas, PlayerMenu modelMenu)
    {
        UIInventoryManager ui = Wire.Add<UIInventoryManager>("UIInventory", canvas, false);
        Transform t = ui.transform;
        Wire.Set(ui, "playerModelMenu", modelMenu);
        Wire.Set(ui, "playerModelInven", PlayerModel("PlayerModel", t));
        ui.player = GameData.player;
        // Both selection fields start as new BaseItem objects, so they are not null before
        // anything is picked.
        Wire.Set(ui, "curSelectedItemCharacter", new BaseItem());
        Wire.Set(ui, "curSelectedItemInventory", new BaseItem());
        // equipped: 0 icon, 1 stars, 2 lock (ring and pendant)
        Scenes.Parts<Transform>(ui, "listUISelectedItem", "Equipped", 4, t);
        Slots(ui, t);

        Transform dt = ItemDetail(ui, "popUpItemInventory", "ItemDetail", t, "");
        Scenes.Part<Transform>(ui, "arrowCompare", dt);
        Scenes.Part<Text>(ui, "valueCompare", dt);

        ItemDetail(ui, "popUpItemCharacter", "EquippedDetail", t, "2");

        Scenes.Label(Scenes.Panel(ui, "popup_openSlot", "OpenAllSlots", t), "OPEN ALL 60 SLOTS?");
        Wire.Fill(ui);
        return ui;
    }

    // an item's detail popup (the chosen item in the inventory and the craft panel, the equipped one with
    // fields ending in 2)
    static Transform ItemDetail(Component ui, string field, string name, Transform parent, string suffix)
    {
        Transform dt = Scenes.Panel(ui, field, name, parent).transform;
        Scenes.Part<Transform>(ui, "avatar" + suffix, dt);
        Scenes.Part<Text>(ui, "itemName" + suffix, dt);
        Scenes.Part<Text>(ui, "itemLevel" + suffix, dt);
        Scenes.Part<Text>(ui, "itemValueBase" + suffix, dt);
        Scenes.Part<Text>(ui, "itemOptions" + suffix, dt);
        // The lock button starts inactive and carries the "LOCKED" label, while the unlock button
        // starts active.
        Scenes.Label(Scenes.Part<GameObject>(ui, "buttonLock" + suffix, dt, false), "LOCKED");
        Scenes.Part<GameObject>(ui, "buttonUnLock" + suffix, dt);
        return dt;
    }

    // 60 inventory slots (0 icon, 1 stars, 2 new mark, 3 lock with its open button) and the 5 type tabs
    static void Slots(Component ui, Transform parent)
    {
        Transform grid = Wire.Go("Slots", parent).transform;
        // Slots are named Slot1 to Slot60 (i + 1), and each starts with its own new BaseItem.
        Transform[] slots = new Transform[60];
        for (int i = 0; i < 60; i++)
        {
            UIItemInventory slot = Wire.Add<UIItemInventory>("Slot" + (i + 1), grid);
            slot.item = new BaseItem();
            slots[i] = slot.transform;
        }
        Wire.Set(ui, "listSlots", slots);
        // The five type tabs and the slot-count text are children of the panel itself, not of the
        // Slots grid.
        Scenes.Parts<GameObject>(ui, "listSelectType", "Type", 5, parent);
        Scenes.Part<Text>(ui, "textSlots", parent);
    }

    static UICraftManager Craft(Transform canvas)
    {
        // Craft reuses Slots and ItemDetail with the empty suffix, so UICraftManager gets the same
        // field names (listSlots, avatar, itemName) as the inventory.
        UICraftManager ui = Wire.Add<UICraftManager>("UICraft", canvas, false);
        Transform t = ui.transform;
        Wire.Set(ui, "curSelectedItemInventory", new BaseItem());
        Slots(ui, t);
        Scenes.Part<Text>(ui, "txtCostCoin", t);
        Scenes.Part<Text>(ui, "txtCostGem", Wire.Go("GemCost", t).transform);
        Scenes.Part<GameObject>(ui, "btnDisSelectPowerUp", t);
        // The power-up deselect button starts active, and the evolve one starts inactive.
        Scenes.Part<GameObject>(ui, "btnDisSelectEvolve", t, false);

        ItemDetail(ui, "popUpItemInventory", "ItemDetail", t, "");
        Scenes.Label(Scenes.Panel(ui, "popup_openSlot", "OpenAllSlots", t), "OPEN ALL 60 SLOTS?");

        // power up: the item, its exp, 10 material slots (0 icon, 1 stars, 2 effect)
        Transform powerUp = Scenes.Panel(ui, "uiPowerUp", "PowerUp", t).transform;
        Scenes.Part<GameObject>(ui, "imgItemPowerUp", powerUp, false);
        Scenes.Part<Text>(ui, "txtNameItemPowerUp", powerUp);
        Scenes.Part<Text>(ui, "txtExpItemPowerUp", powerUp);
        Scenes.Part<Image>(ui, "imgExpItemPowerUp", powerUp);
        Scenes.Part<GameObject>(ui, "FxMainPowerUp", powerUp, false);
        // Ten material slots are created for power up; evolve gets only three.
        Scenes.Parts<Transform>(ui, "listSlolMaterialPowerUp", "MaterialPowerUp", 10, powerUp);

        // evolve: the item, 3 material slots, the star change, hammers and the popups
        Transform evolve = Scenes.Panel(ui, "uiEvolve", "Evolve", t, true).transform;
        Scenes.Part<GameObject>(ui, "imgItemEvolve", evolve, false);
        Scenes.Parts<Transform>(ui, "listSlolMaterialEvolve", "MaterialEvolve", 3, evolve);
        // The level, value and rate texts belong to ContentEvolve, which is nested inside the
        // evolve panel.
        Transform content = Scenes.Panel(ui, "uiContentEvolve", "ContentEvolve", evolve).transform;
        Scenes.Part<Transform>(ui, "tranStarEvolve", content);
        Scenes.Part<Text>(ui, "txtLevelBeforeEvolve", content);
        Scenes.Part<Text>(ui, "txtLevelAfterEvolve", content);
        Scenes.Part<Text>(ui, "txtValueBeforeEvolve", content);
        Scenes.Part<Text>(ui, "txtValueAfterEvolve", content);
        Scenes.Part<Text>(ui, "txtNameValueEvolve", content);
        Scenes.Part<Text>(ui, "txtRateEvolve", content);
        Scenes.Part<Text>(ui, "txtRateHammer", content);
        Scenes.Parts<GameObject>(ui, "listCheckHammer", "HammerChecked", 3, evolve);
        // The array is read back from the field that Parts just set, and every hammer check is
        // switched off.
        foreach (GameObject check in Wire.Get<GameObject[]>(ui, "listCheckHammer"))
            check.SetActive(false);
        // The hammers pair rateUp with cost: 10 for 10, 20 for 30 and 30 for 60.
        Wire.Set(ui, "hammer", new[] { Hammer(10, 10), Hammer(20, 30), Hammer(30, 60) });
        Scenes.Part<GameObject>(ui, "FxMainEvolve", evolve, false);
        Scenes.Label(Scenes.Panel(ui, "popupConfirmEvolve", "ConfirmEvolve", evolve), "EVOLVE THIS ITEM?");
        Scenes.Label(Scenes.Panel(ui, "popUpFailed", "EvolveFailed", evolve), "EVOLVE FAILED!");
        GameObject success = Scenes.Panel(ui, "popUpSuccess", "EvolveSuccess", evolve);
        Scenes.Label(Wire.Go("Title", success.transform), "EVOLVE SUCCESS!");
        // The success popup carries its own UIEvolveSuccess, which is filled on its own. The craft
        // manager is filled last, after all its fields are set.
        Wire.Fill(success.AddComponent<UIEvolveSuccess>());
        Wire.Fill(ui);
        return ui;
    }

    static Hammer Hammer(int rateUp, int cost)
    {
        Hammer hammer = new Hammer();
        hammer.rateUp = rateUp;
        hammer.cost = cost;
        return hammer;
    }

    // SelectMapPanel (kept for the whole game): the map select with 2 panels of 15 maps and one to come, the map info, the maps.
    static void SelectMap()
    {
        // SelectMapPanel has no parent and gets its own Canvas and AudioSource.
        SelectMapPanel panel = Wire.Add<SelectMapPanel>("SelectMapPanel");
        panel.gameObject.AddComponent<Canvas>();
        panel.gameObject.AddComponent<AudioSource>();
        Transform pt = panel.transform;
        Transform select = Scenes.Panel(panel, "canvasSelect", "SelectMap", pt).transform;
        Scenes.Label(Scenes.Panel(panel, "arrowBack", "ArrowBack", select, true), "<");
        Scenes.Label(Scenes.Panel(panel, "arrowNext", "ArrowNext", select, true), ">");
        // Slot 0 holds maps 1-15 and slot 1 holds maps 16-30, from MapPanel(0) and MapPanel(1).
        // Slot 2 is the coming-soon panel.
        GameObject[] listPanel = new GameObject[3];
        for (int p = 0; p < 2; p++)
            listPanel[p] = MapPanel(p, select).gameObject;
        // the third panel: the maps still to come (shown once map 28 is passed)
        SelectMapManager soon = Wire.Add<SelectMapManager>("MapPanel3", select, false);
        // The coming-soon panel is given only indexPanel 2; it has no sizeMap, maps or path set.
        Wire.Set(soon, "indexPanel", 2);
        Scenes.Label(Wire.Go("ComingSoon", soon.transform), "COMING SOON");
        Wire.Fill(soon);
        listPanel[2] = soon.gameObject;
        Wire.Set(panel, "listPanel", listPanel);

        // The map info panel starts inactive and is stored on the panel as canvasInfor.
        InforMapManager infor = Wire.Add<InforMapManager>("InforMap", pt, false);
        Wire.Set(panel, "canvasInfor", infor.gameObject);
        Scenes.Parts<Text>(infor, "listTextMission", "Mission", 3, infor.transform);
        Scenes.Label(Scenes.Panel(infor, "uiFullSlot", "FullSlot", infor.transform), "YOUR INVENTORY IS ALMOST FULL!");
        // the 5 enemy image slots start off: the map info switches on those its map uses (it clears the drops itself)
        foreach (Image slot in Scenes.Parts<Image>(infor, "listImgEnemies", "Enemy", 5, infor.transform))
            slot.gameObject.SetActive(false);
        // Unlike the enemy images, the five drop images are left in their created state.
        Scenes.Parts<Image>(infor, "listImgItems", "Drop", 5, infor.transform);
        Wire.Fill(infor);

        // Maps.Build parents its 30 map objects under the panel. The public field is assigned
        // directly, before Wire.Fill(panel).
        panel.listInforMap = Maps.Build(pt);
        Wire.Fill(panel);
    }

    // a map: 0 open, 1 locked, 2 passed, 3 stars (child 1 holds the 3 stars), 4 new-map arrow
    static SelectMapManager MapPanel(int p, Transform parent)
    {
        // p = 0 gives MapPanel1 and p = 1 gives MapPanel2.
        SelectMapManager ui = Wire.Add<SelectMapManager>("MapPanel" + (p + 1), parent, false);
        Wire.Set(ui, "sizeMap", 15);
        Wire.Set(ui, "indexPanel", p);
        Transform[] maps = new Transform[15];
        GameObject[] path = new GameObject[15];
        for (int i = 0; i < 15; i++)
        {
            // Maps are numbered across panels: p = 1, i = 0 gives Map16, and p = 1, i = 14 gives
            // Map30.
            string name = "Map" + (p * 15 + i + 1);
            maps[i] = Wire.Go(name, ui.transform).transform;
            // These three state children share the map's name and are all inactive. Creating them
            // in this order is what makes them children 0, 1 and 2, before Stars (3) and Arrow
            // (4).
            Scenes.Label(Wire.Go(name, maps[i], false), "OPEN");
            Scenes.Label(Wire.Go(name, maps[i], false), "LOCKED");
            Scenes.Label(Wire.Go(name, maps[i], false), "PASSED");
            // Stars gets Background as child 0 and List as child 1, and List holds three inactive
            // Star objects.
            Transform stars = Wire.Go("Stars", maps[i], false).transform;
            Wire.Go("Background", stars);
            Transform list = Wire.Go("List", stars).transform;
            for (int s = 0; s < 3; s++)
                Wire.Go("Star", list, false);
            Wire.Go("Arrow", maps[i], false);
            // The path pieces are siblings of the maps under the panel, named Path1 to Path30 and
            // inactive.
            path[i] = Wire.Go("Path" + (p * 15 + i + 1), ui.transform, false);
        }
        Wire.Set(ui, "maps", maps);
        Wire.Set(ui, "path", path);
        Wire.Fill(ui);
        return ui;
    }

    // The `UI/Tutorial` prefab: a canvas holding the TutorialManager and its 13 steps (0-2 in the menu, 3-8 in
    // the fight, 9-12 back in the menu).
    public static void RegisterTutorial()
    {
        GameObject root = Engine.Prefab("Tutorial");
        GameObject manager = Wire.Go("TutorialManager", root.transform);
        string[] steps =
        {
            "TAP ADVENTURE TO START YOUR JOURNEY", "CHOOSE THE FIRST MAP", "TAP FIGHT",
            "DRAG TO MOVE", "TAP TO ATTACK", "TAP TO DASH", "USE SKILL 1", "USE SKILL 2", "USE SKILL 3",
            "BACK TO THE MAIN MENU", "OPEN YOUR INVENTORY", "CLAIM YOUR DAILY REWARD", "CLOSE THE DAILY REWARD"
        };
        GameObject[] stepObjects = new GameObject[steps.Length];
        for (int i = 0; i < steps.Length; i++)
            stepObjects[i] = Wire.Go("Step" + (i + 1), root.transform, i == 0);
        root.AddComponent<Canvas>();
        TutorialManager tutorial = manager.AddComponent<TutorialManager>();
        for (int i = 0; i < steps.Length; i++)
        {
            ClickButtonTutorial step = stepObjects[i].AddComponent<ClickButtonTutorial>();
            // Each step's order equals its array index, and the same text serves as both its
            // explanation and its label.
            step.order = i;
            step.explanation = steps[i];
            Scenes.Label(stepObjects[i], steps[i]);
            tutorial.tutorials.Add(step);
        }
        // The finished root is registered under the path "UI/Tutorial".
        Resources.Register("UI/Tutorial", root);
    }
}
