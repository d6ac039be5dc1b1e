// Rewarded-video ids (1-8 and 15-18 are used as literals by the other callers)
public enum REWARD
{
    REWARD_SHOP_STAMINA = 9,
    REWARD_WATCH10VIDEO = 10
}
