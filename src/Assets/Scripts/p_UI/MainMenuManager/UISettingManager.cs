/*
 * Settings panel. Sliders set music and sound volume through static SoundManager fields, and a
 * rating sub-panel swaps with the settings view. A star choice, after one second, either opens the
 * market page or returns to settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISettingManager : MonoBehaviour
{
    [SerializeField]
    private Slider music, sound;

    [SerializeField]
    private AudioSource sourceMusic;

    [SerializeField]
    private GameObject rateGame, setting;

    [SerializeField]
    private Image[] star;

    [SerializeField]
    private Sprite starGold, starFail;

    int closeAdsCount;
    void Start()
    {
        music.value = SoundManager.loudnessMusic;
        sound.value = SoundManager.loudnessSound;
        // The music source ignores AudioListener.volume, so the sound slider, which sets the
        // listener volume, doesn't also scale music.
        sourceMusic.ignoreListenerVolume = true;
    }

    public void SetLoudnessMusic()
    {
        // The slider value doubles as the on/off switch. Zero marks music off, and any positive
        // value marks it on and sets the source volume directly.
        if (music.value > 0)
        {
            SoundManager.isMusicOn = true;
            SoundManager.loudnessMusic = music.value;
            sourceMusic.volume = music.value;
        }
        else
        {
            SoundManager.isMusicOn = false;
            SoundManager.loudnessMusic = music.value;
            sourceMusic.volume = 0;
        }

    }

    public void SetLoudnessSound()
    {
        if (sound.value > 0)
        {
            SoundManager.isSoundOn = true;
            SoundManager.loudnessSound = sound.value;
            // Listener volume scales every source except the music source set up in Start.
            AudioListener.volume = sound.value;
        }
        else
        {
            SoundManager.isSoundOn = false;
            SoundManager.loudnessSound = sound.value;
            AudioListener.volume = 0;
        }
    }

    public void ButtonRate(bool check)
    {
        MainMenuManager.instance.PlayAudioButton();
        rateGame.SetActive(check);
        setting.SetActive(!check);
    }

    public void ButtonPolicy()
    {
        MainMenuManager.instance.PlayAudioButton();
        Application.OpenURL("https://privacy.example/home");
    }

    public void ButtonStar(int index)
    {
        MainMenuManager.instance.PlayAudioButton();
        for (int i = 0; i < 5; i++)
        {
            star[i].sprite = starFail;
        }

        for (int i = 0; i < index; i++)
        {
            star[i].sprite = starGold;
        }

        StartCoroutine(OpenRateGame(index));
    }

    IEnumerator OpenRateGame(int index)
    {
        // A scaled-time wait. Three or more stars open the market page; two or fewer return to
        // settings.
        yield return new WaitForSeconds(1f);
        if (index > 2)
        {
            Application.OpenURL("market://details?id=com.example.game");
        }
        else
        {
            setting.SetActive(true);
            rateGame.SetActive(false);
        }
    }

    public void ButtonSetting(bool check)
    {
        MainMenuManager.instance.PlayAudioButton();
        setting.SetActive(check);
    }

    public void CloseAds()
    {
        // Every third close shows a popup (counts 3, 6, 9…). The count lasts only as long as this
        // component.
        closeAdsCount++;
        if(closeAdsCount % 3 == 0)
        {
            LoadingScene.instance.PopUp("Close Ads!");
        }
    }
}
