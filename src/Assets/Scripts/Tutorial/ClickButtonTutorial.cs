/*
 * A tutorial step that is completed by a button press. Each button handler does its normal menu or
 * gameplay action and sets isClicked. CheckIfHappening, polled every frame by TutorialManager,
 * then reports the step as completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickButtonTutorial : Tutorial {

    /// <summary>
    /// Set by the handlers below; nothing in this class sets it back to false.
    /// </summary>
    bool isClicked = false;
    public override void CheckIfHappening()
    {
        if (isClicked)
        {
            TutorialManager.Instance.CompletedTutorial();
        }
    }

    public void ButtonClickAdventure()
    {
        // Plays the click animation on the second child of the first child.
        transform.GetChild(0).GetChild(1).GetComponent<Animator>().Play("Clicked", 0, 0);
        StartCoroutine(PlayAdventure());
    }

    IEnumerator PlayAdventure()
    {
        MainMenuManager.instance.PlayAudioFight();
        // The step completes and the map panel opens only one second after the click.
        yield return new WaitForSeconds(1);
        isClicked = true;
        SelectMapPanel.instance.EnableSelectMap(true);
    }
    
    public void ButtonClickSelectMap1()
    {
        isClicked = true;
        SelectMapPanel.instance.AudioFight();
        GamePlayManager.curPanelSelectMap = 1;
        GamePlayManager.curIndexMap = 0;
        SelectMapPanel.instance.EnableInforMap(true);
    }
    
    public void ButtonClickFight()
    {
        isClicked = true;
        SelectMapPanel.instance.EnableInforMap(false);
        SelectMapPanel.instance.EnableSelectMap(false);
        // Fighting costs 10 stamina before the gameplay scene is loaded.
        PlayerProfile.AddStamina(-10);
        LoadingScene.instance.LoadGamePlay();
        SelectMapPanel.instance.AudioFight();
    }
    
    public void ClickStepButton()
    {
        isClicked = true;
    }

    public void ButtonMainMenu()
    {
        isClicked = true;
        LoadingScene.instance.LoadMainMenu();
    }

    public void ButtonInventory()
    {
        isClicked = true;
        MainMenuManager.instance.ClickUIInventory(true);
    }
    
    public void ButtonClaimLogin7()
    {
        isClicked = true;
        UILogin7Day.instance.ButtonClaim();
    }
    
    public void ButtonBackLogin7()
    {
        isClicked = true;
        MainMenuManager.instance.ButtonLogin7Day(false);
    }
}
