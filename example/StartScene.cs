/*
 * Builds the first scene in three parts, in this order. First a LoadingScene object with its own
 * canvas, holding a hidden loading screen (progress bar and tip), a notice panel and a popup. Next
 * an ItemsManager holding the default sword, the item options and configs from GameData and the
 * upgrade exp table, with the SoundManager as its child. Last a separate canvas holding the title
 * parts for TapToStart, given the player data from GameData. Each component's named fields are set
 * before it is passed to Wire.Fill.
 */
using UnityEngine;
using UnityEngine.UI;

// Scene "Start": the title screen (TapToStart) and the singletons kept for the whole game.
public static class StartScene
{
    public static void Build()
    {
        // loading screen, notice and popup: LoadingScene keeps itself (DontDestroyOnLoad)
        LoadingScene loading = Wire.Add<LoadingScene>("LoadingScene");
        loading.gameObject.AddComponent<Canvas>();
        Transform lt = loading.transform;
        // The loading screen starts inactive, while the notice and popup panels come from
        // Scenes.Panel, which also makes them inactive by default.
        loading.loadingScene = Wire.Go("LoadingScreen", lt, false);
        loading.progressBar = Wire.Add<Image>("progressBar", loading.loadingScene.transform);
        Scenes.Part<Text>(loading, "tip", loading.loadingScene.transform);
        GameObject noti = Scenes.Panel(loading, "Noti", "Noti", lt);
        Scenes.Part<Text>(loading, "titleNoti", noti.transform);
        Scenes.Part<Text>(loading, "contentNoti", noti.transform);
        GameObject popUp = Scenes.Panel(loading, "commingSoon", "PopUp", lt);
        Scenes.Part<Text>(loading, "txtComingSoon", popUp.transform);
        Wire.Fill(loading);

        ItemsManager items = Wire.Add<ItemsManager>("ItemsManager");
        Wire.Set(items, "swordDefault", GameData.Item("Sword", 0, 0).GetComponent<Item>());
        // GameData.options and GameData.itemConfigs are read at indexes 0 to 3 in the order sword,
        // armor, ring, pendant.
        Wire.Set(items, "dataSwordOption", GameData.options[0]);
        Wire.Set(items, "dataArmorOption", GameData.options[1]);
        Wire.Set(items, "dataRingOption", GameData.options[2]);
        Wire.Set(items, "dataPendantOption", GameData.options[3]);
        Wire.Set(items, "dataSword", GameData.itemConfigs[0]);
        Wire.Set(items, "dataArmor", GameData.itemConfigs[1]);
        Wire.Set(items, "dataRing", GameData.itemConfigs[2]);
        Wire.Set(items, "dataPendant", GameData.itemConfigs[3]);
        items.expUpgrade = GameData.expUpgrade;

        // the game's sounds, under a kept object so that the fight finds them
        Wire.Fill(Wire.Add<SoundManager>("SoundManager", items.transform));

        // title screen
        GameObject canvas = Wire.Go("Canvas");
        canvas.AddComponent<Canvas>();
        // TapToStart sits on its own root object outside the canvas, but it points at the canvas
        // children built below: the logo, the tap text and the name panel, all of which start
        // hidden.
        TapToStart tap = Wire.Add<TapToStart>("TapToStart");
        Wire.Set(tap, "data", GameData.player);
        tap.logo = Wire.Go("Logo", canvas.transform, false);
        Scenes.Label(tap.logo, "STICKMAN SHADOW");
        tap.tap = Wire.Go("Tap", canvas.transform, false);
        Scenes.Label(tap.tap, "TAP TO START");
        GameObject name = Wire.Go("Name", canvas.transform, false);
        Wire.Set(tap, "name", name);
        Scenes.Label(Wire.Go("NameTitle", name.transform), "ENTER YOUR NAME");
        tap.inputName = Wire.Add<InputField>("InputName", name.transform);
        // The name field starts empty and its warning stays hidden until TapToStart shows it.
        tap.inputName.text = string.Empty;
        tap.warningEmpty = Wire.Go("WarningEmpty", name.transform, false);
        Scenes.Label(tap.warningEmpty, "PLEASE ENTER YOUR NAME!");
        tap.timeAppearLogo = 0.5f;
        tap.timeAppearTap = 1f;
        Wire.Fill(tap);
    }
}
