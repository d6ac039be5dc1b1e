/*
 * Holds per-map settings: name, boss and item drop rates, coin rewards per star, drop and reward
 * items, missions and enemy prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapDetail : MonoBehaviour
{
    public static MapDetail instance;

    public string mapName;
    public bool haveBoss;
    public float dropRateBoss;
    [Header("<= 4 NHE A BINH")]public int countDropBoss;

    public bool isRandomItem;
    public int indexRandomItem;
    public float dropRateItem;

    public int[] coinRewardStar;

    public List<ItemDrop> itemDrops;
    public List<Item> listItems;
    public List<MissionInGame> listMissionInGame;

    public List<Mission> listMission;

    public List<GameObject> listEnemies;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Lets another script make this map's component the static instance, since Awake leaves the
    /// last-awakened map current.
    /// </summary>
    public void SetInstance() 
    {
        instance = this;
    }

   
}
