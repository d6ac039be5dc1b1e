/*
 * Runs the start screen. Start sets up saved player data, records when play began, chooses between
 * the name form and the tap prompt, and shows the logo after a delay. GoName checks and stores a
 * typed name before loading the main menu, while LoadScene plays the tap sound and loads it
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TapToStart : MonoBehaviour
{
    [SerializeField] Player data;

    [SerializeField] AudioClip audioTapToStart;
    [SerializeField] AudioSource audioSource;

    public GameObject logo;
    public GameObject tap;
    public GameObject name;
    public InputField inputName;
    public GameObject warningEmpty;    
    public float timeAppearLogo;
    public float timeAppearTap;

    public static float timeStartPlay;

    private void Start()
    {
        Init();

        StartCoroutine(AppearLogo());
       
    }

    public void LoadScene() 
    {
        AudioTapToStart();

        LoadingScene.instance.LoadMainMenu();
    }

    IEnumerator AppearLogo() 
    {
        yield return new WaitForSeconds(timeAppearLogo);

        logo.SetActive(true);
        
        if(!PlayerProfile.GetInternetConnection())
            LoadingScene.instance.ShowNoti("WARNING", "This GAME need INTERNET for load NEW DATA and support Developers");
    }

    IEnumerator AppearTap() 
    {
        yield return new WaitForSeconds(timeAppearTap);
        tap.SetActive(true);
    }

    IEnumerator AppearName() 
    {
        yield return new WaitForSeconds(timeAppearTap);
        name.SetActive(true);
    }

    void Init() 
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch runs the first-play
        // setup with the Player asset; on later launches the tutorial flag is set to 1 if it is
        // still 0.
        if (PlayerPrefs.GetInt("FirstPlay") != 1)
            PlayerProfile.PlayerFirstPlay(data);
        else if (PlayerPrefs.GetInt("tutorial") == 0) 
        {
            PlayerPrefs.SetInt("tutorial", 1);
        }
       
        PlayerProfile.CheckPlayerPref(data);

        timeStartPlay = Time.time;

        // Without a stored name the tap prompt stays hidden and the name form shows at once;
        // otherwise the prompt appears after timeAppearTap seconds.
        if (PlayerProfile.GetName() == string.Empty)
        {
            tap.SetActive(false);
            name.SetActive(true);
        }
        else
        {
            StartCoroutine(AppearTap());
        }

        Notification.CancelAll();
    }


    public void GoName() 
    {
        if (inputName.text == string.Empty)
        {
            // Turning the warning off before turning it on makes its disable and enable handlers
            // run again even when it is already visible.
            warningEmpty.SetActive(false);

            warningEmpty.SetActive(true);
        }
        else 
        {
            string playerName = inputName.text;

            if(playerName.Length>20)
            {
                // Names longer than 20 characters are cut to their first 20 before saving.
                playerName = playerName.Substring(0, 20);
            }

            PlayerPrefs.SetString("whatttt", playerName);

            LoadingScene.instance.LoadMainMenu();
        }

    }

    public void AudioTapToStart() 
    {
        audioSource.clip = audioTapToStart;
        audioSource.Play();
    }
}
