/*
 * Fills the map info panel for the map at GamePlayManager.curIndexMap and starts a match from it.
 * OnEnable takes that map's object from SelectMapPanel and points the MapDetail and WaveManager
 * static instances at it. It then draws enemies, drop rewards, missions and earned stars from
 * MapDetail and the saved map list. Fight spends stamina and loads gameplay unless it shows the
 * full-inventory warning. Map and ListMap are the serialized records of each map's lock state and
 * stars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InforMapManager : MonoBehaviour
{
    [SerializeField] Image[] listImgEnemies;
    [SerializeField] Image[] listImgItems;
    [SerializeField] Sprite[] imgBoss;
    [SerializeField] Image imgBossPanel;
    [SerializeField] Sprite[] spriteNamePanel;
    [SerializeField] Image imgNamePanel;
    [SerializeField] Text[] listTextMission;
    [SerializeField] Sprite[] imgRandomItem;
    [SerializeField] Text mapName;
    [SerializeField] Transform goldStar;
    [SerializeField] GameObject uiFullSlot;

    private MapDetail detail;
    private ListMap listMap;

    public static bool isShowFullSlotInventory;

    private void OnEnable()
    {
        GamePlayManager.curMap = SelectMapPanel.instance.listInforMap[GamePlayManager.curIndexMap];
        // Each page holds fifteen maps, so map index 17 selects page 1.
        GamePlayManager.curPanelSelectMap = GamePlayManager.curIndexMap / 15;

        // Repointing both static instances here means later code reading MapDetail.instance or
        // WaveManager.instance sees the chosen map.
        GamePlayManager.curMap.GetComponent<MapDetail>().SetInstance();
        GamePlayManager.curMap.GetComponent<WaveManager>().SetInstance();

        detail = MapDetail.instance;

        listMap = GamePlayManager.listMaps;

        mapName.text = detail.mapName;
        DisplayListEnemies();
        DisplayListDropReward();
        DisplayListTextMission();
        DisplayStar();
    }

    void DisplayListEnemies()
    {
        imgBossPanel.sprite = imgBoss[GamePlayManager.curPanelSelectMap];

        imgNamePanel.sprite = spriteNamePanel[GamePlayManager.curPanelSelectMap];
        imgNamePanel.SetNativeSize();

        for (int i = 0; i < listImgEnemies.Length; i++)
            listImgEnemies[i].gameObject.SetActive(false);

        // At most five enemies are shown, taken from the end of the list backwards: with seven
        // enemies, slots 0 to 4 get indices 6, 5, 4, 3 and 2.
        int lastIndex = detail.listEnemies.Count - 1;

        int countShow;

        if (detail.listEnemies.Count < 5)
        {
            countShow = detail.listEnemies.Count;
        }
        else
        {
            countShow = 5;
        }

        for (int i = 0; i < countShow; i++)
        {
            listImgEnemies[i].gameObject.SetActive(true);

            listImgEnemies[i].sprite = detail.listEnemies[lastIndex - i].GetComponent<Entity>().image;
        }
        
    }

    void DisplayListDropReward()
    {
        for (int i = 0; i < listImgItems.Length; i++)
            listImgItems[i].gameObject.SetActive(false);

        int countShow;

        if (detail.listItems.Count < 5)
            countShow = detail.listItems.Count;
        else
            countShow = 5;

        for (int i = 0; i < countShow; i++)
        {
            listImgItems[i].gameObject.SetActive(true);

            listImgItems[i].sprite = detail.listItems[i].GetComponent<Item>().imageInventory;

            Transform frame = listImgItems[i].transform.GetChild(0);

            // Each item frame has five star icons; all are hidden first, then as many as the
            // item's star count are shown.
            for (int j = 0; j < 5; j++)
                frame.GetChild(j).gameObject.SetActive(false);

            for (int j = 0; j < detail.listItems[i].star; j++)
            {
                frame.GetChild(j).gameObject.SetActive(true);
            }
        }

        // With a random item, the last shown slot's sprite is replaced by the random-item picture
        // chosen by indexRandomItem.
        if(detail.isRandomItem)
            listImgItems[countShow - 1].sprite = imgRandomItem[detail.indexRandomItem];
    }

    void DisplayListTextMission()
    {
        // Exactly three mission lines are filled from the first three in-game missions, so the map
        // needs at least three.
        for (int i = 0; i < 3; i++)
        {
            MissionInGame missionInGame = detail.listMissionInGame[i];
            Mission missionDetail = detail.listMission[missionInGame.id];

            //set text = id mission + giá trị mission + giá trị name 
            if(missionInGame.id !=1)
                listTextMission[i].text = missionDetail.name1 + " " + missionInGame.value + string.Empty + missionDetail.name2;
            else
                listTextMission[i].text = missionDetail.name1 + string.Empty + missionDetail.name2;
        }
    }

    void DisplayStar() 
    {
        // Stars are drawn only when a saved map list exists; the three star icons are reset before
        // the earned count is lit.
        if (listMap != null) 
        {
            for (int i = 0; i < 3; i++)
                goldStar.GetChild(i).gameObject.SetActive(false);
            
            int star = listMap.listMaps[GamePlayManager.curIndexMap].star;

            if(star!=0)
                for (int i = 0; i < star; i++) 
                {
                    goldStar.GetChild(i).gameObject.SetActive(true);
                }
            
        }
            
    }

    public void GetMaps() 
    {
        string json = PlayerPrefs.GetString("ListMap");
        if (!json.Equals(string.Empty))
        {
            // The saved ListMap JSON is parsed only when the stored string is non-empty; otherwise
            // listMap is left unchanged.
            listMap = JsonUtility.FromJson<ListMap>(PlayerPrefs.GetString("ListMap"));
        }
    }

    public void CanCel() {

        if (SelectMapPanel.isClickNext)
            GamePlayManager.curIndexMap--;

        SelectMapPanel.instance.EnableInforMap(false);
    }


    public void Fight() 
    {

        if (PlayerProfile.GetStamina() >= 10)
        {

            int sum = CountItem(ItemsManager.instance.listSwords.listSwords) + CountItem(ItemsManager.instance.listArmors.listArmors) +
                CountItem(ItemsManager.instance.listRings.listRings) + CountItem(ItemsManager.instance.listPendants.listPendants);


            // The full-inventory warning appears once: with 20 slots and 18 unselected items, 17 <
            // 18 shows it and sets the flag, and a later press starts the match because the flag
            // is then set.
            if (PlayerProfile.GetSlotInventory() - 3 < sum && (!isShowFullSlotInventory))
            {
                ShowFullSlot(true);
                isShowFullSlotInventory = true;
            }
            else
            {
                SelectMapPanel.instance.EnableInforMap(false);
                SelectMapPanel.instance.EnableSelectMap(false);

                // Stamina is deducted only on the path that loads gameplay.
                PlayerProfile.AddStamina(-10);

                LoadingScene.instance.LoadGamePlay();      
            }

            // The fight sound plays whether the warning or the match start was chosen.
            SelectMapPanel.instance.AudioFight();
        }
        else
        {
            LoadingScene.instance.PopUp("NOT ENOUGH STAMINA, GET STAMINA FREE IN SHOP");
        }

    }

    int CountItem(List<BaseItem> list) 
    {
        int count = 0;
        for(int i=0; i<list.Count;i++) 
        {
            if (!list[i].isSelect)
                count++;
        }
        return count;
    }

    public void ShowFullSlot(bool check) 
    {
        uiFullSlot.SetActive(check);
    }
}



[System.Serializable]
public class Map
{
    public int index;
    public int state;//1:active, 2:lock, 3:pass
    public int star;
    public Map(int index, int state, int star)
    {
        this.index = index;
        this.state = state;
        this.star = star;
    }
}
[System.Serializable]
public class ListMap
{
    public List<Map> listMaps;
    public ListMap(int size)
    {
        listMaps = new List<Map>();
        for (int i = 0; i < size; i++)
        {
            // Every map starts locked (state 2) with zero stars.
            listMaps.Add(new Map(i, 2, 0));
        }
        // Unlocks the first map; size must be at least 1 for listMaps[0] to exist.
        listMaps[0].state = 1;
    }
}
