public static class ConstManager
{
    // Item types, as in Item.type and BaseItem.typeItem
    public enum TypeItem
    {
        Sword = 1,
        Armor,
        Ring,
        Pendant
    }

    // Inventory filters of the craft panel (KIND_EVERYTHING shows all types)
    public const int KIND_SWORD = 1;
    public const int KIND_ARMOR = 2;
    public const int KIND_RING = 3;
    public const int KIND_PENDANT = 4;
    public const int KIND_EVERYTHING = 5;

    // Max level of an item by its star (index star, 0-5)
    public static int[] CRAFT_MAX_LEVEL_STAR = { 10, 20, 30, 40, 50, 60 };

    // What evolving raises, by item type (index typeItem - 1)
    public static string[] DATA_DES_VALUE_MAIN = { "INCREASE ATTACK", "INCREASE ARMOR", "INCREASE CRIT RATE", "INCREASE HEALTH" };

    // Descriptions of the skills: dash, skill 1, skill 2, skill 3
    public static string[] DATA_DESCRIPTION_SKILL =
    {
        "DASH FORWARD THROUGH THE ENEMIES.",
        "THREE FLAMING SLASHES AT THE ENEMIES IN FRONT.",
        "CRACK THE GROUND WITH ICE AND THROW THE ENEMIES INTO THE AIR.",
        "A MERCILESS STRIKE THAT DEALS HEAVY DAMAGE TO THE ENEMIES IN FRONT."
    };

    // Descriptions of the passives, followed by their rate in percent
    public static string[] DATA_DESCRIPTION_PASSIVE =
    {
        "INCREASE CRITICAL RATE BY",
        "INCREASE THE CHANCE TO BLOCK AN ATTACK BY",
        "WHEN HEALTH FALLS BELOW 40%, INCREASE DAMAGE BY"
    };

    // Cumulative thresholds of a chest roll Random.Range(1, 100): <= 60 gives 1 item, <= 90 gives 2, else 3
    public static int[] ITEM_RATE_OPEN_CHEST_COUNT = { 60, 90, 100 };

    // Weights of 0, 1, 2 and 3 extra options on a new item
    public static int[] ITEM_RATE_OPTION = { 40, 30, 20, 10 };

    // Tips shown on the loading screen
    public static string[] TIPS =
    {
        "DASH TO DODGE THE ENEMIES' ATTACKS.",
        "UPGRADE YOUR SKILLS WITH SKILL POINTS AND YOUR PASSIVES WITH COINS.",
        "POWER UP AND EVOLVE YOUR ITEMS IN THE CRAFT MENU.",
        "COMPLETE THE MISSIONS OF A MAP TO EARN MORE STARS.",
        "WATCH VIDEOS IN THE MAIN MENU FOR FREE COINS, GEMS, SKILL POINTS AND STAMINA."
    };

    // Minutes to wait between two free video rewards: coin, gem, skill point, stamina
    public static int[] ADS_REWARD_TIME_RECIVED = { 5, 10, 15, 10 };

    // Placement names of the free video rewards of the main menu: coin, gem, skill point, stamina
    public static string[] ADS_REWARD_TYPE_MAINMENU = { "video_reward_coin", "video_reward_gem", "video_reward_skillpoint", "video_reward_stamina" };
}
