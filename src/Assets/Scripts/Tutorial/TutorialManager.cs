/*
 * Runs the tutorial as an ordered list of steps. The current step is polled every frame, and when
 * it reports completion the next step by order is activated. When the last step finishes, the
 * tutorial canvas is destroyed. One instance survives scene loads together with its parent canvas,
 * and it switches that canvas between main-menu and gameplay camera settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager Instance;
	private Tutorial currentTutorial;
	public List<Tutorial> tutorials = new List<Tutorial>();

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			SetCanvasMainMenu();
			// The parent, not this object, is kept across scenes and destroyed for duplicates, so
			// the manager must sit under the canvas.
			DontDestroyOnLoad(transform.parent.gameObject);
		}
		else if (Instance != this)
		{
			Destroy(transform.parent.gameObject);
		}
	}
	
	void Start()
	{
		//set first tutorial
		SetNextTutorial(0);
	}

	private void Update()
	{
		//if there is a tutorial
		if (currentTutorial)
		{
			//check its conditions to continue
			currentTutorial.CheckIfHappening();
		}
	}
	public void CompletedTutorial()
	{
		//complete current tutorial
		var curOrder = currentTutorial.order;

		// Order 12 is treated as the last step.
		if (curOrder == 12)
		{
			CompleteAllTutorials();
		}
		else
		{
			// The list is indexed by order here, so the entry at index i must have order i.
			tutorials[curOrder].gameObject.SetActive(false);
			tutorials[curOrder+1].gameObject.SetActive(true);

			// After steps 2 and 8 the whole canvas is hidden until SetCanvasGamePlay or
			// SetCanvasMainMenu shows it again.
			if (curOrder == 2 || curOrder == 8)
			{
				transform.parent.gameObject.SetActive(false);
			}
		
			//set the next one
			SetNextTutorial(curOrder+1);
		}
	}
	public void SetNextTutorial(int currentOrder)
	{
		currentTutorial = GetTutorialByOrder(currentOrder);
	}
	public void CompleteAllTutorials()
	{
		LoadingScene.instance.PopUp("Tutorial Compeleted");
		//destroy manager
		Destroy(transform.parent.gameObject);
	}

	//find next tutorial by its order
	public Tutorial GetTutorialByOrder(int order)
	{
		for (int i = 0; i < tutorials.Count; i++)
		{
			//if current tutorial has correct order
			if (tutorials[i].order == order)
			{
				// Reports the step number to analytics, counting from 1.
				FireBaseControl.SetUserProperties("tut_step", (order+1) + "");
				return tutorials[i];
			}
		}
		// Returning null leaves no current step, so Update stops polling.
		return null;
	}
	
	public void ButtonSkipTutorial()
	{
		//destroy manager
		Destroy(transform.parent.gameObject);
	}

	public void SetCanvasGamePlay()
	{
		transform.parent.gameObject.SetActive(true);
		Canvas myCanvas = transform.parent.GetComponent<Canvas>();
		myCanvas.worldCamera = Camera.main;
		myCanvas.sortingLayerName = "ui";
		myCanvas.planeDistance = 5;
	}

	public void SetCanvasMainMenu()
	{
		transform.parent.gameObject.SetActive(true);
		Canvas myCanvas = transform.parent.GetComponent<Canvas>();
		myCanvas.worldCamera = Camera.main;
		myCanvas.sortingLayerName = "Default";
		myCanvas.planeDistance = 100;
	}
}
