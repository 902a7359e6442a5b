/*
 * Steps through a campaign-map tutorial. SetTutorialElements shows or hides every element and
 * resets to the first one. GetNextElement moves the highlight to the next active element and
 * updates the tutorial text from the element index. Reaching the last index turns the whole
 * tutorial off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCampaignMap : Singleton<TutorialCampaignMap>
{
	public TutorialElement[] ElementImages;
	public Toggle TutorialToggle;
	public int highlightedElement;

	void Start()
	{
		SetTutorialElements (false);
	}

	public void SetTutorialElements(bool active)
	{
		if (GUIManager.Instance.currWindow == Windows.CampainWindow) 
		{
			GUIManager.CampaignMenuWindowViewController.ResetMap ();
		}

		int length = ElementImages.Length;
		for (int i = 0; i < length; i++) 
		{
			if (ElementImages [i] != null) 
			{
				ElementImages [i].gameObject.SetActive (active);
				ElementImages [i].DisplayTutorialElement (false);
			}
		}

		TutorialsController.Instance.SetTutorial (active,active,active);

		highlightedElement = 0;

		if (active) {
			// highlightedElement indexes both ElementImages and Messages.mapTutorials, cast to
			// EnumType.MapTutorial, so the two must line up.
			TutorialsController.Instance.ChangeTutorialText (Messages.mapTutorials [(EnumType.MapTutorial)highlightedElement]);
		} else {
			GUIManager.CampaignMenuWindowViewController.tutorialsViewToggle.isOn = false;
		}

	}

	public void GetNextElement()
	{
		int LastHighlightElement = highlightedElement;

		if (LastHighlightElement >= ElementImages.Length - 1) {
			SetTutorialElements (false);
			return;
		}

		if (ElementImages [LastHighlightElement] != null && ElementImages [LastHighlightElement].ElementImage.enabled) 
		{
			ElementImages [LastHighlightElement].DisplayTutorialElement (false);
		}

		highlightedElement++;

		int newHighlightElement = highlightedElement;

		// Inactive elements are skipped by recursion. For example, with four elements and element
		// 2 inactive, moving on from 1 lands on 3, the last index, and the next call then ends the
		// tutorial.
		if (ElementImages [newHighlightElement] != null && !ElementImages [newHighlightElement].gameObject.activeInHierarchy) 
		{
			GetNextElement ();
			return;
		}

		if (ElementImages [newHighlightElement] != null) 
		{
			ElementImages [newHighlightElement].DisplayTutorialElement (true);
		}

		TutorialsController.Instance.ChangeTutorialText (Messages.mapTutorials [(EnumType.MapTutorial)newHighlightElement]);

	}

}
