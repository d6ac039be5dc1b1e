/*
 * Draws one page of fifteen maps on the select screen from the saved GamePlayManager.listMaps and
 * handles map and back button presses. OnEnable refreshes the page only while the current page is
 * below 2. SelectMap opens the info panel for any map that is not locked, and Back closes the
 * selector, also loading the main menu when another scene is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectMapManager : MonoBehaviour
{
    [SerializeField] int sizeMap;
    [SerializeField] int indexPanel;
    public ListMap listMaps;

    //--UI
    [SerializeField] Transform[] maps;
    [SerializeField] GameObject[] path;
    [SerializeField] int totalStar;
    //--UI

    private void OnEnable() {

        if (GamePlayManager.curPanelSelectMap<2)
        {
            listMaps = GamePlayManager.listMaps;
            UpdateUIMap();
        }
    }

    void UpdateUIMap()
    {
        // Page 1 covers saved maps 15 to 29, drawn on local slots 0 to 14.
        int start = GamePlayManager.curPanelSelectMap * 15;
        // totalStar is rebuilt from zero on each refresh and adds up stars of passed maps only.
        totalStar = 0;


        int end = (GamePlayManager.curPanelSelectMap + 1) * 15;
        for (int i = start; i < end; i++)
        {
            Map map = listMaps.listMaps[i];

            int index = i - GamePlayManager.curPanelSelectMap * 15;

            switch (map.state)
            {
                case 1:
                    maps[index].GetChild(0).gameObject.SetActive(true);
                    maps[index].GetChild(1).gameObject.SetActive(false);
                    maps[index].GetChild(2).gameObject.SetActive(false);
                    // Because index is 0 to 14 here, child 4 is shown for every slot except 6 and
                    // 14.
                    if(index%15!=6&&(index%14!=0||index==0))
                        maps[index].GetChild(4).gameObject.SetActive(true);
                    break;
                case 2:
                    maps[index].GetChild(1).gameObject.SetActive(true);
                    maps[index].GetChild(0).gameObject.SetActive(false);
                    maps[index].GetChild(2).gameObject.SetActive(false);
                    // Locked maps hide their path object; passed maps show it.
                    path[index].gameObject.SetActive(false);
                    break;
                case 3:
                    maps[index].GetChild(2).gameObject.SetActive(true);
                    maps[index].GetChild(0).gameObject.SetActive(false);
                    maps[index].GetChild(1).gameObject.SetActive(false);
                    if (index % 15 != 6 && (index % 14 != 0 || index == 0))
                        maps[index].GetChild(4).gameObject.SetActive(true);
                    maps[index].GetChild(3).gameObject.SetActive(true);
                    path[index].SetActive(true);
                    // Star icons are reset before the earned count is lit, so icons left lit by an
                    // earlier refresh do not stay on.
                    Transform star = maps[index].GetChild(3).GetChild(1);
                    for (int j = 0; j < star.childCount; j++)
                        star.GetChild(j).gameObject.SetActive(false);
                    for (int j = 0; j < map.star; j++)
                        star.GetChild(j).gameObject.SetActive(true);
                    break;
            }
            if (map.state == 3)
                totalStar += map.star;
        }
    }

    public void SelectMap(int index)
    {
        // Pressing a locked map (state 2) does nothing.
        if (listMaps.listMaps[index].state != 2)
        {
            SelectMapPanel.instance.AudioFight();

            // The current page is taken from this manager's indexPanel.
            GamePlayManager.curPanelSelectMap = indexPanel;

            GamePlayManager.curIndexMap = index;

            SelectMapPanel.instance.EnableInforMap(true);
        }
    }



    public void Back()
    {
        
        // A full-screen ad is requested on every back press before the selector closes.
        FullAdsManager.instance.ShowFullAds();

        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            SelectMapPanel.instance.EnableSelectMap(false);
        }
        else
        {
            SelectMapPanel.instance.EnableSelectMap(false);
            LoadingScene.instance.LoadMainMenu();
        }
    }

    public void CommingSoon() 
    {
        LoadingScene.instance.PopUp("COMING SOON!");
    }
    
}
