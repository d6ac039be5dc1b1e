/*
 * Runs the inventory screen: a grid of up to 60 slots listing unequipped items, four equipped-item
 * slots, the player's stats, and two detail popups. ResetUI is the shared redraw. ShowSlots sets
 * which slots are open from the profile, ShowInformation refreshes stats and EXP,
 * ShowListSelectedItem draws the equipped gear, and ButtonShowListItem fills the grid for the
 * remembered filter tab. Clicking a slot opens a popup through ShowDetailItemClicked, which stores
 * the clicked item; the lock, equip, unequip, sell and craft buttons then act on that stored item,
 * save through ItemsManager and redraw. The Reward methods unlock slots in PlayerProfile and
 * redraw; the matching buttons request rewarded videos or a purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInventoryManager : MonoBehaviour
{
    /// <summary>
    /// Singleton handle set in Awake by the first instance; later instances leave it pointing at
    /// the first.
    /// </summary>
    public static UIInventoryManager instance;

    [Header("MAIN")]
    [SerializeField] private Transform uiMain;
    [SerializeField] private Transform uiBack;
    /// <summary>
    /// One model shows the player in the main menu and one in this screen; equipping a sword or
    /// armor, or unequipping armor, refreshes both so they match.
    /// </summary>
    [SerializeField] private PlayerMenu playerModelMenu;
    [SerializeField] private PlayerMenu playerModelInven;
    [SerializeField] private Animator anim;

    /// <summary>
    /// Rebuilt from the four ItemsManager lists each time the everything tab is drawn; only
    /// ShowListEventoryAll fills it.
    /// </summary>
    public List<BaseItem> listItems;

    public Player player;
    private ItemsManager itemManager;


    /// <summary>
    /// Set by ShowDetailItemClicked for the character popup and read by the lock and unequip
    /// buttons, so that popup must have been opened first.
    /// </summary>
    [SerializeField] private BaseItem curSelectedItemCharacter;
    /// <summary>
    /// Set by ShowDetailItemClicked for the inventory popup and read by the lock, equip, sell and
    /// craft buttons, so that popup must have been opened first.
    /// </summary>
    [SerializeField] private BaseItem curSelectedItemInventory;

    // INFORMATION
    [Header("INFORMATION")]
    [SerializeField] private Text txtLevel;
    [SerializeField] private Text txtProgressLevel;
    [SerializeField] private Image imgCurExp;
    [SerializeField] private Text txtAttack;
    [SerializeField] private Text txtHealth;
    [SerializeField] private Text txtArmor;
    [SerializeField] private Text txtCritRate;
    [SerializeField] private Text txtCritDamage;
    /// <summary>
    /// Equipped-slot widgets in the order sword, armor, ring, pendant. In each one, child 0 is the
    /// icon, child 1 holds five star images and child 2 is the lock overlay used by ring and
    /// pendant.
    /// </summary>
    [SerializeField] private Transform[] listUISelectedItem;
    /// <summary>
    /// Filter tab kept across redraws so every ResetUI returns to the tab last chosen; it starts on
    /// the everything tab.
    /// </summary>
    private int curIndexTypeInventory = ConstManager.KIND_EVERYTHING;

    // IVENTORY
    [Header("IVENTORY")]
    [SerializeField] private Transform[] listSlots;
    /// <summary>
    /// Five tab highlights; ButtonShowListItem turns on entry index minus one.
    /// </summary>
    [SerializeField] private GameObject[] listSelectType;
    [SerializeField] private Text textSlots;
    /// <summary>
    /// Open slot count read from the profile and capped at 60 by ShowSlots; ButtonShowListItem uses
    /// it to limit how many slots it clears.
    /// </summary>
    private int countSlot;

    // POP UP
    [Header("POP UP")]
    [SerializeField] private GameObject popUpItemCharacter;
    [SerializeField] private GameObject popUpItemInventory;

    // POP UP 1
    [Header("POP-UP INVENTORY")]
    [SerializeField] private Transform avatar;
    [SerializeField] private Text itemName;
    [SerializeField] private Text itemLevel;
    [SerializeField] private Text itemValueBase;
    [SerializeField] private Text itemOptions;
    [SerializeField] private Transform arrowCompare;
    [SerializeField] private Text valueCompare;
    [SerializeField] private GameObject buttonLock;
    [SerializeField] private GameObject buttonUnLock;

    // POP UP 2
    [Header("POP-UP CHARACTER")]
    [SerializeField] private Transform avatar2;
    [SerializeField] private Text itemName2;
    [SerializeField] private Text itemLevel2;
    [SerializeField] private Text itemValueBase2;
    [SerializeField] private Text itemOptions2;
    [SerializeField] private GameObject buttonLock2;
    [SerializeField] private GameObject buttonUnLock2;

    /// <summary>
    /// Offer shown after one slot is earned by video; cancel, buy-all and the buy-all reward each
    /// hide it.
    /// </summary>
    [SerializeField] private GameObject popup_openSlot;

    // --------------------------------------------------------------------------------------------------
    /* ********** SHOW MAIN INVENTORY UI ********** */

    private void Awake()
    {
        // The first instance wins; a later one still caches itemManager but does not replace the
        // handle.
        if (instance == null)
        {
            instance = this;
        }

        // Cached once, so ItemsManager.instance must already be assigned when this Awake runs;
        // Unity does not order Awake calls across objects unless an execution order is set.
        itemManager = ItemsManager.instance;
    }

    private void Start()
    {
        ScaleUI();
        ResetUI(curIndexTypeInventory);
    }

    private void ShowSlots()
    {
        // Example: a profile count of 20 leaves slots 0 to 19 open, shows slot 20's lock cover
        // with its inner child turned on, and shows plain covers on slots 21 to 59.
        countSlot = PlayerProfile.GetSlotInventory();

        // Capped to the 60 widgets; at 60 or more no cover is shown.
        if (countSlot > 60)
        {
            countSlot = 60;
        }

        // tat tat ca slot item
        for (int i = 0; i < 60; i++)
        {
            // Every slot first loses its icon, stars, new marker and cover, so the code below only
            // has to turn things on.
            listSlots[i].GetChild(2).gameObject.SetActive(false);
            listSlots[i].GetChild(0).gameObject.SetActive(false);
            listSlots[i].GetChild(1).gameObject.SetActive(false);
            listSlots[i].GetChild(3).gameObject.SetActive(false);
        }

        if (countSlot < 60)
        {
            // bat day du countSlot
            listSlots[countSlot].GetChild(3).gameObject.SetActive(true);
            listSlots[countSlot].GetChild(3).GetChild(0).gameObject.SetActive(true); // mo bien

            // tat phan con lai
            for (int i = countSlot + 1; i < 60; i++)
            {
                listSlots[i].GetChild(3).gameObject.SetActive(true); // lock
            }
        }
    }

    private void OnEnable()
    {
        popUpItemCharacter.SetActive(false);
        popUpItemInventory.SetActive(false);

        ResetUI(curIndexTypeInventory);
    }

    private void ResetUI(int typeInventory)
    {
        ShowSlots();
        ShowInformation();
        ShowListSelectedItem();
        ButtonShowListItem(typeInventory);
    }

    private void ScaleUI()
    {
        // Example: 2340 by 1080 gives 2.17, so the main panel shrinks to 95% width and 90% height
        // and moves down 7, and the back button moves. 1920 by 1080 gives 1.78 and keeps the
        // defaults.
        float screenAspect = (float)Screen.width / (float)Screen.height;
        // SCALE UI
        if (screenAspect > 1.8f)
        {
            uiMain.localScale = new Vector3(0.95f, 0.9f, 1f);
            uiMain.GetComponent<RectTransform>().localPosition = new Vector3(0, -7f, 0f);
            uiBack.GetComponent<RectTransform>().anchoredPosition = new Vector2(120f, -75f);
        }
    }

    public void CloseAnim()
    {
        // Restarts the "Close" state on layer 0 from its beginning. This method does not
        // deactivate the object; Close does that.
        anim.Play("Close", 0, 0);
        MainMenuManager.instance.PlayAudioButton();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    // SHOW INFORMATION
    public void ShowInformation()
    {
        // Stats are recomputed first so the texts below show the values after any equip change.
        PlayerStats.instance.UpdatePlayerStats();
        PlayerData playerData = PlayerStats.playerData;

        txtLevel.text = "LEVEL. " + playerData.level;

        // EXP and Progress
        int curEXP = PlayerProfile.GetEXP();
        // EXP needed is baseExp plus (baseExp plus level) times level. With baseExp 100 and level
        // 2 that is 100 + 102 * 2 = 304.
        int EXPNeed = player.baseExp + (player.baseExp + playerData.level) * playerData.level;

        // The percent uses integer division and truncates, so 100 of 304 gives 10000 / 304 = 32%,
        // while the bar uses float division and fills to about 0.329.
        txtProgressLevel.text = (curEXP * 100 / EXPNeed) + "%";
        imgCurExp.fillAmount = (float)curEXP / (float)EXPNeed;

        // Compare Attack/Health
        txtAttack.text = (int)PlayerStats.instance.damage + "";
        txtHealth.text = (int)PlayerStats.instance.health + "";
        txtArmor.text = (int)PlayerStats.instance.armor + "";
        // N1 keeps one decimal, so 12.5 is shown as "12.5%".
        txtCritRate.text = (PlayerStats.instance.perRateCrit).ToString("N1") + "%";
        txtCritDamage.text = (PlayerStats.instance.perCritDmg).ToString("N1") + "%";
    }

    public void ShowListSelectedItem()
    {
        // SWORD
        if (itemManager.curSword.id != 0)
        {
            // An id of 0 marks an empty slot, which is what ButtonUnEquipItem leaves by assigning
            // a new BaseItem.
            ShowSelectedItemDetail(listUISelectedItem[0], itemManager.curSword.star, itemManager.curSword.avatar);
        }
        else
        {
            DisableSelectedItemDetail(listUISelectedItem[0]);
        }

        // ARMOR
        if (itemManager.curArmor.id != 0)
        {
            ShowSelectedItemDetail(listUISelectedItem[1], itemManager.curArmor.star, itemManager.curArmor.avatar);
        }
        else
        {
            DisableSelectedItemDetail(listUISelectedItem[1]);
        }

        // RING
        if (PlayerProfile.CheckOpenRing())
        {
            // Once the slot is open, the overlay is hidden and the item or the empty look is
            // drawn.
            listUISelectedItem[2].GetChild(2).gameObject.SetActive(false);

            if (itemManager.curRing.id != 0)
            {
                ShowSelectedItemDetail(listUISelectedItem[2], itemManager.curRing.star, itemManager.curRing.avatar);
            }
            else
            {
                DisableSelectedItemDetail(listUISelectedItem[2]);
            }
        }
        else
        {
            listUISelectedItem[2].GetChild(2).gameObject.SetActive(true);
        }

        // PENDANT
        if (PlayerProfile.CheckOpenPendant())
        {
            listUISelectedItem[3].GetChild(2).gameObject.SetActive(false);

            if (itemManager.curPendant.id != 0)
            {
                ShowSelectedItemDetail(listUISelectedItem[3], itemManager.curPendant.star, itemManager.curPendant.avatar);
            }
            else
            {
                DisableSelectedItemDetail(listUISelectedItem[3]);
            }
        }
        else
        {
            listUISelectedItem[3].GetChild(2).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides all five stars, then shows the first star-count of them. A star count of 0 shows none;
    /// above 5 it would ask for a child past the fifth, which Unity rejects. The grid and both
    /// popups repeat this pattern.
    /// </summary>
    private void ShowSelectedItemDetail(Transform parent, int star, string sprite)
    {
        parent.GetChild(0).gameObject.SetActive(true);
        parent.GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(sprite);

        Transform tranStar = parent.GetChild(1);

        for (int i = 0; i < 5; i++)
        {
            tranStar.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < star; i++)
        {
            tranStar.GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Empty look: the icon and every star are hidden.
    /// </summary>
    private void DisableSelectedItemDetail(Transform parent)
    {
        parent.GetChild(0).gameObject.SetActive(false);

        Transform tranStar = parent.GetChild(1);

        for (int i = 0; i < 5; i++)
        {
            tranStar.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ButtonWatchVideoOpenSlotRing()
    {
        // The ad is requested with id 17 and a placement label only when online. The slot itself
        // is opened in RewardOpenSlotRing, not here, and the button sound plays in both branches.
        if (PlayerProfile.GetInternetConnection())
        {
            RewardedManager.instance.ShowRewardedVideoAds(17, "video_reward_slotring");
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }

        MainMenuManager.instance.PlayAudioButton();
    }

    public void ButtonWatchVideoOpenSlotPendant()
    {
        // Same flow as the ring button, with ad id 18.
        if (PlayerProfile.GetInternetConnection())
        {
            RewardedManager.instance.ShowRewardedVideoAds(18, "video_reward_slotpendant");
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }

        MainMenuManager.instance.PlayAudioButton();
    }

    public void RewardOpenSlotRing()
    {
        // The unlock is saved first; the full redraw then hides the ring overlay, and
        // ButtonEquipItem now accepts rings.
        PlayerProfile.OpenSlotRing();
        ResetUI(curIndexTypeInventory);
    }

    public void RewardOpenSlotPendant()
    {
        // The pendant unlock is saved first; the redraw then hides the pendant overlay, and
        // ButtonEquipItem now accepts pendants.
        PlayerProfile.OpenSlotPendant();
        ResetUI(curIndexTypeInventory);
    }

    // SHOW ALL INVENTORY
    public void ShowListEventoryAll()
    {
        // Joins swords, armors, rings and pendants in that order and skips equipped items
        // (isSelect), packing the rest into consecutive slots from 0. Example: equipped sword A,
        // sword B, armor C puts B in slot 0 and C in slot 1, and the counter reads 2 over the
        // total. The unequipped items must fit in listSlots. Unlike ShowListItemDetail, this plays
        // no sound.
        listItems = new List<BaseItem>();
        listItems.AddRange(itemManager.listSwords.listSwords);
        listItems.AddRange(itemManager.listArmors.listArmors);
        listItems.AddRange(itemManager.listRings.listRings);
        listItems.AddRange(itemManager.listPendants.listPendants);

        // Starts at -1 so the first shown item goes to slot 0, and visibles + 1 is the number
        // shown.
        int visibles = -1;

        for (int i = 0; i < listItems.Count; i++)
        {

            if (!listItems[i].isSelect)
            {
                visibles++;

                BaseItem item = listItems[i];
                // The slot keeps its item so ButtonClickItemInventory can open the matching popup.
                listSlots[visibles].GetComponent<UIItemInventory>().item = item;

                listSlots[visibles].GetChild(0).gameObject.SetActive(true);
                listSlots[visibles].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(item.avatar);

                Transform tranStar = listSlots[visibles].GetChild(1);
                tranStar.gameObject.SetActive(true);
                for (int j = 0; j < 5; j++)
                {
                    tranStar.GetChild(j).gameObject.SetActive(false);
                }

                for (int j = 0; j < item.star; j++)
                {
                    tranStar.GetChild(j).gameObject.SetActive(true);
                }

                // The new marker follows isNewItem, which ShowDetailItemClicked clears on the
                // first view.
                listSlots[visibles].GetChild(2).gameObject.SetActive(item.isNewItem);
            }
        }

        ShowTextSlot(visibles + 1);
    }

    // SHOW INVENTORY
    public void ButtonShowListItem(int index)
    {
        // Called by the tab buttons and by ResetUI. It clears the icon, stars and new marker on
        // open slots only, because ShowSlots clears locked ones. It then highlights the tab and
        // fills the grid from the list for that kind. index must be at least 1 for the highlight
        // lookup.
        curIndexTypeInventory = index;

        for (int i = 0; i < countSlot; i++)
        {
            listSlots[i].GetChild(0).gameObject.SetActive(false); // icon
            listSlots[i].GetChild(1).gameObject.SetActive(false); // level
            listSlots[i].GetChild(2).gameObject.SetActive(false); // new
        }

        for (int i = 0; i < 5; i++)
        {
            listSelectType[i].SetActive(false);
        }

        // After all five highlights are hidden, only the chosen tab's stays on.
        listSelectType[index - 1].SetActive(true);

        switch (index)
        {
            case ConstManager.KIND_SWORD:
                {
                    ShowListItemDetail(itemManager.listSwords.listSwords);
                }
                break;

            case ConstManager.KIND_ARMOR:
                {
                    ShowListItemDetail(itemManager.listArmors.listArmors);
                }
                break;

            case ConstManager.KIND_RING:
                {
                    ShowListItemDetail(itemManager.listRings.listRings);
                }
                break;

            case ConstManager.KIND_PENDANT:
                {
                    ShowListItemDetail(itemManager.listPendants.listPendants);
                }
                break;

            case ConstManager.KIND_EVERYTHING:
                {
                    ShowListEventoryAll();
                }
                break;

        }
    }

    private void ShowListItemDetail(List<BaseItem> items)
    {
        // Same packing as ShowListEventoryAll, applied to one item type. It then updates the
        // counter and plays the button sound.
        int count = items.Count;

        int visibles = -1;

        for (int i = 0; i < count; i++)
        {
            if (!items[i].isSelect)
            {
                visibles++;

                BaseItem item = items[i];
                listSlots[visibles].GetComponent<UIItemInventory>().item = item;

                listSlots[visibles].GetChild(0).gameObject.SetActive(true);
                listSlots[visibles].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(item.avatar);

                listSlots[visibles].GetChild(1).gameObject.SetActive(true);
                
                Transform tranStar = listSlots[visibles].GetChild(1);
                for (int j = 0; j < 5; j++)
                {
                    tranStar.GetChild(j).gameObject.SetActive(false);
                }

                for (int j = 0; j < item.star; j++)
                {
                    tranStar.GetChild(j).gameObject.SetActive(true);
                }

                listSlots[visibles].GetChild(2).gameObject.SetActive(item.isNewItem);
            }
        }

        ShowTextSlot(visibles + 1);

        MainMenuManager.instance.PlayAudioButton();
    }

    private void ShowTextSlot(int count)
    {
        // Example: 12 shown out of 30 slots reads "12/30". The total is the raw profile count, not
        // the value capped at 60.
        textSlots.text = count + "/" + PlayerProfile.GetSlotInventory();
    }

    // SHOW DETAIL ITEM IN INVENTORY
    private void ShowDetailItemClicked(BaseItem item, GameObject popup, bool isInventory)
    {
        // Opens the given popup and fills it from item. When isInventory is true, it fills the
        // inventory popup, stores curSelectedItemInventory, clears the new flag and compares the
        // item with the equipped one. When false, it fills the character popup and stores
        // curSelectedItemCharacter, with no comparison.
        popup.SetActive(true);

        MainMenuManager.instance.AudioClickItem();

        if (isInventory) // item in inventory
        {
            curSelectedItemInventory = item;
            avatar.GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(item.avatar);

            // The lock icon shows only while the item is locked; ButtonClickLockItem toggles both.
            buttonLock.SetActive(curSelectedItemInventory.isLocked);

            Transform tranStar = avatar.GetChild(1);

            for (int i = 0; i < 5; i++)
            {
                tranStar.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < item.star; i++)
            {
                tranStar.GetChild(i).gameObject.SetActive(true);
            }

            itemName.text = item.name + "";
            itemLevel.text = "(+" + item.level + ")";

            // The first view clears the new flag, saves that type's list and refreshes the menu
            // red dot. The grid marker goes away on the next ResetUI, which closing this popup
            // triggers.
            if (curSelectedItemInventory.isNewItem)
            {
                curSelectedItemInventory.isNewItem = false;
                itemManager.SaveAnyItem(curSelectedItemInventory.typeItem);
                MainMenuManager.instance.ShowRedDotInventory();
            }

            switch (item.typeItem)
            {
                case ConstManager.KIND_SWORD:
                    {
                        itemValueBase.text = "ATTACK  <color=white><size=60>" + item.damage + "</size></color>";

                        // The difference is the selected item minus the equipped one. The equipped
                        // id is passed so the comparison hides when nothing is equipped.
                        CompareInventoryVsCurrent(curSelectedItemInventory.damage - itemManager.curSword.damage, itemManager.curSword.id, "");
                    }
                    break;

                case ConstManager.KIND_ARMOR:
                    {
                        itemValueBase.text = "ARMOR  <color=white><size=60>" + item.armor + "</size></color>";

                        CompareInventoryVsCurrent(curSelectedItemInventory.armor - itemManager.curArmor.armor, itemManager.curArmor.id, "");
                    }
                    break;

                case ConstManager.KIND_RING:
                    {
                        itemValueBase.text = "CRIT RATE  <color=white><size=60>" + item.perRateCrit + "%</size></color>";

                        CompareInventoryVsCurrent(curSelectedItemInventory.perRateCrit - itemManager.curRing.perRateCrit, itemManager.curRing.id, "");
                    }
                    break;

                case ConstManager.KIND_PENDANT:
                    {
                        itemValueBase.text = "HP <color=white><size=60>+" + item.perIncHealth + "%</size></color>";

                        // Only the pendant comparison gets a "%" suffix.
                        CompareInventoryVsCurrent(curSelectedItemInventory.perIncHealth - itemManager.curPendant.perIncHealth, itemManager.curPendant.id, "%");
                    }
                    break;
            }

            // sow option
            string options = "";

            // Options with value 0 are skipped. Each kept option becomes one line with its name,
            // value and unit, with name and unit in upper case.
            for (int i = 0; i < item.options.Count; i++)
            {
                if (item.options[i].value != 0f)
                {
                    options += item.options[i].name.ToUpper() + " " + item.options[i].value + item.options[i].unit.ToUpper() + "\n";
                }
            }

            itemOptions.text = options;
        }
        else // item in character
        {
            // Mirrors the inventory branch on the second popup's widgets, without the comparison
            // or the new-flag handling.
            curSelectedItemCharacter = item;
            avatar2.GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(item.avatar);

            buttonLock2.SetActive(curSelectedItemCharacter.isLocked);

            Transform tranStar = avatar2.GetChild(1);

            for (int i = 0; i < 5; i++)
            {
                tranStar.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < item.star; i++)
            {
                tranStar.GetChild(i).gameObject.SetActive(true);
            }

            itemName2.text = item.name + "";
            itemLevel2.text = "(+" + item.level + ")";

            switch (item.typeItem)
            {
                case ConstManager.KIND_SWORD:
                    {
                        itemValueBase2.text = "ATTACK  <color=white><size=60>" + item.damage + "</size></color>";
                    }
                    break;

                case ConstManager.KIND_ARMOR:
                    {
                        itemValueBase2.text = "ARMOR  <color=white><size=60>" + item.armor + "</size></color>";
                    }
                    break;

                case ConstManager.KIND_RING:
                    {
                        itemValueBase2.text = "CRIT RATE  <color=white><size=60>" + item.perRateCrit + "%</size></color>";
                    }
                    break;

                case ConstManager.KIND_PENDANT:
                    {
                        itemValueBase2.text = "HP  <color=white><size=60>" + item.perIncHealth + "%</size></color>";
                    }
                    break;
            }

            // sow option
            string options = "";

            for (int i = 0; i < item.options.Count; i++)
            {
                if (item.options[i].value != 0f)
                {
                    options += item.options[i].name.ToUpper() + " " + item.options[i].value + item.options[i].unit.ToUpper() + "\n";
                }
            }

            itemOptions2.text = options;
        }
    }

    private void CompareInventoryVsCurrent(float valueDif, int id, string percent)
    {
        // When nothing is equipped or the values are equal, both arrows and the text are hidden.
        // Example: 120 damage against 100 gives +20, shows child 0 and green "(+20.0)". Against 90
        // that becomes −10, which shows child 1 and red "(-10.0)", with N1 supplying the minus
        // sign.
        if (id == 0 || valueDif == 0)
        {
            arrowCompare.GetChild(0).gameObject.SetActive(false);
            arrowCompare.GetChild(1).gameObject.SetActive(false);
            valueCompare.text = "";
        }
        else
        {
            if (valueDif > 0)
            {
                arrowCompare.GetChild(0).gameObject.SetActive(true);
                arrowCompare.GetChild(1).gameObject.SetActive(false);
                valueCompare.text = "<color=#7EEE3BFF>(+" + valueDif.ToString("N1") + percent + ")</color>";
            }
            else
            {
                arrowCompare.GetChild(0).gameObject.SetActive(false);
                arrowCompare.GetChild(1).gameObject.SetActive(true);
                valueCompare.text = "<color=red>(" + valueDif.ToString("N1") + percent + ")</color>";
            }
        }
    }

    public void ButtonClickItem(int index)
    {
        // Indexes 1 to 4 match sword, armor, ring and pendant, as in listUISelectedItem; any other
        // index does nothing. An empty slot still opens the popup for its blank item.
        switch (index)
        {
            case 1:
                {
                    ShowDetailItemClicked(itemManager.curSword, popUpItemCharacter, false);
                }
                break;

            case 2:
                {
                    ShowDetailItemClicked(itemManager.curArmor, popUpItemCharacter, false);
                }
                break;

            case 3:
                {
                    ShowDetailItemClicked(itemManager.curRing, popUpItemCharacter, false);
                }
                break;

            case 4:
                {
                    ShowDetailItemClicked(itemManager.curPendant, popUpItemCharacter, false);
                }
                break;
        }
    }

    public void ButtonClickItemInventory(int index)
    {
        // Reads the item that the grid fill stored in that slot.
        ShowDetailItemClicked(listSlots[index].GetComponent<UIItemInventory>().item, popUpItemInventory, true);
    }

    // CLOSE POP UP DETAIL ==========================================================================================

    public void ButtonClosePopUpDetail(bool isInventory)
    {
        // Closing the inventory popup redraws so a cleared new marker and any lock change reach
        // the grid. The character popup has nothing in the grid to refresh.
        if (isInventory)
        {
            popUpItemInventory.SetActive(false);
            ResetUI(curIndexTypeInventory);
        }
        else
        {
            popUpItemCharacter.SetActive(false);
        }
    }

    public void Close2PopUp()
    {
        // Hides both popups without redrawing; equip and unequip call it after their own ResetUI.
        popUpItemInventory.SetActive(false);
        popUpItemCharacter.SetActive(false);
    }

    // LOCK ==========================================================================================

    public void ButtonClickLockItem(bool isInventory)
    {
        if (isInventory)
        {
            // Toggles the flag, mirrors it on the lock icon and saves that item type's list
            // through SaveAnyItem.
            curSelectedItemInventory.isLocked = !curSelectedItemInventory.isLocked;
            buttonLock.SetActive(curSelectedItemInventory.isLocked);
            itemManager.SaveAnyItem(curSelectedItemInventory.typeItem);
        }
        else
        {
            curSelectedItemCharacter.isLocked = !curSelectedItemCharacter.isLocked;
            buttonLock2.SetActive(curSelectedItemCharacter.isLocked);
            itemManager.SaveAnyItem(curSelectedItemCharacter.typeItem);
        }
    }

    // EQUIP ==========================================================================================

    public void ButtonEquipItem()
    {
        // A ring or pendant can be equipped only once its slot is unlocked; the method returns
        // before changing anything.
        if (curSelectedItemInventory.typeItem == ConstManager.KIND_RING) // ring
        {
            if (!PlayerProfile.CheckOpenRing())
            {
                LoadingScene.instance.PopUp("RING SLOT IS LOCKED");
                return;
            }
        }
        else if (curSelectedItemInventory.typeItem == ConstManager.KIND_PENDANT) // pendant
        {
            if (!PlayerProfile.CheckOpenPendant())
            {
                LoadingScene.instance.PopUp("PENDANT SLOT IS LOCKED");
                return;
            }
        }

        // Set before saving, so the saved list records the item as equipped and the grid skips it.
        curSelectedItemInventory.isSelect = true;

        // In each case, the old item's flag is cleared so it returns to the grid, and the new item
        // becomes current before its list is saved. If nothing was equipped, the old item is a
        // blank BaseItem. Sword and armor also refresh both player models.
        switch (curSelectedItemInventory.typeItem)
        {
            case ConstManager.KIND_SWORD:
                {
                    // reset before selected
                    itemManager.curSword.isSelect = false;
                    // update item current
                    itemManager.curSword = curSelectedItemInventory;
                    itemManager.SaveSwords();
                    playerModelMenu.UpdateSwordObj();
                    playerModelInven.UpdateSwordObj();
                }
                break;

            case ConstManager.KIND_ARMOR:
                {
                    // reset before selected
                    itemManager.curArmor.isSelect = false;
                    itemManager.curArmor = curSelectedItemInventory;
                    itemManager.SaveArmors();
                    playerModelMenu.UpdateArmorSet();
                    playerModelInven.UpdateArmorSet();
                }
                break;

            case ConstManager.KIND_RING:
                {
                    // reset before selected
                    itemManager.curRing.isSelect = false;
                    itemManager.curRing = curSelectedItemInventory;
                    itemManager.SaveRings();
                }
                break;

            case ConstManager.KIND_PENDANT:
                {
                    // reset before selected
                    itemManager.curPendant.isSelect = false;
                    itemManager.curPendant = curSelectedItemInventory;
                    itemManager.SavePendants();
                }
                break;
        }

        // The redraw removes the new item from the grid and brings the old one back before the
        // popups close.
        ResetUI(curIndexTypeInventory);
        Close2PopUp();
        MainMenuManager.instance.AudioEquipItem();
    }

    // UN-EQUIP ==========================================================================================

    public void ButtonUnEquipItem()
    {
        // Swords are refused here, so this method never leaves the sword slot empty.
        if (curSelectedItemCharacter.typeItem == ConstManager.KIND_SWORD)
        {
            //Notification: Can't remove sword!
            LoadingScene.instance.PopUp("CURRENTLY UNABLE TO REMOVE THIS EQUIPMENT");
            return;
        }

        // Cleared before saving, so the saved list records the item as unequipped.
        curSelectedItemCharacter.isSelect = false;

        switch (curSelectedItemCharacter.typeItem)
        {
            case ConstManager.KIND_ARMOR:
                {
                    // The list is saved before curArmor is replaced. The blank item's id of 0 then
                    // makes ShowListSelectedItem draw an empty slot. Only armor refreshes the
                    // models; ring and pendant have none.
                    itemManager.SaveArmors();
                    itemManager.curArmor = new BaseItem(); // item id = 0
                    playerModelMenu.UpdateArmorSet();
                    playerModelInven.UpdateArmorSet();
                }
                break;

            case ConstManager.KIND_RING:
                {
                    itemManager.SaveRings();
                    itemManager.curRing = new BaseItem();

                }
                break;

            case ConstManager.KIND_PENDANT:
                {
                    itemManager.SavePendants();
                    itemManager.curPendant = new BaseItem();

                }
                break;
        }

        ResetUI(curIndexTypeInventory);
        Close2PopUp();
        MainMenuManager.instance.AudioUnEquipItem();
    }

    // SELL ==========================================================================================

    public void ButtonSellItem()
    {
        // A locked item is refused before any coins or list changes.
        if (curSelectedItemInventory.isLocked)
        {
            LoadingScene.instance.PopUp("ITEM IS LOCKED");
            return;
        }

        // The price is looked up by star, so priceSellStar needs an entry at that index; a 3-star
        // item uses element 3, cast to int.
        PlayerProfile.AddCoin((int)curSelectedItemInventory.priceSellStar[curSelectedItemInventory.star]);

        switch (curSelectedItemInventory.typeItem)
        {
            case ConstManager.KIND_SWORD:
                {
                    // The item is removed by reference from its type's list, then that list is
                    // saved.
                    itemManager.listSwords.listSwords.Remove(curSelectedItemInventory);
                    itemManager.SaveSwords();
                }
                break;

            case ConstManager.KIND_ARMOR:
                {
                    itemManager.listArmors.listArmors.Remove(curSelectedItemInventory);
                    itemManager.SaveArmors();
                }
                break;

            case ConstManager.KIND_RING:
                {
                    itemManager.listRings.listRings.Remove(curSelectedItemInventory);
                    itemManager.SaveRings();
                }
                break;

            case ConstManager.KIND_PENDANT:
                {
                    itemManager.listPendants.listPendants.Remove(curSelectedItemInventory);
                    itemManager.SavePendants();
                }
                break;
        }

        // After the coin display updates, ButtonClosePopUpDetail(true) hides the popup and runs
        // ResetUI again.
        MainMenuManager.instance.SetUICoin();
        ResetUI(curIndexTypeInventory);
        ButtonClosePopUpDetail(true);
    }

    // CRAFT ==========================================================================================

    public void ButtonCraftItem()
    {
        // Items below 5 stars go to the main menu's craft flow. 5 is the maximum, matching the
        // five star images.
        if (curSelectedItemInventory.star < 5)
        {
            MainMenuManager.instance.ButtonCraftFromInventory(curSelectedItemInventory);
        }
        else
        {
            LoadingScene.instance.PopUp("ITEM IS AT MAXIMUM STAR LEVEL");
        }
    }

    // OPEN SLOT
    public void ButtonWatchVideoOpenSlot()
    {
        if (PlayerProfile.GetInternetConnection())
        {
            // Same online check as the ring and pendant buttons, using ad id 2; the slot is added
            // in RewardedOpenSlot.
            RewardedManager.instance.ShowRewardedVideoAds(2, "video_reward_openslot");
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }

        MainMenuManager.instance.PlayAudioButton();
    }

    public void ButtonCancelBuyAllSlot()
    {
        popup_openSlot.SetActive(false);

        MainMenuManager.instance.PlayAudioButton();
    }

    public void RewardedOpenSlot()
    {
        // ShowSlots in the ResetUI below re-reads the profile, so this increment is overwritten by
        // the saved count. The buy-all offer is then shown.
        countSlot++;
        PlayerProfile.AddSlotInventory(1);
        ResetUI(curIndexTypeInventory);
        popup_openSlot.SetActive(true);
    }

    public void RewardedBuyAllSlot()
    {
        // Every slot is unlocked through the profile; the redraw opens them all and the offer
        // closes.
        PlayerProfile.AddSlotInventoryAll();
        ResetUI(curIndexTypeInventory);
        popup_openSlot.SetActive(false);
    }

    public void ButtonBuyAllSlot()
    {
        // Closes the offer, raises isShopOpenAllSlot on IAPControl, records the click in the
        // profile, then requests product 5.
        popup_openSlot.SetActive(false);

        IAPControl.instance.isShopOpenAllSlot = true;
        PlayerProfile.ClickIAP();
        IAPControl.instance.BuyProductID(5);
    }
}
