/*
 * Static tables naming what the scene wiring may reach, keyed by the same strings the builders
 * use. Handlers holds each scene's allowed handler specs, and Buttons maps a spec, optionally with
 * one argument, to the field whose object gates it. ValueChanged keeps slider callbacks keyed by
 * the Slider itself, and Switched lists the objects that clips turn on and off. The GamePlay
 * entries must match what GamePlayScene builds: Switched's names are its Hit and child names, and
 * the panels in Buttons, such as UIPauseGame, UIEndGame, UIFailedGame and BtnNextPanel, are ones
 * its Canvas creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

// What the scenes wire, as a Unity scene holds its buttons' persistent listeners and a clip its events: per scene,
// the handlers that a button's OnClick or a clip's event calls ("Type.Method", then "a-b" for the int argument that
// the buttons pass, or the bool ones: "true|false"), the buttons that the game's code hides, and the objects that the
// blank clips switch.
// A typed `call` or `active` reaches only these (and pointer events, InputField.text and Slider.value).
public static class Listeners
{
    /// <summary>
    /// The keys are scene names, and each entry is "Type.Method", optionally followed by one space
    /// and the argument spec. The ranges follow the built objects: "ToolManager.InitEnemy 0-12"
    /// spans GamePlayScene's thirteen enemies, "UISkillManager.ButtonPassive 0-2" spans GameData's
    /// three passives, and "UIRateGamePlay.ButtonStar 1-5" spans the five rate stars. Index
    /// initializers go through the dictionary's indexer, so a repeated key here or in Buttons
    /// silently replaces the earlier value instead of throwing.
    /// </summary>
    public static readonly Dictionary<string, string[]> Handlers = new Dictionary<string, string[]>
    {
        ["Start"] = new[]
        {
            "TapToStart.GoName", "TapToStart.LoadScene", "LoadingScene.CloseNoti"
        },
        ["MainMenu"] = new[]
        {
            "MainMenuManager.ClickPlayAdventure", "MainMenuManager.ClickUISkill true|false", "MainMenuManager.ClickUIInventory true|false",
            "MainMenuManager.ClickUIShop true|false", "MainMenuManager.ClickUICraft true|false", "MainMenuManager.ClickIconStamina",
            "MainMenuManager.ClickIconCoin", "MainMenuManager.ClickIconGem", "MainMenuManager.ButtonReward true|false",
            "MainMenuManager.ButtonSpin true|false", "MainMenuManager.ButtonLogin7Day true|false", "MainMenuManager.ButtonConfirmExit false",
            "MainMenuManager.ExitGame", "MainMenuManager.CommingSoon", "MainMenuManager.CloseNoti", "MainMenuManager.CloseNoInternet",
            // skills; the panels' close buttons play the close clip, whose end calls Close
            "UISkillManager.ButtonSkill 0-3", "UISkillManager.ButtonPassive 0-2", "UISkillManager.ButtonUpgrade",
            "UISkillManager.CloseAnim", "UISkillManager.Close",
            "UIInventoryManager.ButtonShowListItem 1-5", "UIInventoryManager.ButtonClickItem 1-4",
            "UIInventoryManager.ButtonClickItemInventory 0-59", "UIInventoryManager.ButtonClosePopUpDetail true|false",
            "UIInventoryManager.ButtonClickLockItem true|false", "UIInventoryManager.ButtonEquipItem",
            "UIInventoryManager.ButtonUnEquipItem", "UIInventoryManager.ButtonSellItem", "UIInventoryManager.ButtonCraftItem",
            "UIInventoryManager.ButtonWatchVideoOpenSlotRing", "UIInventoryManager.ButtonWatchVideoOpenSlotPendant",
            "UIInventoryManager.ButtonWatchVideoOpenSlot", "UIInventoryManager.ButtonBuyAllSlot",
            "UIInventoryManager.ButtonCancelBuyAllSlot", "UIInventoryManager.CloseAnim", "UIInventoryManager.Close",
            "UICraftManager.ButtonSelectTypeCraft", "UICraftManager.ButtonShowListItem 1-5",
            "UICraftManager.ButtonClickItemInventory 0-59", "UICraftManager.ButtonClosePopUpDetail", "UICraftManager.ButtonClickLockItem",
            "UICraftManager.ButtonCraftItem", "UICraftManager.ButtonUnCraftItem", "UICraftManager.ButtonUnMaterialPowerUp 0-9",
            "UICraftManager.ButtonPowerUpItem", "UICraftManager.ButtonUnEvolveItem", "UICraftManager.ButtonUnMaterialEvolve 0-2",
            "UICraftManager.ButtonClickHammer 0-2", "UICraftManager.ButtonEvolve", "UICraftManager.ButtonConfirmEvolve false",
            "UICraftManager.ButtonOKStartEvolve", "UICraftManager.ButtonClosePopUpFailed", "UICraftManager.ButtonWatchVideoOpenSlot",
            "UICraftManager.ButtonBuyAllSlot", "UICraftManager.ButtonCancelBuyAllSlot", "UICraftManager.CloseAnim",
            "UICraftManager.Close", "UIEvolveSuccess.CloseThis",
            "UIShopManager.ButtonType 0-4", "UIShopManager.ButtonBuyPackStamina 0-2", "UIShopManager.ButtonWatchVideoStamina",
            "UIShopManager.ButtonBuyPackCoin 0-2", "UIShopManager.ButtonBuyPackGem 0-4", "UIShopManager.ButtonBuyPackCoinChest 0-5",
            "UIShopManager.ButtonBuyPackGemChest 0-5", "UIShopManager.ButtonOKConfirmOpen", "UIShopManager.ButtonOpenPopUpConfirm false",
            "UIShopManager.ClosePopupConfirm", "UIShopManager.ButtonCloseChestAnim", "UIShopManager.ClosePopUpSlot",
            "UIShopManager.ButtonWatch10Video", "UIShopManager.CloseAnim",
            "UIOpenCoinChestFree.ButtonOpenChestFree", "UIOpenCoinChestFree.ButtonWatchVideoFree",
            "UIShopComboSale.ButtonIAP 6-14", "UIShopClose.Close",
            "UISpinController.ButtonStartSpin", "UISpinController.ButtonRewardSpin", "UISpinController.ButtonBuySpinCoin",
            "UISpinController.ButtonFreeSpin", "UISpinController.ButtonWatchVideoFreeSpin", "UISpinController.CloseSpin",
            "UILogin7Day.ButtonClaim", "UIRewardManager.ButtonWatchVideoFree 0-3",
            "UISettingManager.ButtonSetting true|false", "UISettingManager.ButtonRate true|false", "UISettingManager.ButtonStar 1-5",
            "UISettingManager.ButtonPolicy",
            // map select (kept into GamePlay) and the tutorial
            "SelectMapPanel.ClickBack", "SelectMapPanel.ClickNext", "SelectMapManager.SelectMap 0-29", "SelectMapManager.Back",
            "SelectMapManager.CommingSoon", "InforMapManager.Fight", "InforMapManager.CanCel", "InforMapManager.ShowFullSlot false",
            "TutorialManager.ButtonSkipTutorial", "ClickButtonTutorial.ButtonClickAdventure", "ClickButtonTutorial.ButtonClickSelectMap1",
            "ClickButtonTutorial.ButtonClickFight", "ClickButtonTutorial.ClickStepButton", "ClickButtonTutorial.ButtonMainMenu",
            "ClickButtonTutorial.ButtonInventory", "ClickButtonTutorial.ButtonClaimLogin7", "ClickButtonTutorial.ButtonBackLogin7"
        },
        ["GamePlay"] = new[]
        {
            "UIGamePlayManager.ShowPausePanel true|false", "UIGamePlayManager.PauseToGameMenu", "UIGamePlayManager.SoundOn true|false",
            "UIGamePlayManager.MusicOn true|false", "UIGamePlayManager.NextPanelEndGame", "UIGamePlayManager.GameMenu",
            "UIGamePlayManager.ReplayMap", "UIGamePlayManager.NextMap", "UIGamePlayManager.SelectMap",
            "UIGamePlayManager.ButtonRateGame false", "UIGamePlayManager.ShowLevelUp false", "UIGamePlayManager.ShowEndLevel30 false",
            "UIGamePlayManager.ActiveArrow", "UIRateGamePlay.ButtonStar 1-5",
            "UIPlayerController.Attack", "UIPlayerController.Dash", "UIPlayerController.Skill1", "UIPlayerController.Skill2",
            "UIPlayerController.Skill3", "UIPlayerController.ButtonWatchBuffDamage", "UIPlayerController.ButtonWatchBuffArmor",
            "ToolManager.InitEnemy 0-12", "ToolManager.Replay",
            // the player's clip events
            "PlayerController.OutAnimToIdle", "PlayerController.IncCurAttack", "PlayerController.MoveFowardAttack",
            "PlayerController.IncCurSkill1", "PlayerController.CannotGhostSkill2", "PlayerController.CanGhostSkill2",
            "PlayerController.StartCountDownSkill3", "PlayerController.PlaySkill3", "PlayerController.StateEndSkill3",
            "PlayerController.EndSkill3", "PlayerController.SetStateKnockUp", "PlayerController.CameraShakeOnce",
            "PlayerController.AudioPlayMove", "PlayerController.AudioPlayAttack", "PlayerController.AudioPlayStartSkill1",
            "PlayerController.AudioPlaySkill1", "PlayerController.AudioPlaySkill2", "PlayerController.AudioStartSkill3",
            "PlayerController.AudioPlayHit", "PlayerController.AudioAttack4", "PlayerController.AudioDash",
            "PlayerController.AudioEntrance", "PlayerEffect.PlaySlash", "PlayerSkill3.EndSkill3", "PlayerSkill3.AudioPlaySkill3",
            // the enemies' and bosses' clip events
            "EnemySkeletonController.OutAttack", "EnemySkeletonController.OutAnimToMoveState",
            "Enemy4SkeletonController.AudioShield", "Enemy5SkeletonController.StartAttack", "Enemy6SkeletonController.StartAttack",
            "Enemy6SkeletonController.AudioArrow", "SpiderMController.ShotSilk", "SpiderMController.StartBorningSpiderChild",
            "SpiderMController.OutBorn", "MaokaiMController.StartThrowingMaokaiChild", "MaokaiMController.OutThrow",
            "MaokaiCController.Death", "BossHecarimController.OutAttack", "BossHecarimController.OutAnimToMoveState",
            "BossHecarimController.StartBornHecarimChild", "BossHecarimController.OutBorn", "BossHecarimController.OutSkill2",
            "BossHecarimController.AudioBorn", "BossHecarimController.AudioDie", "BossHecarimController.AudioAttack",
            "BossHecarimController.AudioStartJump", "BossHecarimController.AudioEndJump", "BossBuffaloController.OutAttack"
        }
    };

    // The button objects that the game's code shows and hides (fields of the handler's component; "a|b": either;
    // an array: the one of the argument): a handler is refused while its button is hidden, and while a cover ("!")
    // over it is shown.
    public static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
    {
        ["UIOpenCoinChestFree.ButtonOpenChestFree"] = "buttonEnableFree",
        ["UIOpenCoinChestFree.ButtonWatchVideoFree"] = "buttonEnableWatch",
        ["UISpinController.ButtonFreeSpin"] = "buttonEnableFree",
        ["UISpinController.ButtonWatchVideoFreeSpin"] = "buttonEnableWatch",
        ["UIRewardManager.ButtonWatchVideoFree"] = "buttonEnable",
        // hidden once the skill or passive is at level 20
        ["UISkillManager.ButtonUpgrade"] = "btnUpgradeEnable",
        // shown over the claim button once today's reward is claimed
        ["UILogin7Day.ButtonClaim"] = "!btnDisableClaim",
        ["UIGamePlayManager.NextPanelEndGame"] = "BtnNextPanel",
        // the won map's main menu button, or the failed panel's
        ["UIGamePlayManager.GameMenu"] = "BtnMain|UIFailedGame",
        // the popups' and panels' buttons ("Type.Method arg": the button that passes that argument)
        ["MainMenuManager.ExitGame"] = "uiConfirmExit",
        ["MainMenuManager.CloseNoInternet"] = "noInternetPopup",
        ["UIShopManager.ButtonOKConfirmOpen"] = "popUpConfirmBuy",
        ["UISpinController.ButtonRewardSpin"] = "popupReward",
        ["UIInventoryManager.ButtonSellItem"] = "popUpItemInventory",
        ["UIInventoryManager.ButtonEquipItem"] = "popUpItemInventory",
        ["UIInventoryManager.ButtonCraftItem"] = "popUpItemInventory",
        ["UIInventoryManager.ButtonClickLockItem true"] = "popUpItemInventory",
        ["UIInventoryManager.ButtonClickLockItem false"] = "popUpItemCharacter",
        ["UIInventoryManager.ButtonUnEquipItem"] = "popUpItemCharacter",
        ["UIInventoryManager.ButtonBuyAllSlot"] = "popup_openSlot",
        ["UICraftManager.ButtonClickLockItem"] = "popUpItemInventory",
        ["UICraftManager.ButtonCraftItem"] = "popUpItemInventory",
        ["UICraftManager.ButtonBuyAllSlot"] = "popup_openSlot",
        ["UICraftManager.ButtonPowerUpItem"] = "uiPowerUp",
        ["UICraftManager.ButtonUnCraftItem"] = "uiPowerUp",
        ["UICraftManager.ButtonUnMaterialPowerUp"] = "uiPowerUp",
        ["UICraftManager.ButtonEvolve"] = "uiEvolve",
        ["UICraftManager.ButtonUnEvolveItem"] = "uiEvolve",
        ["UICraftManager.ButtonUnMaterialEvolve"] = "uiEvolve",
        ["UICraftManager.ButtonClickHammer"] = "uiEvolve",
        ["UICraftManager.ButtonOKStartEvolve"] = "popupConfirmEvolve",
        ["UIPlayerController.ButtonWatchBuffDamage"] = "imgBuffDamage",
        ["UIPlayerController.ButtonWatchBuffArmor"] = "imgBuffArmor",
        ["UIGamePlayManager.ShowPausePanel true"] = "UIGamePlay",
        ["UIGamePlayManager.ShowPausePanel false"] = "UIPauseGame",
        ["UIGamePlayManager.PauseToGameMenu"] = "UIPauseGame",
        ["UIGamePlayManager.SoundOn"] = "UIPauseGame",
        ["UIGamePlayManager.MusicOn"] = "UIPauseGame",
        ["UIGamePlayManager.NextMap"] = "UIEndGame",
        ["UIGamePlayManager.ReplayMap"] = "UIEndGame|UIFailedGame",
        ["UIGamePlayManager.SelectMap"] = "UIEndGame|UIFailedGame"
    };

    // what moving a Slider calls (its onValueChanged listener), set by the scene builder
    public static readonly Dictionary<Slider, Action> ValueChanged = new Dictionary<Slider, Action>();

    // the hit boxes and effects that the clips switch on and off
    public static readonly string[] Switched =
    {
        "PlayerAttack", "PlayerSkill1", "PlayerSkill2", "PlayerSkill3",
        "Skeleton1Attack", "Skeleton2Attack", "Skeleton3Attack", "Skeleton4Attack", "BatAttack", "SpiderMAttack",
        "SpiderCAttack", "MaokaiMAttack", "MaokaiCExplosive", "HecarimAttack", "HecarimSlash"
    };
}
