/*
 * Runs the shop screen: switching pack tabs, spending gems on stamina or coins, starting store
 * purchases for gem packs, and buying coin or gem chests that roll random items into the
 * inventory. A chest purchase first checks currency and free inventory space, stores the pack
 * index and chest count, and opens a confirm popup. Confirming rolls the items, grants them
 * through ItemsManager, charges the price once and plays a Spine chest animation that lays the
 * items into display slots. Each tap on the finished animation opens the pack's next chest for
 * free until countChestOpened reaches zero. Ad rewards and the ten-video counter reuse the same
 * chest path without charging.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

[System.Serializable]
public class ScaleRateItem
{
    public Dictionary<string, int> scaleRateItem;
}

public class UIShopManager : MonoBehaviour
{
    /// <summary>
    /// Shared handle other scripts use to reach the shop; Awake only sets it when it is still null,
    /// so the first UIShopManager to wake keeps it.
    /// </summary>
    public static UIShopManager instance;

    [Header("MAIN")]
    [SerializeField] private Transform uiMain;
    [SerializeField] private Transform uiBack;
    [SerializeField] private Transform[] buttonType;
    [SerializeField] private GameObject[] listPacks;
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject popUp_fullSlot;
    [SerializeField] private UIOpenCoinChestFree openChessFree;

    /// <summary>
    /// Index of the active tab, written by ButtonType.
    /// </summary>
    private int curIndexSelectType;
    private Vector3 orgScaleButtonType;
    /// <summary>
    /// Set once a chest pack's price has been taken, so later openings of the same pack never
    /// charge again; each new purchase resets it to false.
    /// </summary>
    private bool isUpdateMoney;

    [SerializeField] private PackStamina[] packStamina;
    [SerializeField] private PackCoin[] packCoins;
    [SerializeField] private PackGem[] packGems;
    [SerializeField] private PackItemCoin[] packCoinChest;
    [SerializeField] private PackItemGem[] packGemChest;
    [SerializeField] private GameObject chestAnim;
    [SerializeField] private SkeletonAnimator chestAnimator;
    [SerializeField] private GameObject[] listChestSlot;
    [SerializeField] private GameObject popUpConfirmBuy;

    /// <summary>
    /// Pack indices read by the roll and by the animation coroutines, which take the chest skin
    /// from them, so they must not change while a chest is opening.
    /// </summary>
    [HideInInspector] public int curIndexCoinChest;
    public int curIndexGemChest;
    /// <summary>
    /// Chests still to open in the current pack: set to the pack's countChest and lowered by one
    /// per opening; ButtonCloseChestAnim opens another while it is above zero.
    /// </summary>
    public int countChestOpened;
    /// <summary>
    /// Raised 0.6 seconds after the items appear; ButtonCloseChestAnim ignores taps until then and
    /// lowers it again after acting.
    /// </summary>
    [SerializeField] private bool canCloseAnim;
    /// <summary>
    /// Chooses the coin or gem path for the confirm button and for the follow-up openings of a
    /// pack.
    /// </summary>
    private bool isClickChestCoin;

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    void Start()
    {
        // Layout is adjusted before Init fills in the ten-video counter text.
        ScaleUI();
        Init();
    }

    private void ScaleUI()
    {
        // Only screens wider than 1.8:1 are changed: 2340x1080 gives about 2.17 and gets the wider
        // 2070 main panel and 2050 pack lists, scaled down and moved 75 units lower, while
        // 1920x1080 gives about 1.78 and keeps the prefab layout.
        float ratio = (float)Screen.width / (float)Screen.height;
        if (ratio > 1.8f)
        {
            uiBack.GetComponent<RectTransform>().anchoredPosition = new Vector3(120, -75, 0);
            uiMain.localScale = new Vector3(0.93f, 0.88f, 1);
            RectTransform rt = uiMain.GetComponent<RectTransform>();
            rt.localPosition = new Vector3(0, -75, 0);
            rt.sizeDelta = new Vector2(2070, rt.sizeDelta.y);
            for (int i = 0; i < listPacks.Length; i++)
            {
                RectTransform rtPack = listPacks[i].GetComponent<RectTransform>();
                rtPack.sizeDelta = new Vector2(2050, rtPack.sizeDelta.y);
            }
        }
    }

    private void Init()
    {
        //set text watch 10 video
        UpdateTextWatch10Video();
    }

    public void ButtonType(int index)
    {
        curIndexSelectType = index;
        // Assumes buttonType and listPacks have the same length and order; the chosen button shows
        // its first child and keeps full scale, every other button shrinks to 0.9 and hides its
        // pack list, and an index outside the range hides every list.
        for (int i = 0; i < buttonType.Length; i++)
        {
            if (i != index)
            {
                buttonType[i].GetChild(0).gameObject.SetActive(false);
                listPacks[i].SetActive(false);
                buttonType[i].localScale = Vector3.one * 0.9f;
            }
            else
            {
                buttonType[curIndexSelectType].GetChild(0).gameObject.SetActive(true);
                listPacks[curIndexSelectType].SetActive(true);
                buttonType[i].localScale = Vector3.one;
            }
        }

        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// /---- PACK STAMINA
    /// </summary>

    public void ButtonBuyPackStamina(int index)
    {
        // Stamina of 100 or more counts as full and is checked before the price, so a full player
        // sees FULL STAMINA whatever their gems.
        if (PlayerProfile.GetStamina() < 100)
        {
            int currentGems = PlayerProfile.GetGem();

            // Stamina is granted and the gem price subtracted through MainMenuManager, which holds
            // the balances.
            if (currentGems >= packStamina[index].priceGem)
            {
                //do buy pack stamina
                MainMenuManager.instance.UpdateStamina(packStamina[index].staminaRecive);
                MainMenuManager.instance.UpdateGem(-packStamina[index].priceGem);
                LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
                MainMenuManager.instance.PlayAudioButton();

            }
            else
            {
                LoadingScene.instance.PopUp("NOT ENOUGH GEMS");
                MainMenuManager.instance.PlayAudioNotEnough();
            }
        }
        else
        {
            LoadingScene.instance.PopUp("FULL STAMINA");
        }
    }

    public void ButtonWatchVideoStamina()
    {
        // Only requests the ad; the stamina itself is added by RewardWatchVideoStamina, which this
        // method does not call.
        if (PlayerProfile.GetInternetConnection())
        {
            RewardedManager.instance.ShowRewardedVideoAds((int)REWARD.REWARD_SHOP_STAMINA, "video_reward_shop_stamina");
            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
    }

    public void RewardWatchVideoStamina()
    {
        //bonus stamina
        MainMenuManager.instance.UpdateStamina(10);
    }

    /// <summary>
    /// /---- PACK COIN
    /// </summary>
    public void ButtonBuyPackCoin(int index)
    {
        int currentGems = PlayerProfile.GetGem();

        // Same gem check as the stamina pack but with no cap on coins received.
        if (currentGems >= packCoins[index].priceGem)
        {
            //do buy pack coin
            MainMenuManager.instance.UpdateCoin(packCoins[index].coinRecive);
            MainMenuManager.instance.UpdateGem(-packCoins[index].priceGem);
            LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {
            LoadingScene.instance.PopUp("NOT ENOUGH GEMS");
            MainMenuManager.instance.PlayAudioNotEnough();
        }

    }

    /// <summary>
    /// /---- PACK GEM
    /// </summary>

    public void ButtonBuyPackGem(int index)
    {
        // The pack index is passed as the store product ID and no gems are granted here;
        // BuyGemSuccessfully later looks up packGems with the same index.
        IAPControl.instance.BuyProductID(index);
        PlayerProfile.ClickIAP();
    }

    public void BuyGemSuccessfully(int index)
    {
        MainMenuManager.instance.UpdateGem(packGems[index].gemRecive);
        LoadingScene.instance.PopUp("BUY SUCCESSFULLY!");
    }

    //---- CHEST COIN
    public void ButtonOKConfirmOpen()
    {
        // Confirming passes isFree false, so the opening that follows charges the pack price.
        if (isClickChestCoin)
            BuyItemCoinSuccess(false);
        else
            BuyItemGemSuccess(false);
    }

    public void ButtonBuyPackCoinChest(int index)
    {
        // Currency is checked before inventory space, and nothing is charged until the player
        // confirms.
        if (PlayerProfile.GetCoin() < packCoinChest[index].price)
        {
            LoadingScene.instance.PopUp("NOT ENOUGH COINS");
            MainMenuManager.instance.PlayAudioNotEnough();
            return;
        }

        // Space is asked for countChest plus two items: with countChest 3 and 30 slots,
        // CheckSlotWhenBuy needs currItem + 5 < 30, so at most 24 counted items.
        if (!CheckSlotWhenBuy(packCoinChest[index].countChest + 2))
        {
            popUp_fullSlot.SetActive(true);
            return;
        }

        // Pack state is stored only after both checks pass, so a rejected tap leaves the previous
        // pack's state in place.
        curIndexCoinChest = index;
        isClickChestCoin = true;
        isUpdateMoney = false;
        countChestOpened = packCoinChest[curIndexCoinChest].countChest;
        ButtonOpenPopUpConfirm(true);
    }

    public void ButtonOpenPopUpConfirm(bool check)
    {
        popUpConfirmBuy.SetActive(check);
        MainMenuManager.instance.PlayAudioButton();
    }

    public void BuyItemCoinSuccess(bool isFree)
    {
        popUpConfirmBuy.SetActive(false);

        MainMenuManager.instance.PlayAudioOpenChest();
        // Builds cumulative weights: rates 50, 30, 20 give 50, 80, 100 with a sum of 100. The
        // array holds 50 entries, so a pack can list at most 50 items.
        float[] itemChances = new float[50];
        float sumItemChances = 0;
        for (int i = 0; i < packCoinChest[curIndexCoinChest].items.Length; i++)
        {
            sumItemChances += packCoinChest[curIndexCoinChest].items[i].rate;
            itemChances[i] = sumItemChances;
        }

        int numberItemReceived;
        // The integer Random.Range excludes its upper bound, so the roll runs from 1 to
        // ITEM_RATE_OPEN_CHEST_COUNT[2] minus one; above entry 1 gives three items, above entry 0
        // gives two, otherwise one.
        int randNumber = Random.Range(1, ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[2]);
        if (randNumber > ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[1])
            numberItemReceived = 3;
        else if (randNumber > ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[0])
            numberItemReceived = 2;
        else
            numberItemReceived = 1;

        List<ItemShop> receivedItems = new List<ItemShop>(numberItemReceived);

        for (int j = 0; j < numberItemReceived; j++)
        {
            // The float Random.Range includes both ends. The scan picks the first item whose
            // cumulative weight is at least the roll: with 50, 80, 100 a roll of 65 picks item 1,
            // and a roll of exactly 50 picks item 0 because the earlier bound is checked first.
            // One opening can pick the same item more than once.
            float randomChance = Random.Range(0, sumItemChances);
            float prev = 0;
            for (int i = 0; i < packCoinChest[curIndexCoinChest].items.Length; i++)
            {
                if (randomChance >= prev && randomChance <= itemChances[i])
                {
                    //update inventory
                    Item itemComponent = packCoinChest[curIndexCoinChest].items[i].item.GetComponent<Item>();
                    // Types other than the four listed are still shown and returned in
                    // receivedItems but are not added to the inventory.
                    switch (itemComponent.type)
                    {
                        case (int)ITEM_TYPE.SWORD:
                            ItemsManager.instance.AddSword(itemComponent);
                            break;
                        case (int)ITEM_TYPE.ARMOR:
                            ItemsManager.instance.AddArmor(itemComponent);
                            break;
                        case (int)ITEM_TYPE.RING:
                            ItemsManager.instance.AddRing(itemComponent);
                            break;
                        case (int)ITEM_TYPE.PENDANT:
                            ItemsManager.instance.AddPendant(itemComponent);
                            break;
                        default:
                            break;
                    }

                    receivedItems.Add(packCoinChest[curIndexCoinChest].items[i]);
                    break;
                }

                prev = itemChances[i];
            }
        }

        // The coroutine runs its setup up to the first wait at once, while curIndexCoinChest still
        // names this pack.
        StartCoroutine(ShowCoinChestAnim(receivedItems));

        // A pack with countChest 3 drops to 2 here on confirm; the next taps open chests at 1 and
        // 0, and the tap after that closes the animation. The price is taken only on a paid
        // opening that has not yet been charged.
        countChestOpened -= 1;
        if (!isFree && !isUpdateMoney)
        {
            MainMenuManager.instance.UpdateCoin(-packCoinChest[curIndexCoinChest].price);
            isUpdateMoney = true;
        }

        MainMenuManager.instance.ShowRedDotInventory();
    }

    IEnumerator ShowCoinChestAnim(List<ItemShop> items)
    {
        chestAnim.SetActive(true);
        // Turning the animator off and on, then reinitialising it with the pack's skin, resets the
        // Spine chest for each opening.
        chestAnimator.gameObject.SetActive(false);
        chestAnimator.gameObject.SetActive(true);
        chestAnimator.initialSkinName = packCoinChest[curIndexCoinChest].skinNameChest;
        chestAnimator.Initialize(true);
        //hide slot
        for (int i = 0; i < listChestSlot.Length; i++)
        {
            listChestSlot[i].SetActive(false);
        }
        // Slots stay hidden for 0.82 seconds before the items appear.
        yield return new WaitForSeconds(0.82f);
        MainMenuManager.instance.PlayAudioOpenItem();
        Transform slot;
        for (int i = 0; i < items.Count; i++)
        {
            // One item uses slot 1, two items use slots 3 and 4, and three items use slots 0 to 2,
            // so listChestSlot needs at least five entries.
            if (items.Count == 1)
                slot = listChestSlot[1].transform;
            else if (items.Count == 2)
                slot = listChestSlot[3 + i].transform;
            else
                slot = listChestSlot[i].transform;

            Item itemComponent = items[i].item.GetComponent<Item>();
            // Child 2 holds five star objects: all are hidden, then the first star count are
            // shown, so star must lie between 0 and 5.
            for (int j = 0; j < 5; j++)
            {
                slot.GetChild(2).GetChild(j).gameObject.SetActive(false);
            }
            for (int j = 0; j < itemComponent.star; j++)
            {
                slot.GetChild(2).GetChild(j).gameObject.SetActive(true);
            }
            slot.gameObject.SetActive(true);
            // Child 1 takes the sprite from the item prefab's first grandchild renderer. Swords
            // are tilted -45 degrees, and other items are reset to zero so a reused slot keeps no
            // earlier tilt.
            slot.GetChild(1).GetComponent<SpriteRenderer>().sprite = items[i].item.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite;

            if (itemComponent.type == (int)ITEM_TYPE.SWORD)
            {
                slot.GetChild(1).localEulerAngles = new Vector3(0, 0, -45);
            }
            else
            {
                slot.GetChild(1).localEulerAngles = Vector3.zero;
            }
        }

        yield return new WaitForSeconds(0.6f);
        // Only now will ButtonCloseChestAnim respond.
        canCloseAnim = true;
    }

    //---- CHEST GEM
    public void ButtonBuyPackGemChest(int index)
    {
        // Mirrors the coin chest purchase, but checks gems and stores the gem pack index.
        if (PlayerProfile.GetGem() < packGemChest[index].price)
        {
            LoadingScene.instance.PopUp("NOT ENOUGH GEMS");
            MainMenuManager.instance.PlayAudioNotEnough();
            return;
        }
        if (!CheckSlotWhenBuy(packGemChest[index].countChest + 2))
        {
            popUp_fullSlot.SetActive(true);
            return;
        }

        curIndexGemChest = index;
        isClickChestCoin = false;
        isUpdateMoney = false;
        countChestOpened = packGemChest[curIndexGemChest].countChest;
        ButtonOpenPopUpConfirm(true);
    }

    public void BuyItemGemSuccess(bool isFree)
    {
        // Same roll, grant and single-charge logic as BuyItemCoinSuccess, read from packGemChest
        // and charged in gems.
        popUpConfirmBuy.SetActive(false);

        MainMenuManager.instance.PlayAudioOpenChest();
        float[] itemChances = new float[50];
        float sumItemChances = 0;
        for (int i = 0; i < packGemChest[curIndexGemChest].items.Length; i++)
        {
            sumItemChances += packGemChest[curIndexGemChest].items[i].rate;
            itemChances[i] = sumItemChances;
        }

        int numberItemReceived;
        int randNumber = Random.Range(1, ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[2]);
        if (randNumber > ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[1])
            numberItemReceived = 3;
        else if (randNumber > ConstManager.ITEM_RATE_OPEN_CHEST_COUNT[0])
            numberItemReceived = 2;
        else
            numberItemReceived = 1;

        List<ItemShop> receivedItems = new List<ItemShop>(numberItemReceived);

        for (int j = 0; j < numberItemReceived; j++)
        {
            float randomChance = Random.Range(0, sumItemChances);
            float prev = 0;
            for (int i = 0; i < packGemChest[curIndexGemChest].items.Length; i++)
            {
                if (randomChance >= prev && randomChance <= itemChances[i])
                {
                    //update inventory
                    Item itemComponent = packGemChest[curIndexGemChest].items[i].item.GetComponent<Item>();
                    switch (itemComponent.type)
                    {
                        case (int)ITEM_TYPE.SWORD:
                            ItemsManager.instance.AddSword(itemComponent);
                            break;
                        case (int)ITEM_TYPE.ARMOR:
                            ItemsManager.instance.AddArmor(itemComponent);
                            break;
                        case (int)ITEM_TYPE.RING:
                            ItemsManager.instance.AddRing(itemComponent);
                            break;
                        case (int)ITEM_TYPE.PENDANT:
                            ItemsManager.instance.AddPendant(itemComponent);
                            break;
                        default:
                            break;
                    }

                    receivedItems.Add(packGemChest[curIndexGemChest].items[i]);
                    break;
                }
                prev = itemChances[i];
            }
        }
        StartCoroutine(ShowGemChestAnim(receivedItems));

        countChestOpened -= 1;
        if (!isFree && !isUpdateMoney)
        {
            MainMenuManager.instance.UpdateGem(-packGemChest[curIndexGemChest].price);
            isUpdateMoney = true;
        }

        MainMenuManager.instance.ShowRedDotInventory();
    }

    IEnumerator ShowGemChestAnim(List<ItemShop> items)
    {
        // Same sequence as ShowCoinChestAnim, with the skin taken from the gem pack.
        chestAnim.SetActive(true);
        chestAnimator.gameObject.SetActive(false);
        chestAnimator.gameObject.SetActive(true);
        chestAnimator.initialSkinName = packGemChest[curIndexGemChest].skinNameChest;
        chestAnimator.Initialize(true);
        //hide slot
        for (int i = 0; i < listChestSlot.Length; i++)
        {
            listChestSlot[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.82f);
        MainMenuManager.instance.PlayAudioOpenItem();
        Transform slot;
        for (int i = 0; i < items.Count; i++)
        {
            if (items.Count == 1)
                slot = listChestSlot[1].transform;
            else if (items.Count == 2)
                slot = listChestSlot[3 + i].transform;
            else
                slot = listChestSlot[i].transform;

            Item itemComponent = items[i].item.GetComponent<Item>();
            for (int j = 0; j < 5; j++)
            {
                slot.GetChild(2).GetChild(j).gameObject.SetActive(false);
            }
            for (int j = 0; j < itemComponent.star; j++)
            {
                slot.GetChild(2).GetChild(j).gameObject.SetActive(true);
            }
            slot.gameObject.SetActive(true);
            slot.GetChild(1).GetComponent<SpriteRenderer>().sprite = items[i].item.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite;

            if (itemComponent.type == (int)ITEM_TYPE.SWORD)
            {
                slot.GetChild(1).localEulerAngles = new Vector3(0, 0, -45);
            }
            else
            {
                slot.GetChild(1).localEulerAngles = Vector3.zero;
            }
        }

        yield return new WaitForSeconds(0.6f);
        canCloseAnim = true;
    }

    public void ButtonCloseChestAnim()
    {
        // Taps during the animation are ignored. After it, a tap either hides the chest when no
        // chests remain or opens the next one for free.
        if (canCloseAnim)
        {
            if (countChestOpened <= 0)
            {
                chestAnim.SetActive(false);
            }
            else
            {
                if (isClickChestCoin)
                    BuyItemCoinSuccess(true);
                else
                    BuyItemGemSuccess(true);
            }
            canCloseAnim = false;
        }
    }

    public void ClosePopupConfirm()
    {
        popUpConfirmBuy.SetActive(false);
    }

    public void CloseAnim()
    {
        anim.Play("Close", 0, 0);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// Counts only entries whose isSelect flag is false; an empty list gives 0.
    /// </summary>
    private int CountItem(List<BaseItem> list)
    {
        int amount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isSelect)
                amount += 1;
        }

        return amount;
    }

    /// <summary>
    /// Sums the counted items across the four item lists. The purchase is refused when the count
    /// plus amount reaches or passes the slot limit, so the limit itself is never filled.
    /// </summary>
    private bool CheckSlotWhenBuy(int amount)
    {
        //number item in inventory
        int currItem = CountItem(ItemsManager.instance.listSwords.listSwords) + CountItem(ItemsManager.instance.listArmors.listArmors) +
            CountItem(ItemsManager.instance.listRings.listRings) + CountItem(ItemsManager.instance.listPendants.listPendants);

        if (currItem + amount >= PlayerProfile.GetSlotInventory())
            return false;

        return true;
    }

    public void ClosePopUpSlot()
    {
        popUp_fullSlot.SetActive(false);
        MainMenuManager.instance.PlayAudioButton();
    }

    /// <summary>
    /// /----- CHEST WATCH VIDEO
    /// </summary>
    public void RewardWatchChestFree()
    {
        // Passes the ad reward on to the free coin chest component.
        openChessFree.RewardWatchVideoChestWatch();
    }

    public void RewardChest(int countChest, int indexChest, bool isCoinChest)
    {
        // Opens chests without charging and skips the currency check, the space check and the
        // confirm popup. isUpdateMoney is not reset, but isFree true keeps the price from being
        // taken.
        countChestOpened = countChest;
        if (isCoinChest)
        {
            curIndexCoinChest = indexChest;
            isClickChestCoin = true;
            BuyItemCoinSuccess(true);
        }
        else
        {
            curIndexGemChest = indexChest;
            isClickChestCoin = false;
            BuyItemGemSuccess(true);
        }
    }

    /// <summary>
    ///  /----- MODE WATCH 10 VIDEO
    /// </summary>
    [SerializeField] private Text txtCountWatchVideo;

    public void ButtonWatch10Video()
    {
        if (PlayerProfile.GetInternetConnection())
        {
            // Like the stamina ad, this only requests the video; RewardWatch10Video handles the
            // count.
            RewardedManager.instance.ShowRewardedVideoAds((int)REWARD.REWARD_WATCH10VIDEO, "video_reward_watch10video");
            MainMenuManager.instance.PlayAudioButton();
        }
        else
        {
            LoadingScene.instance.PopUp("No Internet Connection!");
        }
    }

    public void RewardWatch10Video()
    {
        // The count is stored in PlayerProfile, so it survives sessions. At 9 the next video makes
        // 10, which resets it to 0, grants a gem chest and shows 0/10.
        int count = PlayerProfile.GetCountWatch10Video();
        count += 1;
        if (count >= 10)
        {
            count = 0;
            RewardDoneWatch10Video();
        }
        PlayerProfile.SetCountWatch10Video(count);
        UpdateTextWatch10Video();
    }

    private void RewardDoneWatch10Video()
    {
        //receive 1 gem chest
        int rand = Random.Range(0, 3);
        rand *= 2;
        RewardChest(1, rand, false);
    }

    private void UpdateTextWatch10Video()
    {
        int count = PlayerProfile.GetCountWatch10Video();
        // Shows the saved count out of ten, for example 3/10.
        txtCountWatchVideo.text = count + "/10";
    }
}
