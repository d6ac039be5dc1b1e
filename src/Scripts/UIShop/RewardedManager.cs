/*
 * Shows rewarded videos and pays out their rewards. ShowRewardedVideoAds hands the placement name
 * to FireBaseControl.LogEvent, then gives Ads.ShowRewarded a callback that runs Reward with the
 * id. Reward routes that id to the UI manager that grants it.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardedManager : MonoBehaviour
{
    public static RewardedManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowRewardedVideoAds(int rewardId, string placement)
    {
        FireBaseControl.LogEvent(placement);
        // The lambda captures rewardId, so each callback pays the reward it was requested for,
        // whatever is shown later.
        Ads.ShowRewarded(() => Reward(rewardId));
    }

    private void Reward(int rewardId)
    {
        // Ids 11–14, and any below 1 or above 18, match no case and grant nothing.
        switch (rewardId)
        {
            case 1:
                UIShopManager.instance.RewardWatchChestFree();
                break;
            case 2:
                UIInventoryManager.instance.RewardedOpenSlot();
                break;
            case 3:
                UIPlayerController.instance.RewardBuffDamage();
                break;
            case 4:
                UIPlayerController.instance.RewardBuffArmor();
                break;
            case 5:
            case 6:
            case 7:
            case 8:
                // Ids 5–8 become 0–3 for RewardedWatchVideo; for example, id 7 gives 2.
                UIRewardManager.instance.RewardedWatchVideo(rewardId - 5);
                break;
            case (int)REWARD.REWARD_SHOP_STAMINA:
                UIShopManager.instance.RewardWatchVideoStamina();
                break;
            case (int)REWARD.REWARD_WATCH10VIDEO:
                UIShopManager.instance.RewardWatch10Video();
                break;
            case 15:
                UICraftManager.instance.RewardedOpenSlot();
                break;
            case 16:
                UISpinController.instance.RewardWatchVideo();
                break;
            case 17:
                UIInventoryManager.instance.RewardOpenSlotRing();
                break;
            case 18:
                UIInventoryManager.instance.RewardOpenSlotPendant();
                break;
        }
    }
}
