/*
 * Runs the map selection screen, showing one page of maps at a time and opening or closing the
 * select and info canvases. The current page lives in the static
 * GamePlayManager.curPanelSelectMap: Awake seeds it from progress, SetPanel shows it on enable,
 * and ClickBack and ClickNext step it while keeping the arrow buttons in line with the ends. One
 * instance survives scene loads and other screens reach it through the static instance.
 */
using UnityEngine;

public class SelectMapPanel : MonoBehaviour
{
    public static SelectMapPanel instance;

    /// <summary>
    /// Read by InforMapManager.CanCel to decide whether to step curIndexMap back when the info
    /// panel is cancelled.
    /// </summary>
    public static bool isClickNext;
    
    public GameObject[] listInforMap;
    [SerializeField] GameObject canvasSelect;
    [SerializeField] GameObject canvasInfor;
    [SerializeField] GameObject arrowBack;
    [SerializeField] GameObject arrowNext;
    [SerializeField] GameObject[] listPanel;
    [SerializeField] AudioClip audioFight;

    AudioSource audioSource;
    private int curIndexPanel;
    private int countPanel;

    private void Awake() 
    {
        //-----------------------
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
            Destroy(gameObject);
        //-----------------------
        audioSource = GetComponent<AudioSource>();

        // Integer division picks the starting page: a maximum passed level of 20 gives 20/14 = 1.
        GamePlayManager.curPanelSelectMap = PlayerProfile.GetMaxMapLevelPassed()/14;
    }

    private void OnEnable() {
        SetPanel();
    }

    public void ClickBack() 
    {
        // The index is not range-checked here; stepping stays in range only because the back arrow
        // is hidden on page 0.
        listPanel[GamePlayManager.curPanelSelectMap].SetActive(false);
        
        GamePlayManager.curPanelSelectMap--;

        listPanel[GamePlayManager.curPanelSelectMap].SetActive(true);

        if (GamePlayManager.curPanelSelectMap == 0)
        {
            arrowBack.SetActive(false);
            arrowNext.SetActive(true);

        }
        else
        {
            arrowBack.SetActive(true);
            arrowNext.SetActive(true);
        }
        
    }

    public void ClickNext() 
    {
        listPanel[GamePlayManager.curPanelSelectMap].SetActive(false);

        GamePlayManager.curPanelSelectMap++;

        listPanel[GamePlayManager.curPanelSelectMap].SetActive(true);

        if (GamePlayManager.curPanelSelectMap == countPanel-1)
        {
            arrowNext.SetActive(false);
            arrowBack.SetActive(true);
        }
        else
        {
            arrowBack.SetActive(true);
            arrowNext.SetActive(true);
        }

    }

    private void SetPanel() 
    {
        countPanel = listPanel.Length;

        listPanel[GamePlayManager.curPanelSelectMap].SetActive(true);

        if (GamePlayManager.curPanelSelectMap == 0)
            arrowBack.SetActive(false);
        else if (GamePlayManager.curPanelSelectMap == countPanel - 1)
            arrowNext.SetActive(false);

    }

    public void EnableSelectMap(bool enable) 
    {
        canvasSelect.SetActive(enable);
    }

    public void EnableInforMap(bool enable) 
    {
        canvasInfor.SetActive(enable);
    }

    public void AudioFight() 
    {
        audioSource.clip = audioFight;
        audioSource.Play();
    }
}
