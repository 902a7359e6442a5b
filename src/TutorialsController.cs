using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial panel shared by the campaign window (map tutorial) and the game window (level tips).
/// The windows add their own listeners to the two buttons after ResetTutorials.
/// </summary>
public class TutorialsController : Singleton<TutorialsController>
{
	public GameObject TutorialPanel;
	public Text TutorialText;
	public Button TutorialTouchScreen;
	public Button TutorialClose;
	public Vector3 CampaignPosition;
	public Vector3 GamePosition;

	private string[] levelSteps;
	private int levelStep;

	void Awake()
	{
		SetTutorial(false, false, false);
	}

	public void ResetTutorials()
	{
		TutorialTouchScreen.onClick.RemoveAllListeners();
		TutorialClose.onClick.RemoveAllListeners();
		levelSteps = null;
		levelStep = 0;
		SetTutorial(false, false, false);
	}

	public void SetPosition(Windows window)
	{
		TutorialPanel.transform.localPosition = window == Windows.GameWindow ? GamePosition : CampaignPosition;
	}

	public void SetTutorial(bool panel, bool touchScreen, bool close)
	{
		TutorialPanel.SetActive(panel);
		TutorialTouchScreen.gameObject.SetActive(touchScreen);
		TutorialClose.gameObject.SetActive(close);
	}

	public void ChangeTutorialText(string text)
	{
		TutorialText.text = text;
	}

	// The game window's tutorial toggle: shows the tips of the current level from the first page, or hides them.
	public void NewActionsLevel(bool value)
	{
		levelSteps = value ? LevelTexts() : null;
		levelStep = 0;
		bool show = levelSteps != null && levelSteps.Length > 0;
		SetTutorial(show, show, show);
		if (show)
		{
			ChangeTutorialText(levelSteps[0]);
		}
	}

	// Touch on the game window: next page; after the last one the tips close with the toggle.
	public void SetTutorialLevelSteps()
	{
		if (levelSteps == null) { return; }
		levelStep++;
		if (levelStep < levelSteps.Length)
		{
			ChangeTutorialText(levelSteps[levelStep]);
			return;
		}
		NewActionsLevel(false);
		GUIManager.GameMenuWindowViewController.tutorialToggle.isOn = false;
	}

	string[] LevelTexts()
	{
		GameManager gameManager = GameManager.Instance;
		string[] texts = null;
		switch (gameManager.gameMode)
		{
			case GameMode.CampaignMode:
				Messages.campaignLevelTutorials.TryGetValue((EnumType.CampaignLevelTutorial)(int)gameManager.currentCampaignLevel, out texts);
				break;
			case GameMode.ArenaMode:
				string text;
				if (Messages.arenaLevelTutorials.TryGetValue(gameManager.CurrentArenaLevel, out text)) { texts = new[] { text }; }
				break;
		}
		return texts;
	}
}
