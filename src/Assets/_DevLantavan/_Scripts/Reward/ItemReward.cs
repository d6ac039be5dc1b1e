/*
 * Pairs a reward sprite with its star count.
 */
using UnityEngine;

public class ItemReward
{
    public Sprite img;
    public int star;

    public ItemReward(Sprite img, int star)
    {
        this.img = img;
        this.star = star;
    }
}
