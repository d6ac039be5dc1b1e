/*
 * Runs a crafting screen with two modes, power-up and evolve, chosen by isPowerUp, next to a
 * 60-slot inventory grid. A grid click opens a detail pop-up while no main item is placed; once
 * one is placed, the click adds the item as a material instead. CheckItemInMaterials hides every
 * item already in use, so ResetUI re-packs the grid after each change. Power-up adds material
 * experience into a preview of the level and coin cost, and a coroutine commits it through
 * ItemsManager after two seconds. Evolve needs three materials of the same type and star plus
 * optional hammers; once the effects finish, it rolls a 1–100 chance and charges coins and gems.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICraftManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; the first instance to wake keeps it.
    /// </summary>
    public static UICraftManager instance;

    // Main
    [Header("MAIN")]
    [SerializeField] private Transform uiMain;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private Animator anim;
    [SerializeField] private BaseItem curSelectedItemInventory;     // Item bị chọn ra ngoài POP-UP
    [SerializeField] private GameObject uiPowerUp;
    [SerializeField] private GameObject uiEvolve;
    [SerializeField] private GameObject btnDisSelectPowerUp;
    [SerializeField] private GameObject btnDisSelectEvolve;
    [SerializeField] private AudioClip audioEvolveStart1;
    [SerializeField] private AudioClip audioEvolveStart2;
    [SerializeField] private AudioClip audioEvolveSuccess;
    [SerializeField] private AudioClip audioEvolveFailed;
    [SerializeField] private AudioClip audioPowerUp1;
    [SerializeField] private AudioClip audioPowerUp2;
    /// <summary>
    /// Four tables that Init copies from ItemsManager.instance.expUpgrade each time the screen is
    /// enabled. expUpgradeLevel[level] is the experience needed to leave a level, and
    /// valueExpLevel[level - 1] is what a material of that level gives. priceUpgradeLevel[level -
    /// 1] is the coin price added for each level gained from that level, and priceUpgradeStar[star]
    /// is the coin cost to evolve from that star.
    /// </summary>
    private float[] expUpgradeLevel;
    private float[] valueExpLevel;
    private float[] priceUpgradeLevel;
    private float[] priceUpgradeStar;
    /// <summary>
    /// False by default, so the screen starts in evolve mode; ButtonSelectTypeCraft flips it, and
    /// CheckItemInMaterials and ButtonClickItemInventory branch on it.
    /// </summary>
    private bool isPowerUp;

    // Inventory
    [Header("IVENTORY")]
    [SerializeField] private Transform[] listSlots;
    /// <summary>
    /// Five tab highlights, one per filter kind, picked by kind index minus one.
    /// </summary>
    [SerializeField] private GameObject[] listSelectType;
    /// <summary>
    /// Current grid filter; each ResetUI call passes this back so a refresh keeps the chosen tab.
    /// </summary>
    [SerializeField] private int curIndexTypeInventory = ConstManager.KIND_EVERYTHING;
    [SerializeField] private Text textSlots;
    private List<BaseItem> listItems;
    /// <summary>
    /// Number of unlocked grid slots, read from PlayerProfile and clamped to 60 by ShowSlots.
    /// </summary>
    private int countSlot;

    // Pop-up inventory
    [Header("POP UP")]
    [SerializeField] private GameObject popUpItemInventory;
    [Header("POP-UP INVENTORY")]
    [SerializeField] private Transform avatar;
    [SerializeField] private Text itemName;
    [SerializeField] private Text itemLevel;
    [SerializeField] private Text itemValueBase;
    [SerializeField] private Text itemOptions;
    [SerializeField] private GameObject buttonLock;
    [SerializeField] private GameObject buttonUnLock;

    [Header("SLOTS")]
    [SerializeField] private GameObject popup_openSlot;


    // Main Item Craft
    [Header("INFOR ITEM CRAFT")]
    [SerializeField] private GameObject imgItemPowerUp;
    [SerializeField] private Text txtNameItemPowerUp;
    [SerializeField] private Text txtExpItemPowerUp;
    [SerializeField] private Image imgExpItemPowerUp;
    [SerializeField] private GameObject FxMainPowerUp;
    [SerializeField] private Text txtCostCoin;
    /// <summary>
    /// Main item in power-up mode; the code treats an item whose id is 0 as an empty slot.
    /// </summary>
    private BaseItem curItemPowerUp;
    [SerializeField] private Transform[] listSlolMaterialPowerUp;
    [SerializeField] private List<BaseItem> listMaterialPowerUp;
    /// <summary>
    /// Experience summed from the power-up materials, added and subtracted in step with
    /// listMaterialPowerUp.
    /// </summary>
    private int totalExpMaterial;
    /// <summary>
    /// totalCostPowerUp, curLevel and curExp hold the preview after adding totalExpMaterial.
    /// ShowExpVsNameItemCraft recomputes all three, and PowerUpSuccess commits curLevel and curExp
    /// as they stand.
    /// </summary>
    private int totalCostPowerUp;
    private int curLevel;
    private int curExp;

    // Main Item Evolve
    [Header("INFOR ITEM EVOLVE")]
    [SerializeField] private GameObject imgItemEvolve;
    [SerializeField] private BaseItem curItemEvolve;
    [SerializeField] private Transform[] listSlolMaterialEvolve;
    [SerializeField] private List<BaseItem> listMaterialEvolve;
    [SerializeField] private GameObject uiContentEvolve;
    [SerializeField] private Transform tranStarEvolve;
    [SerializeField] private Text txtLevelBeforeEvolve;
    [SerializeField] private Text txtLevelAfterEvolve;
    [SerializeField] private Text txtValueBeforeEvolve;
    [SerializeField] private Text txtValueAfterEvolve;
    [SerializeField] private Text txtNameValueEvolve;
    [SerializeField] private Text txtRateEvolve;
    [SerializeField] private Text txtRateHammer;
    [SerializeField] private Text txtCostGem;
    [SerializeField] private GameObject popupConfirmEvolve;
    [SerializeField] private GameObject popUpFailed;
    [SerializeField] private GameObject popUpSuccess;
    [SerializeField] private GameObject[] listCheckHammer;
    /// <summary>
    /// Hammer data parallel to listCheckHammer: index i in both arrays is the same hammer.
    /// </summary>
    [SerializeField] private Hammer[] hammer;
    [SerializeField] private GameObject FxMainEvolve;
    private int totalRateEvolve;
    /// <summary>
    /// Hammer bonus in percentage points, added to the item's base rate when the evolve is rolled.
    /// </summary>
    private int totalRateHammer;
    /// <summary>
    /// Running coin and gem totals for the pending evolve. The Update helpers add to them, so
    /// ResetStateEvolve or StartEvolve must zero them before a new item is priced.
    /// </summary>
    private int totalCoinEvolve;
    private int totalGemEvolve;
    private bool evolveSuccess;

    /// <summary>
    /// Flips the mode and shows the panel, gem cost and dis-select button that belong to each
    /// state. Entering either mode runs its reset, and both resets drop the items and materials
    /// chosen in both modes.
    /// </summary>
    public void ButtonSelectTypeCraft()
    {
        isPowerUp = !isPowerUp;
        btnDisSelectPowerUp.SetActive(!isPowerUp);
        btnDisSelectEvolve.SetActive(isPowerUp);
        uiPowerUp.SetActive(isPowerUp);
        uiEvolve.SetActive(!isPowerUp);
        // The gem cost's parent is shown only in evolve mode, since power-up costs coins alone.
        txtCostGem.transform.parent.gameObject.SetActive(!isPowerUp);
        if (!isPowerUp)
        {
            ResetStateEvolve();
        }
        else
        {
            ResetStatePowerUp();
        }

        MainMenuManager.instance.PlayAudioButton();
    }

    #region FUNCTION IN SCENE
    /// <summary>
    /// Keeps the first instance; a later copy's Awake leaves instance pointing at the first.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Unity runs OnEnable before Start, so Init has loaded the tables before the grid is first
        // drawn.
        ScaleUI();
        ResetUI(curIndexTypeInventory);
    }

    private void OnEnable()
    {
        // Init must come first, because both resets end in previews that read the tables it loads.
        Init();
        if (isPowerUp)
        {
            ResetStatePowerUp();
        }
        else
        {
            ResetStateEvolve();
        }
    }

    /// <summary>
    /// Loads the upgrade tables and replaces both main items with fresh BaseItem instances, used as
    /// the empty state.
    /// </summary>
    private void Init()
    {
        expUpgradeLevel = ItemsManager.instance.expUpgrade.expUpgradeLevel;
        valueExpLevel = ItemsManager.instance.expUpgrade.valueExpLevel;
        priceUpgradeLevel = ItemsManager.instance.expUpgrade.priceUpgradeLevel;
        priceUpgradeStar = ItemsManager.instance.expUpgrade.priceUpgradeStar;
        curItemPowerUp = new BaseItem();
        curItemEvolve = new BaseItem();
    }

    /// <summary>
    /// Slot frames are drawn first, because ShowSlots hides every child of all 60 slots; the chosen
    /// tab's items are filled in afterwards.
    /// </summary>
    private void ResetUI(int typeInventory)
    {
        ShowSlots();
        ButtonShowListItem(typeInventory);
    }

    private void ScaleUI()
    {
        // Example: 2340x1080 gives 2.17, above 1.8, so the panel shrinks to 95% width and 90%
        // height; 1920x1080 gives 1.78 and keeps full scale.
        float ratio = (float)Screen.width / (float)Screen.height;
        if (ratio > 1.8f)
        {
            uiMain.localScale = new Vector3(0.95f, 0.9f, 1f);
        }
    }

    /// <summary>
    /// Clears the selections of both modes and zeroes the material experience before
    /// ShowListMaterialPowerUp empties the material slots. The grid refresh at the end brings back
    /// every item that had been hidden while in use.
    /// </summary>
    private void ResetStatePowerUp()
    {
        listMaterialPowerUp = new List<BaseItem>();
        listMaterialEvolve = new List<BaseItem>();
        curItemPowerUp = new BaseItem();
        curItemEvolve = new BaseItem();
        txtCostCoin.text = 0 + string.Empty;
        totalExpMaterial = 0;
        FxMainPowerUp.SetActive(false);
        imgItemPowerUp.SetActive(false);
        ShowListMaterialPowerUp();
        ResetUI(curIndexTypeInventory);
    }

    /// <summary>
    /// Evolve counterpart: also clears power-up state, and zeroes the rates and the coin and gem
    /// totals so pricing restarts from nothing. With no main item placed, ShowItemEvolve hides the
    /// panel and resets the hammers.
    /// </summary>
    private void ResetStateEvolve()
    {
        listMaterialEvolve = new List<BaseItem>();
        listMaterialPowerUp = new List<BaseItem>();
        curItemEvolve = new BaseItem();
        curItemPowerUp = new BaseItem();
        txtCostCoin.text = 0 + string.Empty;
        txtCostGem.text = 0 + string.Empty;
        totalRateEvolve = 0;
        totalRateHammer = 0;
        totalGemEvolve = 0;
        totalCoinEvolve = 0;
        ShowItemEvolve();
        ShowListMaterialEvolve();
        ResetUI(curIndexTypeInventory);
    }

    public void CloseAnim()
    {
        // Restarts the Close state from time zero on layer 0.
        anim.Play("Close", 0, 0f);
        MainMenuManager.instance.PlayAudioButton();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The grid is wired to exactly 60 slot transforms. Child 0 holds the item icon and child 1 a
    /// five-star row. Child 2 is an extra overlay, and child 3 marks slots at or beyond countSlot.
    /// </summary>
    private void ShowSlots()
    {
        countSlot = PlayerProfile.GetSlotInventory();
        if(countSlot > 60)
        {
            countSlot = 60;
        }

        for (int i = 0; i < 60; i++)
        {
            listSlots[i].GetChild(2).gameObject.SetActive(false);
            listSlots[i].GetChild(0).gameObject.SetActive(false);
            listSlots[i].GetChild(1).gameObject.SetActive(false);
            listSlots[i].GetChild(3).gameObject.SetActive(false);
        }

        // Example: with 20 unlocked, slots 0–19 stay blank, slot 20 shows child 3 together with
        // its first child, and slots 21–59 show child 3 alone; at 60 nothing is marked.
        if (countSlot < 60)
        {
            listSlots[countSlot].GetChild(3).gameObject.SetActive(true);
            listSlots[countSlot].GetChild(3).GetChild(0).gameObject.SetActive(true);
            for (int i = countSlot + 1; i < 60; i++)
            {
                listSlots[i].GetChild(3).gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region FUNCTION INVENTORY

    public void ShowListEventoryAll()
    {
        // The list is rebuilt in the order swords, armors, rings, pendants, so the everything tab
        // groups items by type in that order.
        listItems = new List<BaseItem>();
        listItems.AddRange(ItemsManager.instance.listSwords.listSwords);
        listItems.AddRange(ItemsManager.instance.listArmors.listArmors);
        listItems.AddRange(ItemsManager.instance.listRings.listRings);
        listItems.AddRange(ItemsManager.instance.listPendants.listPendants);

        // count starts at -1 and goes up before use, so visible items pack into slots 0, 1, 2…
        // with no gaps for hidden ones, and count + 1 ends as the number shown.
        int count = -1;
        for (int i = 0; i < listItems.Count; i++)
        {
            if (!listItems[i].isSelect && !CheckItemInMaterials(listItems[i]))
            {
                count++;
                BaseItem itemClick = listItems[i];
                listSlots[count].GetComponent<UIItemInventory>().item = itemClick;                   // Gán item cho click event khi click vào SLOT
                listSlots[count].GetChild(0).gameObject.SetActive(true);                                                 // Show Avatar
                listSlots[count].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(itemClick.avatar); // Set avatar
                Transform tranStar = listSlots[count].GetChild(1);                                                       // Stars
                tranStar.gameObject.SetActive(true);
                // The star row has five children: all are hidden first, then the first item.star
                // are shown, so a 3-star item lights children 0–2.
                for (int star = 0; star < 5; star++)
                {
                    tranStar.GetChild(star).gameObject.SetActive(false);
                }
                for (int star = 0; star < itemClick.star; star++)
                {
                    tranStar.GetChild(star).gameObject.SetActive(true);
                }
            }
        }
        // The label shows the items displayed, not the items owned, over the unlocked slot count.
        ShowTextSlot(count + 1);
    }

    /// <summary>
    /// Clears the icon, stars and child 2 of the unlocked slots only, then fills them for the
    /// chosen kind. An index that matches no case leaves the slots blank.
    /// </summary>
    public void ButtonShowListItem(int index)
    {
        curIndexTypeInventory = index;
        for(int i = 0; i < countSlot; i++)
        {
            listSlots[i].GetChild(0).gameObject.SetActive(false);
            listSlots[i].GetChild(1).gameObject.SetActive(false);
            listSlots[i].GetChild(2).gameObject.SetActive(false);
        }
        for(int i = 0; i < 5; i++)
        {
            listSelectType[i].SetActive(false);
        }
        // Tab highlights are indexed from zero while kind values start at one, so index - 1 picks
        // this kind's highlight.
        listSelectType[index - 1].SetActive(true);

        switch (index)
        { 
            case ConstManager.KIND_SWORD:
                ShowListItemDetail(ItemsManager.instance.listSwords.listSwords);
                break;
            case ConstManager.KIND_ARMOR:
                ShowListItemDetail(ItemsManager.instance.listArmors.listArmors);
                break;
            case ConstManager.KIND_RING:
                ShowListItemDetail(ItemsManager.instance.listRings.listRings);
                break;
            case ConstManager.KIND_PENDANT:
                ShowListItemDetail(ItemsManager.instance.listPendants.listPendants);
                break;
            case ConstManager.KIND_EVERYTHING:
                ShowListEventoryAll();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same packing as ShowListEventoryAll but for one kind's list. It also plays the button sound,
    /// so every refresh under a single-kind tab clicks, including refreshes caused by adding a
    /// material.
    /// </summary>
    private void ShowListItemDetail(List<BaseItem> items)
    {
        int countItems = items.Count;
        int count = -1;
        for (int i = 0; i < countItems; i++)
        {
            if (!items[i].isSelect && !CheckItemInMaterials(items[i]))
            {
                count++;
                BaseItem itemClick = items[i];
                listSlots[count].GetComponent<UIItemInventory>().item = itemClick;                   // Gán item cho click event khi click vào SLOT
                listSlots[count].GetChild(0).gameObject.SetActive(true);
                listSlots[count].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(itemClick.avatar);        // Set avatar
                listSlots[count].GetChild(1).gameObject.SetActive(true);
                Transform tranStar = listSlots[count].GetChild(1);          // Stars
                for (int star = 0; star < 5; star++)
                {
                    tranStar.GetChild(star).gameObject.SetActive(false);
                }
                for (int star = 0; star < itemClick.star; star++)
                {
                    tranStar.GetChild(star).gameObject.SetActive(true);
                }
            }
        }
        ShowTextSlot(count + 1);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Example: 12 items visible with 30 unlocked slots shows "12/30".
    /// </summary>
    private void ShowTextSlot(int count)
    {
        textSlots.text = count + "/" + PlayerProfile.GetSlotInventory();
    }

    /// <summary>
    /// Fills the pop-up from the clicked item and remembers it in curSelectedItemInventory, which
    /// ButtonClickLockItem and ButtonCraftItem act on later.
    /// </summary>
    private void ShowDetailItemClicked(BaseItem item)
    {
        popUpItemInventory.SetActive(true);
        MainMenuManager.instance.AudioClickItem();
        curSelectedItemInventory = item;
        avatar.GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(item.avatar);
        buttonLock.SetActive(curSelectedItemInventory.isLocked);
        Transform tranStar = avatar.GetChild(1);
        for (int star = 0; star < 5; star++)
        {
            tranStar.GetChild(star).gameObject.SetActive(false);
        }

        for (int star = 0; star < item.star; star++)
        {
            tranStar.GetChild(star).gameObject.SetActive(true);
        }

        itemName.text = item.name + string.Empty;
        itemLevel.text = "(+" + item.level + ")";
        // Main stat line chosen by kind; a typeItem with no case leaves the previous text in
        // place.
        switch (item.typeItem)
        {
            case ConstManager.KIND_SWORD:
                itemValueBase.text = "ATTACK" + "  " + "<color=white><size=60>" + item.damage + "</size></color>";
                break;
            case ConstManager.KIND_ARMOR:
                itemValueBase.text = "ARMOR" + "  " + "<color=white><size=60>" + item.armor + "</size></color>";
                break;
            case ConstManager.KIND_RING:
                itemValueBase.text = "CRIT RATE" + "  " + "<color=white><size=60>" + item.perRateCrit + "%" + "</size></color>";
                break;
            case ConstManager.KIND_PENDANT:
                itemValueBase.text = "HEALTH" + "  " + "<color=white><size=60>+" + item.perIncHealth + "%" + "</size></color>";
                break;
        }
        string valuestr = string.Empty;
        // Options with value 0 are skipped; each shown option is upper-cased name, value and unit
        // on its own line.
        for (int i = 0; i < item.options.Count; i++)
        {
            if (item.options[i].value != 0)
            {
                valuestr += item.options[i].name.ToUpper() + " " + item.options[i].value + item.options[i].unit.ToUpper() + "\n";    
            }
        }
        itemOptions.text = valuestr;
    }

    public void ButtonClosePopUpDetail()
    {
        popUpItemInventory.SetActive(false);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Flips the lock on the item shown in the pop-up and saves only the list for its kind.
    /// ButtonClickItemInventory refuses locked items as materials.
    /// </summary>
    public void ButtonClickLockItem()
    {
        curSelectedItemInventory.isLocked = !curSelectedItemInventory.isLocked;
        buttonLock.SetActive(curSelectedItemInventory.isLocked);
        ItemsManager.instance.SaveAnyItem(curSelectedItemInventory.typeItem);
    }

    /// <summary>
    /// The video is requested only when PlayerProfile reports a connection; otherwise a pop-up says
    /// so. The button sound plays either way.
    /// </summary>
    public void ButtonWatchVideoOpenSlot()
    {
        if (PlayerProfile.GetInternetConnection())
        {
            RewardedManager.instance.ShowRewardedVideoAds(15, "video_reward_openslot");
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

    /// <summary>
    /// Adds one slot to the local count and to the saved profile. ResetUI then re-reads the saved
    /// count through ShowSlots, so the saved value is the one the grid uses.
    /// </summary>
    public void RewardedOpenSlot()
    {
        countSlot++;
        PlayerProfile.AddSlotInventory(1);
        ResetUI(curIndexTypeInventory);
        popup_openSlot.SetActive(true);
    }

    /// <summary>
    /// Unlocks every slot in the profile and redraws; ShowSlots still caps the grid at 60.
    /// </summary>
    public void RewardedBuyAllSlot()
    {
        PlayerProfile.AddSlotInventoryAll();
        ResetUI(curIndexTypeInventory);
        popup_openSlot.SetActive(false);
    }

    /// <summary>
    /// Clears isShopOpenAllSlot on IAPControl before the purchase starts through BuyProductID.
    /// </summary>
    public void ButtonBuyAllSlot()
    {
        popup_openSlot.SetActive(false);
        IAPControl.instance.isShopOpenAllSlot = false;
        PlayerProfile.ClickIAP();
        IAPControl.instance.BuyProductID(5);
    }
    #endregion

    #region FUNCTION CRAFT
    /// <summary>
    /// Moves the pop-up item into the current mode's main slot. Power-up accepts it only below
    /// CRAFT_MAX_LEVEL_STAR[star], the level cap for its star; evolve accepts it only below 5
    /// stars. The redraw then hides it from the grid through CheckItemInMaterials.
    /// </summary>
    public void ButtonCraftItem()
    {
        if(isPowerUp)
        {
            if(curSelectedItemInventory.level < ConstManager.CRAFT_MAX_LEVEL_STAR[curSelectedItemInventory.star])
            {
                popUpItemInventory.SetActive(false);
                curItemPowerUp = curSelectedItemInventory;
                ShowItemCraft();
                ResetUI(curIndexTypeInventory);
                MainMenuManager.instance.AudioEquipItem();
            }
            else
            {
                LoadingScene.instance.PopUp("YOU NEED EVOLUTION THIS ITEM FOR UPGRADE LEVEL");
            }
        }
        else
        {
            if (curSelectedItemInventory.star < 5)
            {
                popUpItemInventory.SetActive(false);
                curItemEvolve = curSelectedItemInventory;
                ShowItemEvolve();
                ResetUI(curIndexTypeInventory);
                MainMenuManager.instance.AudioEquipItem();
            }
            else
            {
                LoadingScene.instance.PopUp("ITEM IS AT MAXIMUM STAR LEVEL");
            }
        }
    }

    /// <summary>
    /// Empties the power-up main slot but keeps the material list and totalExpMaterial; the grid
    /// redraw shows the item again.
    /// </summary>
    public void ButtonUnCraftItem()
    {
        curItemPowerUp = new BaseItem();
        txtCostCoin.text = "0";
        ShowItemCraft();
        ResetUI(curIndexTypeInventory);
        MainMenuManager.instance.AudioUnEquipItem();
    }

    /// <summary>
    /// Places an item for evolving from outside this screen's buttons. It sets isPowerUp directly,
    /// without the panel toggling that ButtonSelectTypeCraft does.
    /// </summary>
    public void ButtonClickCraftFromInventory(BaseItem item)
    {
        curItemEvolve = item;
        isPowerUp = false;
        ShowItemEvolve();
        ResetUI(curIndexTypeInventory);
    }

    #endregion

    #region POWER UP ITEM
    /// <summary>
    /// Draws the power-up main item with its level preview, or hides the image when the slot holds
    /// an item with id 0.
    /// </summary>
    private void ShowItemCraft()
    {
        if(curItemPowerUp.id != 0)
        {
            imgItemPowerUp.SetActive(true);
            imgItemPowerUp.transform.GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(curItemPowerUp.avatar);
            Transform tranStars = imgItemPowerUp.transform.GetChild(1);
            tranStars.gameObject.SetActive(true);
            for (int star = 0; star < 5; star++)
            {
                tranStars.GetChild(star).gameObject.SetActive(false);
            }
            for (int star = 0; star < curItemPowerUp.star; star++)
            {
                tranStars.GetChild(star).gameObject.SetActive(true);
            }

            ShowExpVsNameItemCraft();
        }
        else
        {
            imgItemPowerUp.SetActive(false);
        }    
    }

    /// <summary>
    /// Starts from the item's level and stored experience plus all material experience. While the
    /// pool covers expUpgradeLevel[level], it adds priceUpgradeLevel[level - 1] to the cost,
    /// subtracts the requirement and moves up a level. The star's cap stops the climb.
    /// </summary>
    private void ShowExpVsNameItemCraft()
    {
        totalCostPowerUp = 0;
        curLevel = curItemPowerUp.level;
        curExp = curItemPowerUp.curExp + totalExpMaterial;
        int maxExp = (int)expUpgradeLevel[curLevel];
        // Example with made-up tables: level 2, stored 30 and materials worth 100 give 130. If
        // expUpgradeLevel[2] is 80, the cost gains priceUpgradeLevel[1] and 50 remains at level 3.
        // With expUpgradeLevel[3] at 120 the loop stops, showing "+3", "50/120 EXP" and a bar at
        // about 0.42.
        while (curExp >= maxExp)
        {
            if (curLevel < ConstManager.CRAFT_MAX_LEVEL_STAR[curItemPowerUp.star])
            {
                totalCostPowerUp += (int)priceUpgradeLevel[curLevel - 1];
                curExp -= maxExp;
                curLevel++;
                // At the cap, leftover experience is dropped, so the bar reads 0 against the
                // capped level's requirement.
                if(curLevel == ConstManager.CRAFT_MAX_LEVEL_STAR[curItemPowerUp.star])
                {
                    curExp = 0;
                }
                maxExp = (int)expUpgradeLevel[curLevel];
            }
        }

        txtCostCoin.text = totalCostPowerUp + string.Empty;
        txtNameItemPowerUp.text = "+" + curLevel + " " + curItemPowerUp.name;
        txtExpItemPowerUp.text = curExp + "/" + maxExp + " EXP";
        imgExpItemPowerUp.fillAmount = (float)curExp / (float)maxExp;
    }
    #endregion

    #region FUNCTION MATERIAL POWER UP
    /// <summary>
    /// Decides which items the grid hides. In power-up mode an item is in use if it is the power-up
    /// main item or one of its materials. In evolve mode the same test runs against the evolve item
    /// and its materials. Matching uses ==.
    /// </summary>
    private bool CheckItemInMaterials(BaseItem item)
    {
        if(isPowerUp)
        {
            if (item == curItemPowerUp)
            {
                return true;
            }
            for (int i = 0; i < listMaterialPowerUp.Count; i++)
            {
                if (listMaterialPowerUp[i] == item)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            if (item == curItemEvolve)
            {
                return true;
            }
            for (int i = 0; i < listMaterialEvolve.Count; i++)
            {
                if (listMaterialEvolve[i] == item)
                {
                    return true;
                }
            }
            return false;    
        }
    }

    /// <summary>
    /// Without a main item in the current mode, a click opens the detail pop-up. In power-up mode
    /// it adds an unlocked item while the preview curLevel is below the cap, up to 10 materials.
    /// curLevel already counts pending materials, so once they reach the cap, further adds are
    /// refused. Evolve accepts up to 3 unlocked materials matching the main item's type and star.
    /// </summary>
    public void ButtonClickItemInventory(int index)
    {
        if(isPowerUp)
        {
            if (curItemPowerUp.id == 0)
            {
                ShowDetailItemClicked(listSlots[index].GetComponent<UIItemInventory>().item);
            }
            else if (curLevel < ConstManager.CRAFT_MAX_LEVEL_STAR[curItemPowerUp.star])
            {
                BaseItem itemMaterial = listSlots[index].GetComponent<UIItemInventory>().item;
                if (!itemMaterial.isLocked)
                {
                    if (listMaterialPowerUp.Count < 10)
                    {
                        listMaterialPowerUp.Add(itemMaterial);
                        // A material's worth depends on its own level: a level-1 material adds
                        // valueExpLevel[0].
                        totalExpMaterial += (int)valueExpLevel[itemMaterial.level - 1];
                        ShowExpVsNameItemCraft();
                        ShowListMaterialPowerUp();
                        ResetUI(curIndexTypeInventory);
                        MainMenuManager.instance.AudioEquipItem();
                    }
                    else
                    {
                        LoadingScene.instance.PopUp("FULL SLOT MATERIALS");
                    }
                }
                else
                {
                    LoadingScene.instance.PopUp("ITEM IS LOCKED");
                }
            }
            else
            {
                LoadingScene.instance.PopUp("YOU NEED EVOLUTION THIS ITEM FOR UPGRADE LEVEL");
            }
        }
        else
        {
            if (curItemEvolve.id == 0)
            {
                ShowDetailItemClicked(listSlots[index].GetComponent<UIItemInventory>().item);
            }
            else if (listMaterialEvolve.Count < 3)
            {
                BaseItem itemMaterial = listSlots[index].GetComponent<UIItemInventory>().item;
                if (!itemMaterial.isLocked)
                {
                    if (itemMaterial.typeItem == curItemEvolve.typeItem)
                    {
                        if (itemMaterial.star == curItemEvolve.star)
                        {
                            listMaterialEvolve.Add(itemMaterial);
                            ShowListMaterialEvolve();
                            ResetUI(curIndexTypeInventory);
                            MainMenuManager.instance.AudioEquipItem();
                        }
                        else
                        {
                            LoadingScene.instance.PopUp("THIS ITEM IS NOT THE SAME STAR LEVEL WITH THE EVOLVING ITEM");
                        }
                    }
                    else
                    {
                        LoadingScene.instance.PopUp("THIS ITEM IS NOT THE SAME TYPE WITH THE EVOLVING ITEM");
                    }
                }
                else
                {
                    LoadingScene.instance.PopUp("ITEM IS LOCKED");
                }
            }
            else
            {
                LoadingScene.instance.PopUp("FULL SLOT MATERIALS");
            }
        }
    }

    public void ButtonUnMaterialPowerUp(int index)
    {
        // Subtracts the same table value that was added for this material before removing it; the
        // index must be read before RemoveAt shifts the list.
        totalExpMaterial -= (int)valueExpLevel[listMaterialPowerUp[index].level - 1];
        listMaterialPowerUp.RemoveAt(index);
        ShowExpVsNameItemCraft();
        ShowListMaterialPowerUp();
        ResetUI(curIndexTypeInventory);
        MainMenuManager.instance.AudioUnEquipItem();
    }

    /// <summary>
    /// Fills one material slot per list entry in order and clears the icon, stars and effect child
    /// of the rest, so removing an entry shifts later ones up one slot.
    /// </summary>
    private void ShowListMaterialPowerUp()
    {
        for (int i = 0; i < listMaterialPowerUp.Count; i++)
        {
            listSlolMaterialPowerUp[i].GetChild(0).gameObject.SetActive(true);
            listSlolMaterialPowerUp[i].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(listMaterialPowerUp[i].avatar);
            Transform tranStarMaterial = listSlolMaterialPowerUp[i].GetChild(1);
            tranStarMaterial.gameObject.SetActive(true);
            for (int star = 0; star < 5; star++)
            {
                tranStarMaterial.GetChild(star).gameObject.SetActive(false);
            }
            for (int star = 0; star < listMaterialPowerUp[i].star; star++)
            {
                tranStarMaterial.GetChild(star).gameObject.SetActive(true);
            }
        }

        for (int i = listMaterialPowerUp.Count; i < listSlolMaterialPowerUp.Length; i++)
        {
            listSlolMaterialPowerUp[i].GetChild(0).gameObject.SetActive(false);
            listSlolMaterialPowerUp[i].GetChild(1).gameObject.SetActive(false);
            listSlolMaterialPowerUp[i].GetChild(2).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Checks run in order: a main item, at least one material, a stored level below the cap, and
    /// enough coins for totalCostPowerUp. The cap test uses the item's stored level, not the
    /// preview.
    /// </summary>
    public void ButtonPowerUpItem()
    {
        if(curItemPowerUp.id != 0)
        {
            if (listMaterialPowerUp.Count > 0)
            {
                if (curItemPowerUp.level < ConstManager.CRAFT_MAX_LEVEL_STAR[curItemPowerUp.star])
                {
                    if (PlayerProfile.GetCoin() >= totalCostPowerUp)
                    {
                        StartEffectPowerUp();
                    }
                    else
                    {
                        LoadingScene.instance.PopUp("NOT ENOUGH COINS");
                    }
                }
                else
                {
                    LoadingScene.instance.PopUp("ITEM IS AT MAXIMUM STAR LEVEL");
                }
            }
            else
            {
                LoadingScene.instance.PopUp("EMPTY MATERIAL!");
            }  
        }     
        else
        {
            LoadingScene.instance.PopUp("NO ITEM SELECTED!");
        }
    }

    /// <summary>
    /// Two coroutines run side by side: FXEachSlotPowerUp plays the per-slot effects and sounds,
    /// and PowerUpSuccess commits the result after two seconds.
    /// </summary>
    private void StartEffectPowerUp()
    {
        PlayAudio(audioPowerUp1);
        StartCoroutine(FXEachSlotPowerUp());
        StartCoroutine(PowerUpSuccess());
    }

    /// <summary>
    /// Replays each slot's child 2 effect by switching it off and on and hides its icon and stars,
    /// 0.05 s apart; the second sound plays one second after the last slot.
    /// </summary>
    private IEnumerator FXEachSlotPowerUp()
    {
        for (int i = 0; i < listMaterialPowerUp.Count; i++)
        {
            GameObject go = listSlolMaterialPowerUp[i].GetChild(2).gameObject;
            go.SetActive(false);
            go.SetActive(true);
            listSlolMaterialPowerUp[i].GetChild(0).gameObject.SetActive(false);
            listSlolMaterialPowerUp[i].GetChild(1).gameObject.SetActive(false);
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(1f);
        PlayAudio(audioPowerUp2);
    }

    /// <summary>
    /// After the two-second effect, it writes the preview curExp and curLevel to the item through
    /// ItemsManager. Each material is removed from its kind's list, and that list is saved once per
    /// material. Then materials are cleared, totalCostPowerUp is charged and the preview is
    /// recomputed with no material experience.
    /// </summary>
    private IEnumerator PowerUpSuccess()
    {
        FxMainPowerUp.SetActive(false);
        FxMainPowerUp.SetActive(true);
        yield return new WaitForSeconds(2f);
        ItemsManager.instance.PowerUpItem(curItemPowerUp, curExp, curLevel);
        for (int i = 0; i < listMaterialPowerUp.Count; i++)
        {
            switch (listMaterialPowerUp[i].typeItem)
            {
                case ConstManager.KIND_SWORD:
                    ItemsManager.instance.listSwords.listSwords.Remove(listMaterialPowerUp[i]);
                    ItemsManager.instance.SaveSwords();
                    break;
                case ConstManager.KIND_ARMOR:
                    ItemsManager.instance.listArmors.listArmors.Remove(listMaterialPowerUp[i]);
                    ItemsManager.instance.SaveArmors();
                    break;
                case ConstManager.KIND_RING:
                    ItemsManager.instance.listRings.listRings.Remove(listMaterialPowerUp[i]);
                    ItemsManager.instance.SaveRings();
                    break;
                case ConstManager.KIND_PENDANT:
                    ItemsManager.instance.listPendants.listPendants.Remove(listMaterialPowerUp[i]);
                    ItemsManager.instance.SavePendants();
                    break;
            }
        }
        listMaterialPowerUp = new List<BaseItem>();
        totalExpMaterial = 0;
        // Charged before ShowExpVsNameItemCraft sets totalCostPowerUp back to 0; the coin check in
        // ButtonPowerUpItem ran two seconds earlier.
        MainMenuManager.instance.UpdateCoin(-totalCostPowerUp);
        MainMenuManager.instance.ShowRedDotInventory();
        ShowExpVsNameItemCraft();
        yield return new WaitForSeconds(1.5f);
        FxMainPowerUp.SetActive(false);
    }
    #endregion

    #region FUNCTION MATERIAL EVOVLE

    /// <summary>
    /// Evolve material slots, drawn the same way as the power-up ones.
    /// </summary>
    private void ShowListMaterialEvolve()
    {
        for (int i = 0; i < listMaterialEvolve.Count; i++)
        {
            listSlolMaterialEvolve[i].GetChild(0).gameObject.SetActive(true);
            listSlolMaterialEvolve[i].GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(listMaterialEvolve[i].avatar);
            Transform tranStarMaterial = listSlolMaterialEvolve[i].GetChild(1);
            tranStarMaterial.gameObject.SetActive(true);
            for (int star = 0; star < 5; star++)
            {
                tranStarMaterial.GetChild(star).gameObject.SetActive(false);
            }
            for (int star = 0; star < listMaterialEvolve[i].star; star++)
            {
                tranStarMaterial.GetChild(star).gameObject.SetActive(true);
            }
        }

        for (int i = listMaterialEvolve.Count; i < listSlolMaterialEvolve.Length; i++)
        {
            listSlolMaterialEvolve[i].GetChild(0).gameObject.SetActive(false);
            listSlolMaterialEvolve[i].GetChild(1).gameObject.SetActive(false);
            listSlolMaterialEvolve[i].GetChild(2).gameObject.SetActive(false);
        }
    }
    #endregion

    #region FUNCTION EVOLVE ITEM
    /// <summary>
    /// Fills the evolve panel only for a placed item below 5 stars. The target row shows star + 1
    /// stars, and the level caps come from CRAFT_MAX_LEVEL_STAR at the current and next star. The
    /// value after evolving is the current value plus valueUpgrade.
    /// </summary>
    private void ShowItemEvolve()
    {
        if (curItemEvolve.id != 0 && curItemEvolve.star < 5)
        {
            imgItemEvolve.SetActive(true);
            imgItemEvolve.transform.GetChild(0).GetComponent<Image>().sprite = PlayerProfile.GetItemIcon(curItemEvolve.avatar);
            Transform tranStars = imgItemEvolve.transform.GetChild(1);
            tranStars.gameObject.SetActive(true);
            for (int star = 0; star < 5; star++)
            {
                tranStars.GetChild(star).gameObject.SetActive(false);
            }
            for (int star = 0; star < curItemEvolve.star; star++)
            {
                tranStars.GetChild(star).gameObject.SetActive(true);
            }

            uiContentEvolve.SetActive(true);
            for(int i = 0; i < 5; i++)
            {
                tranStarEvolve.GetChild(i).gameObject.SetActive(false);
            }
            // A 2-star item lights stars 0–2 in the target row.
            for(int star = 0; star < curItemEvolve.star + 1; star++)
            {
                tranStarEvolve.GetChild(star).gameObject.SetActive(true);
            }
            txtLevelBeforeEvolve.text = ConstManager.CRAFT_MAX_LEVEL_STAR[curItemEvolve.star] + string.Empty;
            txtLevelAfterEvolve.text = ConstManager.CRAFT_MAX_LEVEL_STAR[curItemEvolve.star + 1] + string.Empty;
            // DATA_DES_VALUE_MAIN is indexed by typeItem - 1, matching kinds that start at one.
            txtNameValueEvolve.text = ConstManager.DATA_DES_VALUE_MAIN[curItemEvolve.typeItem - 1] + ".";
            switch (curItemEvolve.typeItem)
            {
                case ConstManager.KIND_SWORD:
                    txtValueBeforeEvolve.text = curItemEvolve.damage + string.Empty;
                    txtValueAfterEvolve.text = (curItemEvolve.damage + curItemEvolve.valueUpgrade) + string.Empty;
                    break;
                case ConstManager.KIND_ARMOR:
                    txtValueBeforeEvolve.text = curItemEvolve.armor + string.Empty;
                    txtValueAfterEvolve.text = (curItemEvolve.armor + curItemEvolve.valueUpgrade) + string.Empty;
                    break;
                case ConstManager.KIND_RING:
                    txtValueBeforeEvolve.text = curItemEvolve.perRateCrit + "%";
                    txtValueAfterEvolve.text = (curItemEvolve.perRateCrit + curItemEvolve.valueUpgrade) + "%";
                    break;
                case ConstManager.KIND_PENDANT:
                    txtValueBeforeEvolve.text = "+" + curItemEvolve.perIncHealth + "%";
                    txtValueAfterEvolve.text = "+" + (curItemEvolve.perIncHealth + curItemEvolve.valueUpgrade) + "%";
                    break;
            }

            // Adds the star's price to the running total, so the amount is right only when
            // totalCoinEvolve was zeroed before this call.
            UpdateTotalCoinEvolve((int)priceUpgradeStar[curItemEvolve.star]);
            // The label shows rateUpgradeFake for the current star. The roll compares against
            // rateUpgradeReal, and uses the rateUpgradeFake sum only to decide a forced success.
            UpdateTotalRateEvolve((int)curItemEvolve.rateUpgradeFake[curItemEvolve.star]);
            txtRateHammer.text = "(+0%)";
        }
        else
        {
            imgItemEvolve.SetActive(false);
            ResetHammer();
            uiContentEvolve.SetActive(false);
        }
    }

    public void ButtonUnEvolveItem()
    {
        ResetStateEvolve();
        MainMenuManager.instance.AudioUnEquipItem();
    }

    /// <summary>
    /// Checks run in order: below 5 stars, exactly three materials, enough coins, then enough gems
    /// for the hammers. Passing them all only opens the confirmation pop-up.
    /// </summary>
    public void ButtonEvolve()
    {
        if (curItemEvolve.star < 5)
        {
            if (listMaterialEvolve.Count == 3)
            {
                if (PlayerProfile.GetCoin() >= totalCoinEvolve)
                {
                    if (PlayerProfile.GetGem() >= totalGemEvolve)
                    {
                        ButtonConfirmEvolve(true);
                    }
                    else
                    {
                        LoadingScene.instance.PopUp("NOT ENOUGH GEMS");
                    }
                }
                else
                {
                    LoadingScene.instance.PopUp("NOT ENOUGH COINS");
                }
            }
            else
            {
                LoadingScene.instance.PopUp("NOT ENOUGH MATERIAL");
            }
        }
        else
        {
            LoadingScene.instance.PopUp("ITEM IS AT MAXIMUM STAR LEVEL");
        }
    }

    public void ButtonConfirmEvolve(bool check)
    {
        popupConfirmEvolve.SetActive(check);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Begins an evolve after confirmation: plays the first sound, restarts the main effect and
    /// launches two coroutines. FxEachSmallEvolve consumes the materials from 2.5 s on; StartEvolve
    /// decides and charges at 5.5 s.
    /// </summary>
    public void ButtonOKStartEvolve()
    {
        PlayAudio(audioEvolveStart1);
        FxMainEvolve.SetActive(false);
        FxMainEvolve.SetActive(true);
        evolveSuccess = false;
        popupConfirmEvolve.SetActive(false);
        // Real chance is the item's rateUpgradeReal for its star plus hammer points. If
        // rateUpgradeFake plus hammer points reaches 100, the real chance is raised to 100.
        int totalRateReal = (int)curItemEvolve.rateUpgradeReal[curItemEvolve.star] + totalRateHammer;
        int totalRateFake = (int)curItemEvolve.rateUpgradeFake[curItemEvolve.star] + totalRateHammer;
        if(totalRateFake >= 100)
        {
            totalRateReal = 100;
        }
        
        // Integer Random.Range excludes its upper bound, so ran runs from 1 to 100, and a chance
        // of 40 succeeds on 40 of the 100 values.
        int ran = Random.Range(1, 101);
        if (ran <= totalRateReal)
        {
            evolveSuccess = true;
        }
        else
        {
            evolveSuccess = false;
        }
        // Effects
        StartCoroutine(FxEachSmallEvolve());
        StartCoroutine(StartEvolve());
    }

    /// <summary>
    /// At 2.5 s each material is removed from its kind's list and the list is saved. Its slot
    /// effect is replayed, and its icon and stars are hidden 0.05 s later. The list is cleared 0.8
    /// s after the last one, so materials are consumed whatever the outcome.
    /// </summary>
    private IEnumerator FxEachSmallEvolve()
    {
        yield return new WaitForSeconds(2.5f);
        PlayAudio(audioEvolveStart2);
        for (int i = 0; i < listMaterialEvolve.Count; i++)
        {
            switch (listMaterialEvolve[i].typeItem)
            {
                case ConstManager.KIND_SWORD:
                    ItemsManager.instance.listSwords.listSwords.Remove(listMaterialEvolve[i]);
                    ItemsManager.instance.SaveSwords();
                    break;
                case ConstManager.KIND_ARMOR:
                    ItemsManager.instance.listArmors.listArmors.Remove(listMaterialEvolve[i]);
                    ItemsManager.instance.SaveArmors();
                    break;
                case ConstManager.KIND_RING:
                    ItemsManager.instance.listRings.listRings.Remove(listMaterialEvolve[i]);
                    ItemsManager.instance.SaveRings();
                    break;
                case ConstManager.KIND_PENDANT:
                    ItemsManager.instance.listPendants.listPendants.Remove(listMaterialEvolve[i]);
                    ItemsManager.instance.SavePendants();
                    break;
            }
            GameObject go = listSlolMaterialEvolve[i].GetChild(2).gameObject;
            go.SetActive(false);
            go.SetActive(true);
            yield return new WaitForSeconds(0.05f);
            listSlolMaterialEvolve[i].GetChild(0).gameObject.SetActive(false);
            listSlolMaterialEvolve[i].GetChild(1).gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.8f);
        listMaterialEvolve = new List<BaseItem>();
        MainMenuManager.instance.ShowRedDotInventory();
    }

    /// <summary>
    /// Waits 5.5 s, past the material effects, then draws its own 1–100 roll with the same rate
    /// rule. Example: real 40 plus 10 from hammers gives 50, which succeeds on rolls 1–50. If the
    /// fake rate is 95, adding 10 reaches 100, so any roll succeeds.
    /// </summary>
    private IEnumerator StartEvolve()
    {
        yield return new WaitForSeconds(5.5f);
        FxMainEvolve.SetActive(false);
        int totalRateReal = (int)curItemEvolve.rateUpgradeReal[curItemEvolve.star] + totalRateHammer;
        int totalRateFake = (int)curItemEvolve.rateUpgradeFake[curItemEvolve.star] + totalRateHammer;
        if (totalRateFake >= 100)
        {
            totalRateReal = 100;
        }

        int ran = Random.Range(1, 101);
        if (ran <= totalRateReal)
        {
            EvolveSuccess();
        }
        else
        {
            EvolveFailed();
        }
        // Coins and gems are charged on both outcomes. The totals are then zeroed, so the
        // following ShowItemEvolve prices from nothing.
        ResetHammer();
        MainMenuManager.instance.UpdateCoin(-totalCoinEvolve);
        MainMenuManager.instance.UpdateGem(-totalGemEvolve);
        totalCoinEvolve = 0;
        totalGemEvolve = 0;
        totalRateHammer = 0;
        totalRateEvolve = 0;
        ShowItemEvolve();
    }

    /// <summary>
    /// EvolveItem is called before the success pop-up reads the item, so the pop-up receives it
    /// after that call.
    /// </summary>
    private void EvolveSuccess()
    {
        PlayAudio(audioEvolveSuccess);
        ItemsManager.instance.EvolveItem(curItemEvolve);
        popUpSuccess.SetActive(true);
        popUpSuccess.GetComponent<UIEvolveSuccess>().SetValuePopUp(curItemEvolve);
    }

    private void EvolveFailed()
    {
        PlayAudio(audioEvolveFailed);
        popUpFailed.SetActive(true);
    }

    /// <summary>
    /// Placing an evolve material changed no totals, so removing one only drops it and redraws the
    /// slots and grid.
    /// </summary>
    public void ButtonUnMaterialEvolve(int index)
    {
        listMaterialEvolve.RemoveAt(index);
        ShowListMaterialEvolve();
        ResetUI(curIndexTypeInventory);
        MainMenuManager.instance.AudioUnEquipItem();
    }

    /// <summary>
    /// Works only while a main evolve item is placed. Selecting a hammer adds its rateUp to the
    /// bonus and its cost to the gems; deselecting subtracts them. The check mark follows isSelect.
    /// </summary>
    public void ButtonClickHammer(int index)
    {
        if(curItemEvolve.id != 0)
        {
            if (hammer[index].isSelect)
            {
                hammer[index].isSelect = false;
                UpdateTotalRateHammer(-hammer[index].rateUp);
                UpdateTotalGemEvolve(-hammer[index].cost);
                listCheckHammer[index].SetActive(false);
            }
            else
            {
                hammer[index].isSelect = true;
                UpdateTotalRateHammer(hammer[index].rateUp);
                UpdateTotalGemEvolve(hammer[index].cost);
                listCheckHammer[index].SetActive(true);
            }
            MainMenuManager.instance.AudioEquipItem();
        }
        else
        {
            LoadingScene.instance.PopUp("NO ITEM SELECTED!");
        }    
    }

    private void UpdateTotalCoinEvolve(int amount)
    {
        totalCoinEvolve += amount;
        txtCostCoin.text = totalCoinEvolve + string.Empty;
    }

    private void UpdateTotalGemEvolve(int amount)
    {
        totalGemEvolve += amount;
        txtCostGem.text = totalGemEvolve + string.Empty;
    }

    private void UpdateTotalRateHammer(int amount)
    {
        totalRateHammer += amount;
        txtRateHammer.text = "(+" + totalRateHammer + "%)";
    }

    /// <summary>
    /// Only updates the label; totalRateEvolve is left unchanged.
    /// </summary>
    private void UpdateTotalRateEvolve(int value)
    {
        txtRateEvolve.text = value + "%";
    }

    /// <summary>
    /// Clears the marks and flags of three hammers and the gem label. totalRateHammer and
    /// totalGemEvolve are left for the caller to zero.
    /// </summary>
    private void ResetHammer()
    {
        for(int i = 0; i < 3; i++)
        {
            listCheckHammer[i].SetActive(false);
            hammer[i].isSelect = false;
        }
        txtCostGem.text = "0";
    }

    public void ButtonClosePopUpFailed()
    {
        popUpFailed.SetActive(false);
    }
    #endregion

    /// <summary>
    /// A single AudioSource serves every clip, so a new clip cuts off the one playing; null clips
    /// are ignored.
    /// </summary>
    public void PlayAudio(AudioClip clip)
    {
        if (clip != null)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
