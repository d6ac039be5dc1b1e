/*
 * Daily login reward panel on a 14-day track. Days 1–7 are on the first list and days 8–14 on the
 * second, and counts past 14 keep cycling through days 8–14. On start it reads the login count and
 * the claimed state from PlayerProfile and marks earlier days as claimed. It then highlights
 * today's reward or, if today is already claimed, shows the disabled-claim button. ButtonClaim
 * pays out today's reward through MainMenuManager, ItemsManager or UIShopManager and stores a
 * claimed flag in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using static PlayerProfile;

public class UILogin7Day : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake sets this; later copies leave it pointing at the first.
    /// </summary>
    public static UILogin7Day instance;

    [SerializeField]
    private GameObject uiList1, uiList2;

    [SerializeField]
    private Transform[] listUIReward;

    [SerializeField]
    private GameObject btnDisableClaim;

    /// <summary>
    /// Day on the reward track, 1 to 14 after wrapping. It also indexes listUIReward as countLogin
    /// - 1, so it must be at least 1.
    /// </summary>
    [SerializeField]
    private int countLogin;

    [SerializeField]
    private Text txtLogin;

    /// <summary>
    /// True only while today's reward can be claimed. ButtonClaim checks it, so one session can't
    /// pay the same day twice.
    /// </summary>
    bool isReady = false;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        SetUIStart();
    }

    void SetUIStart()
    {
        countLogin = GetCountDayLogin();

        if(countLogin > 14)
        {
            // Wraps days past 14 into the 8–14 range. Day 15 gives (7 % 7) + 8 = 8, day 21 gives
            // 14, and day 22 gives 8 again.
            countLogin = (countLogin - 8) % 7 + 8;
        }

        SetTextLogin(countLogin);
        // Days 1–7 use the first list. Days before today get their claimed mark (child 2 of child
        // 2), so day 4 marks entries 0 to 2.
        if(countLogin < 8)
        {
            uiList1.SetActive(true);
            uiList2.SetActive(false);

            if(countLogin > 1)
            {
                for(int i = 0; i < countLogin - 1; i++)
                {
                    listUIReward[i].GetChild(2).GetChild(2).gameObject.SetActive(true);
                }
            }
        }
        else
        {
            uiList1.SetActive(false);
            uiList2.SetActive(true);

            if(countLogin > 8)
            {
                // The second list starts at entry 7 (day 8), so day 10 marks entries 7 and 8 as
                // claimed.
                for (int i = 7; i < countLogin - 1; i++)
                {
                    listUIReward[i].GetChild(2).GetChild(2).gameObject.SetActive(true);
                }
            }
        }

        // If unclaimed, shows today's highlight (child 0) and allows claiming. Otherwise it marks
        // today claimed and locks the button.
        if (!CheckClaimedLogin())
        {
            listUIReward[countLogin - 1].GetChild(0).gameObject.SetActive(true);
            isReady = true;
        }
        else
        {
            listUIReward[countLogin - 1].GetChild(2).GetChild(2).gameObject.SetActive(true);

            btnDisableClaim.SetActive(true);
            isReady = false;
        }
    }

    void SetTextLogin(int count)
    {
        // Days 8–14 display as 1–7, so day 10 reads 3/7.
        if(count >= 8)
        {
            count = count - 7;
        }

        txtLogin.text = "LOGIN (<color=#13FF00FF>" + count + "</color>/7)";
    }

    public void ButtonClaim()
    {
        if (isReady)
        {
            // Days 3 and 6 open a chest through RewardChest and show no popup here. Day 7 grants
            // one item of each of the four types.
            switch (countLogin)
            {
                case 1:
                    MainMenuManager.instance.UpdateCoin(3000);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 2:
                    MainMenuManager.instance.UpdateGem(50);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 3:
                    RewardChest(1, true);
                    break;
                case 4:
                    MainMenuManager.instance.UpdateCoin(10000);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 5:
                    MainMenuManager.instance.UpdateGem(150);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 6:
                    RewardChest(1, false);
                    break;
                case 7:
                    Reward7DaySetGolden();
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 8:
                    MainMenuManager.instance.UpdateCoin(15000);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 9:
                    RandomItemReward("Ring", 4);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 10:
                    MainMenuManager.instance.UpdateGem(300);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 11:
                    RandomItemReward("Pendant", 4);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 12:
                    MainMenuManager.instance.UpdateCoin(25000);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 13:
                    RandomItemReward("Armor", 4);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
                case 14:
                    RandomItemReward("Sword", 4);
                    LoadingScene.instance.PopUp("SUCCESSFULLY!");
                    break;
            }

            // Locks the button, swaps today's highlight for the claimed mark and stores the
            // claimed flag.
            btnDisableClaim.SetActive(true);
            isReady = false;

            listUIReward[countLogin - 1].GetChild(2).GetChild(2).gameObject.SetActive(true);
            listUIReward[countLogin - 1].GetChild(0).gameObject.SetActive(false);
            SetTextLogin(countLogin);
            PlayerPrefs.SetInt("login_7_claimed", 1);
            MainMenuManager.instance.AudioEquipItem();
        }
    }

    void Reward7DaySetGolden()
    {
        RandomItemReward("Sword", 3);
        RandomItemReward("Armor", 3);
        RandomItemReward("Ring", 3);
        RandomItemReward("Pendant", 3);
    }

    void RandomItemReward(string typeName, int color)
    {
        // The int overload of Random.Range excludes the max, so star is 0, 1 or 2. The path is
        // Item/<type>/<type>_<color>_<star>, e.g. Item/Ring/Ring_4_1.
        int star = Random.Range(0, 3);

        string nameItem = typeName + "_" + color + "_" + star;

        Item item = Resources.Load<GameObject>("Item/" + typeName + "/" + nameItem).GetComponent<Item>();

        switch (typeName)
        {
            case "Sword":
                ItemsManager.instance.AddSword(item);
                break;

            case "Armor":
                ItemsManager.instance.AddArmor(item);
                break;

            case "Ring":
                ItemsManager.instance.AddRing(item);
                break;

            case "Pendant":
                ItemsManager.instance.AddPendant(item);
                break;
        }
    }

    void RewardChest(int count, bool isCoinChest)
    {
        // Coin chests get odd indexes 1, 3, 5 and other chests get even 0, 2, 4. A roll of 2 gives
        // 5 for coins and 4 otherwise.
        int index = Random.Range(0, 3);

        if (isCoinChest)
        {
            index = index * 2 + 1;
        }
        else
        {
            index = index * 2;
        }

        UIShopManager.instance.RewardChest(count, index, isCoinChest);
    }
}
