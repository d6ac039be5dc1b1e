/*
 * Persistent loading screen and message popups that survive scene changes as a single instance.
 * While a scene loads in the background, it shows a random tip and a staged progress bar, then
 * hides the screen once loading completes. It also waits ten seconds after startup before setting
 * a Firebase user property and recording the start time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public static LoadingScene instance;
    public GameObject loadingScene;
    public Image progressBar;

    [SerializeField]
    private Text titleNoti;
    [SerializeField]
    private Text contentNoti;
    [SerializeField]
    private GameObject Noti;
    [SerializeField]
    private Text tip;

    [SerializeField]
    private GameObject commingSoon;
    [SerializeField]
    private Text txtComingSoon;

    /// <summary>
    /// One instance is kept across scenes so the loading UI and its running coroutine outlive the
    /// scene being unloaded.
    /// </summary>
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
            Destroy(gameObject);
        StartCoroutine(InitFireBase());
    }

    public void LoadScene()
    {
        MainMenuManager.instance.PlayAudioFight();
        StartCoroutine(LoadAsynchronously("GamePlay"));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so this ten-second delay stalls while timeScale is 0.
    /// </summary>
    IEnumerator InitFireBase()
    {
        yield return new WaitForSeconds(10f);
        FireBaseControl.SetUserProperties("version_code", "1.9.34");
        PlayerProfile.UpdateFBStartTime();
    }

    /// <summary>
    /// Shows the screen and steps the bar to 0.1, 0.2, 0.5 and 0.9 over 0.8 seconds before the real
    /// load starts, then completes it from the load's own progress.
    /// </summary>
    IEnumerator LoadAsynchronously(string name)
    {
        //This method is used to load the scene
        Time.timeScale = 1f;
        // The physics step is reset along with timeScale; the WaitForSeconds steps below use
        // scaled time and would never end if timeScale were left at 0.
        Time.fixedDeltaTime = 0.02f;
        //Display the loading screen 
        loadingScene.SetActive(true);
        //Set progress bar fill amount to 0
        progressBar.fillAmount = 0;
        // Random.Range with ints excludes the max, so any TIPS index can be picked; TIPS must not
        // be empty.
        var tipIndex = Random.Range(0, ConstManager.TIPS.Length);
        tip.text = "TIP: " + ConstManager.TIPS[tipIndex];
        // Wait for 0.1 second 
        yield return new WaitForSeconds(.1f);
        progressBar.fillAmount = 0.1f;
        yield return new WaitForSeconds(.2f);
        progressBar.fillAmount = 0.2f;
        yield return new WaitForSeconds(.2f);
        progressBar.fillAmount = 0.5f;
        yield return new WaitForSeconds(.3f);
        progressBar.fillAmount = 0.9f;

        //Create an async operation to load the scene for us in background
        AsyncOperation operation = SceneManager.LoadSceneAsync(name);

        //While the scene is loading, set the progress bar fill amount to the operation progess

        while (!operation.isDone)
        {
            //Clamp the progress value between 0 and 1
            float progress = Mathf.Clamp01(operation.progress / .9f);

            // AsyncOperation.progress stops at 0.9 until the scene activates, so dividing by 0.9
            // maps that to 1. Only values of 0.9 or more are shown, which keeps the bar from
            // falling below the 0.9 set earlier. For example, raw 0.45 becomes 0.5 and is skipped,
            // while raw 0.9 becomes 1.0 and is shown.
            if (progress >= 0.9f)
            {
                progressBar.fillAmount = progress;
            }
            yield return null;
        }
        // Hidden only after the new scene is loaded, which works because this object persists
        // through the change.
        loadingScene.SetActive(false);
	}

    /// <summary>
    /// LoadNextGame, LoadReplayGame and LoadMainMenu all load MainMenu; only LoadScene also plays
    /// the fight audio before loading GamePlay.
    /// </summary>
    public void LoadNextGame()
    {
        StartCoroutine(LoadAsynchronously("MainMenu"));
    }

    public void LoadReplayGame()
    {
        StartCoroutine(LoadAsynchronously("MainMenu"));
    }

    public void LoadGamePlay()
    {
        StartCoroutine(LoadAsynchronously("GamePlay"));
    }

    public void LoadMainMenu()
    {
        StartCoroutine(LoadAsynchronously("MainMenu"));
    }

    /// <summary>
    /// Shows the notice panel with the given title and body; CloseNoti hides it again.
    /// </summary>
    public void ShowNoti(string title, string content)
    {
        Noti.SetActive(true);
        titleNoti.text = title;
        contentNoti.text = content;
    }

    public void CloseNoti()
    {
        Noti.SetActive(false);
    }

    public void PopUp(string text)
    {
        txtComingSoon.text = text.ToUpper();
        // Turning the popup off and back on reruns its enable logic even when it is already
        // visible, so each call replays it.
        commingSoon.SetActive(false);
        commingSoon.SetActive(true);
    }
}
