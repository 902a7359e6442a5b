/*
 * Pages through the ranks a player has reached for one tower. OnEnable resets to the first rank,
 * fetches the tower's saved progress, wires the buttons and redraws. Next and Previous move
 * currentIndex within 0 to Rank minus 1 and redraw. OnDisable drops every button listener, so
 * enabling again does not stack duplicate handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerViewPrefab : MonoBehaviour 
{

	#region Properties

	//Reference

	public TowerName Name;
	public Sprite[] rankSprites;
	public Sprite[] NextButtonSprites;
	public Sprite[] PreviousButtonSprites;

	//GUI Elements

	public Text LevelText; 
	public Text Title;
	public Text TextContext;
	public Button PreviousLevelButton; 
	public Button NextLevelButton;
	public Image TowerImage;

	//Private

	TowerUnlocked Tower;
	TowersView TowerView;

	int currentIndex;

	#endregion

	#region Unity_Methods

	protected void OnEnable()
	{
		var Towers = GameManager.Instance.UserGame.ProgressCampain.Towers;

		currentIndex = 0;

		// The enum value of Name is the index into the saved tower list, so both must follow the
		// same order.
		Tower = Towers[System.Convert.ToInt32(Name)];

		TowerViewRef();

		AddListeners();

		UpdateView();
	}

	protected void OnDisable()
	{
		RemoveListeners();
	}

	#endregion

	#region Methods

	//Set Reference

	void TowerViewRef()
	{
		CampaignMenuWindowViewController viewController = GUIManager.CampaignMenuWindowViewController;
		var gameObj = viewController.views[viewController.curreViewID].gameObject;
		this.TowerView = gameObj.GetComponent<TowersView>();
	}

	//Update View and GUI Elements

	void UpdateView()
	{

		// Interactability is set first because UpdateNextPrevButtonsImage picks its sprites from
		// it.
		ActivateButtons();
		UpdateTowerImage();
		UpdateNextPrevButtonsImage();
		UpdateTextLevel();

	}

	void UpdateTowerImage()
	{
		// rankSprites needs an entry for each rank the tower has reached.
		TowerImage.sprite = rankSprites[currentIndex];
	}

	void UpdateNextPrevButtonsImage()
	{
		// Sprite 0 is the enabled look and sprite 1 the disabled one.
		int choosedNextButtonSprite = NextLevelButton.interactable == true ? 0 : 1;
		int choosedPrevButtonSprite = PreviousLevelButton.interactable == true ? 0 : 1;

		NextLevelButton.GetComponent<Image>().sprite = NextButtonSprites[choosedNextButtonSprite]; 
		PreviousLevelButton.GetComponent<Image>().sprite = PreviousButtonSprites[choosedPrevButtonSprite]; 
	}

	void UpdateTextLevel()
	{
		// The level is shown 1-based, so index 0 reads "Level 1".
		LevelText.text = "Level " + (currentIndex + 1);
	}

	//Buttons Helper

	void AddListeners()
	{
		NextLevelButton.onClick.AddListener(NextTowerLevel);	
		PreviousLevelButton.onClick.AddListener(PreviousTowerLevel);
		NextLevelButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		PreviousLevelButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
	}

	void RemoveListeners()
	{
		NextLevelButton.onClick.RemoveAllListeners();
		PreviousLevelButton.onClick.RemoveAllListeners();
	}

	void NextTowerLevel()
	{
		byte Rank = Tower.Rank;

		// The index is capped at the last reached rank: with Rank 3, pressing Next at index 2
		// keeps it at 2.
		currentIndex = Mathf.Min(currentIndex + 1, Rank - 1);

		UpdateView();
	}

	void PreviousTowerLevel()
	{
		currentIndex = Mathf.Max(0, currentIndex - 1);

		UpdateView();
	}

	void ActivateButtons()
	{
		byte Rank = Tower.Rank;

		PreviousLevelButton.interactable = (currentIndex > 0);
		NextLevelButton.interactable = (currentIndex < Rank - 1);
	}

	#endregion
}
