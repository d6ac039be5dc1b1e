/// <summary>
/// Item kinds valued 1 to 4; the default value 0 names none.
/// </summary>
public enum ITEM_TYPE
{
    SWORD = 1,
    ARMOR = 2,
    RING = 3,
    PENDANT = 4
}
