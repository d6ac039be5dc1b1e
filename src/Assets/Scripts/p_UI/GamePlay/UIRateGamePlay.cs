/*
 * Star rating panel for gameplay. A star button records in PlayerPrefs that the player has rated
 * and lights the chosen number of stars. After one real-time second it then either opens the
 * market page or hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRateGamePlay : MonoBehaviour
{
    [SerializeField]
    private Image[] star;

    [SerializeField]
    private Sprite starGold, starFail;

    public void ButtonStar(int index)
    {
        PlayerPrefs.SetInt("IsRateGame", 1);
        // Assumes at least five star images. An index above five throws out of range in the second
        // loop.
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
        // A realtime wait, so the delay still ends while Time.timeScale is 0 (a paused game). Two
        // or more stars open the market page.
        yield return new WaitForSecondsRealtime(1f);
        if (index >= 2)
        {
            Application.OpenURL("market://details?id=com.example.game");
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
