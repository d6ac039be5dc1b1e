using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

// The MainMenu's shop-side panels as the scene holds them: shop (with the free chest), combo sale, spin,
// login 7 days, video rewards and settings, wired to each other and to MainMenuManager, with the shop's data.
public static class MenuShop
{
    static readonly string[] Types = { "Sword", "Armor", "Ring", "Pendant" };

    public static void Build(Transform canvas, MainMenuManager menu)
    {
        Wire.Set(menu, "uiShop", BuildShop(canvas));
        BuildComboSale(canvas);
        Wire.Set(menu, "uiSpin", BuildSpin(canvas).gameObject);
        Wire.Set(menu, "uiLogin7Day", BuildLogin7Day(canvas).gameObject);
        Wire.Set(menu, "uiReward", BuildReward(canvas).gameObject);
        BuildSetting(canvas);
    }

    // UIShopManager stays on an active sub-canvas (its panels and popups): chests from spin, login and videos
    // reach it while the shop is closed.
    static GameObject BuildShop(Transform canvas)
    {
        UIShopManager shop = Wire.Add<UIShopManager>("UIShopManager", canvas);
        shop.gameObject.AddComponent<Canvas>();
        Transform uiShop = Wire.Go("UIShop", shop.transform, false).transform;
        Transform uiMain = Wire.Go("Main", uiShop).transform;
        Wire.Set(shop, "uiMain", uiMain);
        Wire.Set(shop, "uiBack", Wire.Go("Back", uiShop).transform);
        Wire.Set(shop, "anim", uiShop.gameObject.AddComponent<Animator>());

        // tabs: 0 coin chests (with the free chest), 1 gem chests (with the 10 videos), 2 stamina, 3 gems, 4 coins
        string[] tabs = { "CoinChest", "GemChest", "Stamina", "Gem", "Coin" };
        Transform[] buttonType = new Transform[tabs.Length];
        GameObject[] listPacks = new GameObject[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            buttonType[i] = Wire.Go("Button" + tabs[i], uiMain).transform;
            Wire.Go("Selected", buttonType[i], i == 0);
            listPacks[i] = Wire.Go("Pack" + tabs[i], uiMain, i == 0);
        }
        Wire.Set(shop, "buttonType", buttonType);
        Wire.Set(shop, "listPacks", listPacks);
        Scenes.Part<Text>(shop, "txtCountWatchVideo", listPacks[1].transform);
        Scenes.Label(Scenes.Panel(shop, "popUp_fullSlot", "PopUpFullSlot", shop.transform), "YOUR INVENTORY IS FULL!");
        Scenes.Label(Scenes.Panel(shop, "popUpConfirmBuy", "PopUpConfirmBuy", shop.transform), "OPEN THE CHEST?");

        UIOpenCoinChestFree free = Wire.Add<UIOpenCoinChestFree>("UIOpenCoinChestFree", listPacks[0].transform);
        Wire.Set(free, "shop", shop);
        Wire.Fill(free);
        Wire.Set(shop, "openChessFree", free);

        // the opened chest shows over every panel: slots 0-2 for three items, 1 for one, 3-4 for two
        GameObject chestAnim = Wire.Go("ChestAnim", shop.transform, false);
        Wire.Set(shop, "chestAnim", chestAnim);
        Wire.Set(shop, "chestAnimator", Wire.Add<SkeletonAnimator>("Chest", chestAnim.transform));
        Scenes.Parts<GameObject>(shop, "listChestSlot", "ChestSlot", 5, chestAnim.transform);

        Wire.Set(shop, "packStamina", new[]
        {
            new PackStamina { priceGem = 20, staminaRecive = 20 },
            new PackStamina { priceGem = 45, staminaRecive = 50 },
            new PackStamina { priceGem = 80, staminaRecive = 100 }
        });
        Wire.Set(shop, "packCoins", new[]
        {
            new PackCoin { priceGem = 50, coinRecive = 5000 },
            new PackCoin { priceGem = 200, coinRecive = 22000 },
            new PackCoin { priceGem = 500, coinRecive = 60000 }
        });
        // store products 0-4
        Wire.Set(shop, "packGems", new[]
        {
            new PackGem { gemRecive = 100 },
            new PackGem { gemRecive = 550 },
            new PackGem { gemRecive = 1200 },
            new PackGem { gemRecive = 2500 },
            new PackGem { gemRecive = 6500 }
        });
        // six packs each: the free chest opens coin chest 0, spin and login coin chests 1, 3, 5, and spin, login and
        // the ten videos gem chests 0, 2, 4
        int[] countChest = { 1, 1, 3, 3, 5, 5 };
        PackItemCoin[] packCoinChest = new PackItemCoin[6];
        PackItemGem[] packGemChest = new PackItemGem[6];
        for (int i = 0; i < 6; i++)
        {
            packCoinChest[i] = new PackItemCoin { price = 2000 * countChest[i] * (1 + i % 2), countChest = countChest[i], items = Items(1, 1), skinNameChest = "chest_coin_" + (i % 2 + 1) };
            packGemChest[i] = new PackItemGem { price = 100 * countChest[i] * (1 + i % 2), countChest = countChest[i], items = Items(3, 2), skinNameChest = "chest_gem_" + (i % 2 + 1) };
        }
        Wire.Set(shop, "packCoinChest", packCoinChest);
        Wire.Set(shop, "packGemChest", packGemChest);
        Wire.Fill(shop);
        return uiShop.gameObject;
    }

    // every type's item prefab of a color, stars 0..maxStar; the higher the star the rarer
    static ItemShop[] Items(int color, int maxStar)
    {
        List<ItemShop> items = new List<ItemShop>();
        foreach (string type in Types)
            for (int star = 0; star <= maxStar; star++)
                items.Add(new ItemShop { item = Resources.Load<GameObject>("Item/" + type + "/" + type + "_" + color + "_" + star), rate = maxStar + 1 - star });
        return items.ToArray();
    }

    // The combo sale popup: no code opens it (a button does), its close button calls UIShopClose.Close.
    static void BuildComboSale(Transform canvas)
    {
        UIShopComboSale sale = Wire.Add<UIShopComboSale>("UIShopComboSale", canvas);
        sale.gameObject.AddComponent<UIShopClose>();
        Scenes.Label(Scenes.Panel(sale, "popUpFullSlot", "PopUpFullSlot", sale.transform), "YOUR INVENTORY IS FULL!");
    }

    static UISpinController BuildSpin(Transform canvas)
    {
        UISpinController spin = Wire.Add<UISpinController>("UISpin", canvas, false);
        Wire.Set(spin, "angleRotate", 1800);
        Wire.Set(spin, "timeRotate", 3f);
        Wire.Set(spin, "priceCoin", 5000);
        // 12 sectors: coin, gem, coin chest, coin, gem, gem chest, coin, coin, coin chest, gem, coin, gem chest
        Wire.Set(spin, "valueReward", new[] { 1000, 10, 1, 2000, 20, 1, 500, 3000, 1, 50, 5000, 1 });
        Wire.Set(spin, "rateReward", new[] { 15, 12, 6, 12, 8, 3, 15, 10, 6, 4, 6, 3 });
        Scenes.Parts<Sprite>(spin, "listImgReward", "ImgReward", 4, spin.transform);
        GameObject popupReward = Scenes.Panel(spin, "popupReward", "PopupReward", spin.transform);
        Scenes.Part<Image>(spin, "imgReward", popupReward.transform);
        Scenes.Part<Text>(spin, "txtValueReward", popupReward.transform);
        Scenes.Part<Animator>(spin, "cursorAnim", spin.transform, false);
        Wire.Fill(spin);
        return spin;
    }

    static UILogin7Day BuildLogin7Day(Transform canvas)
    {
        UILogin7Day login = Wire.Add<UILogin7Day>("UILogin7Day", canvas, false);
        GameObject list1 = Scenes.Panel(login, "uiList1", "List1", login.transform, true);
        GameObject list2 = Scenes.Panel(login, "uiList2", "List2", login.transform);
        // a day: 0 ready glow, 1 icon, 2 frame whose child 2 is the claimed mark
        Transform[] days = new Transform[14];
        for (int i = 0; i < 14; i++)
        {
            days[i] = Wire.Go("Day" + (i + 1), (i < 7 ? list1 : list2).transform).transform;
            Wire.Go("Ready", days[i], false);
            Wire.Go("Icon", days[i]);
            Transform frame = Wire.Go("Frame", days[i]).transform;
            Wire.Go("Value", frame);
            Wire.Go("Name", frame);
            Wire.Go("Claimed", frame, false);
        }
        Wire.Set(login, "listUIReward", days);
        Scenes.Panel(login, "btnDisableClaim", "BtnDisableClaim", login.transform);
        Wire.Fill(login);
        return login;
    }

    // four video rewards: coin, gem, skill point, stamina
    static UIRewardManager BuildReward(Transform canvas)
    {
        UIRewardManager reward = Wire.Add<UIRewardManager>("UIReward", canvas, false);
        Scenes.Parts<GameObject>(reward, "buttonEnable", "ButtonEnable", 4, reward.transform);
        Scenes.Parts<Text>(reward, "txtTime", "TxtTime", 4, reward.transform);
        Scenes.Parts<Text>(reward, "txtValue", "TxtValue", 4, reward.transform);
        Wire.Fill(reward);
        return reward;
    }

    // UISettingManager opens its own setting and rate panels.
    static void BuildSetting(Transform canvas)
    {
        UISettingManager setting = Wire.Add<UISettingManager>("UISettingManager", canvas);
        setting.gameObject.AddComponent<Canvas>();
        GameObject settingPanel = Scenes.Panel(setting, "setting", "Setting", setting.transform);
        GameObject ratePanel = Scenes.Panel(setting, "rateGame", "RateGame", setting.transform);
        Listeners.ValueChanged[Scenes.Part<Slider>(setting, "music", settingPanel.transform)] = setting.SetLoudnessMusic;
        Listeners.ValueChanged[Scenes.Part<Slider>(setting, "sound", settingPanel.transform)] = setting.SetLoudnessSound;
        Scenes.Parts<Image>(setting, "star", "Star", 5, ratePanel.transform);
        Wire.Set(setting, "sourceMusic", setting.gameObject.AddComponent<AudioSource>());
        Wire.Fill(setting);
    }
}
