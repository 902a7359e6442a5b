using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Lore view.
/// </summary>
/// 
public class LoreView : GenericViews {

	/// <summary>
	/// The type of the lore view.
	/// </summary>
	[SerializeField]
	public enum LoreViews
	{
		Orcopedia,
		Enemies,
		Towers,
		CompleteStory,
		Credits,
		None
	};

	[Header("Enemies Content")]

	//containts enemies Sprite
	public GameObject[] SpineGameObjects;
	public Sprite[] dangerTowersImages;
	public string[] dangerTowersInfo;
	public Image dangerousTower;
	public Text dangerousTowerName;
	public Text dangerousTowerInfo;
	public Text enemyName;
	public Text infoEnemy;

	[Header("Towers Content")]
	//containts towers Sprite
	public Image towerImage;
	public Image towerTitleImage;
	public Sprite[] towerImagesTitleRef;
	public Text towerName;
	public Text infoTower;
	public Text rangeText;
	public Text speedText;
	public Text damageText;
	public Text splashText;
	public Text rangeValue;
	public Text speedValue;
	public Text damageValue;
	public Text splashValue;
	public GameObject[] TowersAnimation;

	[Header("Books Content")]
	public Button backButton;

	[Header("Books Content")]
	public Button enemiesButton;

	[Header("Books Content")]
	public Button towersButton;

	[Header("Books Content")]
	public Button campaignStoryButton;

	[Header("Books Content")]
	public Button creditsButton;

	public Sprite[] BackButtons;

	public Button NextEnemies;
	public Button PreviousEnemies;

	public Button NextTowers;
	public Button PreviousTowers;


	public Sprite[] loreImages;

	public string[] loreTitleTexts;
	public string[] loreContaintTexts;


	public int currentItem;

	//container for the books
	public GameObject FirstBook;
	public GameObject EnemiesBook;
	public GameObject TowersBook;
	public GameObject StoryBook;
	public GameObject CreditsBook;
	public GameObject LastBooks;

	//containers for all towers.
	public GameObject NormalStats;
	public GameObject StatsForFactory;

	//top panel of the view
	public GameObject TopPanel;

	//colors to switch on and off in enemies and towers
	private Color NormalColor = new Color (45f / 255f, 13f / 255f, 0f / 255f);
	private Color HighlightColor = new Color (191f / 255f,34f/255f,34f/255f);

	public Button[] BookButtons;

	/// <summary>
	/// The current open book.
	/// </summary>
	/// 
	public LoreViews OpenedBook = LoreViews.None;

	// holder for the actual book gameObject
	private GameObject actualContent;

	/// <summary>
	/// Whether the view was opened from the campaign.
	/// </summary>
	/// 
	public bool isCampaign;

	public Image[] PageNumbers;


	/// <summary>
	/// Opens the main window.
	/// </summary>
	/// 
	public override void Open()
	{
		// Remembered so the close and back buttons return to the campaign menu instead of the main
		// menu; OnDisable clears it again.
		if (GUIManager.Instance.currWindow == Windows.CampainWindow) {
			isCampaign = true;
		}
		if (standardViewPrefab != null)
		{
			standardViewPrefab.SetActive(false);
		}
	
		// Every opening starts from the book shelf, so whatever book was left open last time is
		// closed before the view shows.
		ToOrcopediaFirstPage ();
		base.Open();
	}


	protected override void Awake()
	{
		// Listeners are added once here, not in OnEnable, so reopening the view never stacks
		// duplicate handlers on the book buttons.
		AddListeners ();
		AddSounds ();
		base.Awake();
		currentItem = 0;
	}


	protected override void OnEnable()
	{
		if (closeButton != null)
		{
			// Cleared first because OnEnable runs on every activation; without this each reopen
			// would add another back handler and sound.
			closeButton.onClick.RemoveAllListeners();
			closeButton.onClick.AddListener(() => ToBackButtonPressed());
			closeButton.onClick.AddListener(()=>{ Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons); });
		}
		base.OnEnable();
		if (TopPanel != null) {
			TopPanel.gameObject.SetActive (false);
		}
	}


	protected override void OnDisable()
	{
		base.OnDisable();
		if (TopPanel != null) {
			TopPanel.gameObject.SetActive (true);
		}
		// Reset on disable so a later opening from the main menu does not route back to the
		// campaign menu.
		isCampaign = false;
	}


	/// <summary>
	/// Raises the back button pressed event.
	/// </summary>
	/// 
	private void ToBackButtonPressed()
	{
		if (isCampaign)
		{
			switch (Singleton<GameManager>.Instance.gameMode)
			{
			case GameMode.CampaignMode:
				// The index passed to Open follows the game mode: campaign 0, horde 1, arena 2.
				// Any other mode opens nothing but still resets the toggle and chains.
				GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapView);
				break;
			case GameMode.HordeMode:
				GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapHordeMode);
				break;
			case GameMode.ArenaMode:
				GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapArenaView);
				break;
			}
			GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
			GUIManager.CampaignMenuWindowViewController.ActivateChains(false);
			return;
		}
		else GUIManager.MainMenuWindowViewController.Open((int)MainMenuViewsEnum.MainMenuView);
	}


	/// <summary>
	/// Adds all button listeners.
	/// </summary>
	/// 
	private void AddListeners() {
		// Added once here, but ToOrcopediaFirstPage and ActivateBook both replace the back
		// button's listeners, so its action depends on which page was opened last.
		backButton.onClick.AddListener (() => ToOrcopediaFirstPage ());
		enemiesButton.onClick.AddListener(()=>StartCoroutine (WaitEnemyPage()));
		towersButton.onClick.AddListener(()=>StartCoroutine (WaitTowersPage()));
		campaignStoryButton.onClick.AddListener(()=>StartCoroutine (WaitStoryPage()));
		creditsButton.onClick.AddListener(() =>StartCoroutine (WaitCreditsPage()));
		// Paging arrows start hidden; CheckBackAndNextButton shows those of the open page.
		NextEnemies.onClick.AddListener (ToNextLoreView);
		NextTowers.onClick.AddListener (ToNextLoreView);
		PreviousEnemies.onClick.AddListener (ToBackLoreView);
		PreviousTowers.onClick.AddListener (ToBackLoreView);
		NextEnemies.gameObject.SetActive (false);
		PreviousEnemies.gameObject.SetActive (false);
		NextTowers.gameObject.SetActive (false);
		PreviousTowers.gameObject.SetActive (false);
	}


	/// <summary>
	/// Adds all sound effects to the interactable buttons.
	/// </summary>
	/// 
	private void AddSounds() {
		enemiesButton.onClick.AddListener (() => {Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.PickUpBooks);});
		towersButton.onClick.AddListener (() => {Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.PickUpBooks);});
		campaignStoryButton.onClick.AddListener (() => {Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.PickUpBooks);});
		creditsButton.onClick.AddListener (() => {Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.PickUpBooks);});
		backButton.onClick.AddListener (() => {Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit);});
	}

	/// <summary>
	/// Resets the view to the first page of the orcopedia.
	/// </summary>
	/// 
	private void ToOrcopediaFirstPage()
	{
		// Sprite 0 is the shelf-level back button and sprite 1 the in-book one, so BackButtons
		// needs at least two entries.
		backButton.GetComponent<Image> ().sprite = BackButtons[0];
		OpenedBook = LoreViews.Orcopedia;

		if (actualContent != null) {
			if (actualContent.gameObject.activeSelf) {
				actualContent.gameObject.SetActive (false);
			}
		}
		// On the shelf the back button leaves the lore view; inside a book ActivateBook rebinds it
		// to return here.
		backButton.onClick.RemoveAllListeners ();
		backButton.onClick.AddListener (()=>{ Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit);});
		backButton.onClick.AddListener(()=>ToBackButtonPressed());
		ToggleFirstPage (true);
	}


	/// <summary>
	/// Plays the towers book animation and opens the towers page.
	/// </summary>
	/// 
	private IEnumerator WaitTowersPage()
	{
		if (GUIManager.Instance.currWindow == Windows.MainMenuWindow)
		{
			GUIManager.MainMenuWindowViewController.Anim.Play("TowersViewAnimation");
		}
		else
		{
			GUIManager.CampaignMenuWindowViewController.Anim.Play("TowersBookCampaignAnimation");
		}
		EnableButtons (false);
		// The delay lets the book-opening animation play before the page replaces the shelf. It is
		// tuned per book, 0.36 or 0.37 seconds.
		yield return new WaitForSeconds(0.37f);
		ToTowersPage (true);
	}

	/// <summary>
	/// Plays the enemies book animation and opens the enemies page.
	/// </summary>
	/// 
	private IEnumerator WaitEnemyPage()
	{
		if (GUIManager.Instance.currWindow == Windows.MainMenuWindow)
		{
			GUIManager.MainMenuWindowViewController.Anim.Play("EnemiesBookAnimation");
		}
		else
		{
			GUIManager.CampaignMenuWindowViewController.Anim.Play("EnemiesBookCampaignAnimation");
		}
		EnableButtons (false);
		yield return new WaitForSeconds(0.36f);
		// ToEnemyPage also activates the book, so the book is activated twice; both calls bind the
		// same back handler after clearing.
		ActivateBook (EnemiesBook, true);
		ToEnemyPage (true);
	}

	/// <summary>
	/// Plays the story book animation and opens the complete story.
	/// </summary>
	/// 
	private IEnumerator WaitStoryPage()
	{
		if (GUIManager.Instance.currWindow == Windows.MainMenuWindow)
		{
			GUIManager.MainMenuWindowViewController.Anim.Play("StoryBookAnimation");
		}
		else
		{
			GUIManager.CampaignMenuWindowViewController.Anim.Play("StoryBookCampaignAnimation");
		}
		EnableButtons (false);
		yield return new WaitForSeconds(0.36f);
		ToCompleteStoryPage ();
		// Only the story path turns the shelf buttons back on here; the other books hide them
		// through ToggleFirstPage(false).
		EnableButtons (true);
	}

	/// <summary>
	/// Plays the credits book animation and opens the credits page.
	/// </summary>
	/// 
	private IEnumerator WaitCreditsPage()
	{
		if (GUIManager.Instance.currWindow == Windows.MainMenuWindow)
		{
			GUIManager.MainMenuWindowViewController.Anim.Play("CreditsBookAnimation");
		}
		else
		{
			GUIManager.CampaignMenuWindowViewController.Anim.Play("CreditsBookCampaignAnimation");
		}
		EnableButtons (false);
		yield return new WaitForSeconds(0.37f);
		ToCreditsPage ();
	}

	/// <summary>
	/// Resets the current view to the enemies page
	/// </summary>
	/// 
	private void ToEnemyPage(bool onStart)
	{
		ToggleFirstPage (false);
		ActivateBook (EnemiesBook, true);
		OpenedBook = LoreViews.Enemies;
		// Pages share one index space: 0 to 3 are enemies and 4 to 8 are towers, so loreImages,
		// loreTitleTexts and loreContaintTexts must cover all nine.
		currentItem = 0;

		// When called from CheckBackAndNextButton the caller has already set the index, so content
		// is only loaded on a fresh open.
		if (onStart) {
			CheckBackAndNextButton (loreImages.Length);
			ChangeContaintLoreView (currentItem);
		}
	}

	/// <summary>
	/// Resets the current view to the towers page.
	/// </summary>
	/// 
	private void ToTowersPage(bool onStart)
	{
		ToggleFirstPage (false);
		ActivateBook (TowersBook, true);
		OpenedBook = LoreViews.Towers;
		currentItem = 4;

		if (onStart) {
			CheckBackAndNextButton (loreImages.Length);
			ChangeContaintLoreView (currentItem);
		}
	}

	/// <summary>
	/// Resets the current view to the complete story book
	/// </summary>
	/// 
	private void ToCompleteStoryPage()
	{
		Singleton<StoryController>.Instance.OpenCompleteStoryLoreView ();
		OpenedBook = LoreViews.CompleteStory;
	}

	/// <summary>
	/// Resets the current view to the credit page.
	/// </summary>
	/// 
	private void ToCreditsPage()
	{
		ToggleFirstPage (false);
		ActivateBook (CreditsBook, true);
		OpenedBook = LoreViews.Credits;
	}

	/// <summary>
	/// Activate the desired Book
	/// </summary>
	/// 
	/// <param name="Book">Book.</param>
	/// <param name="value">Value.</param>
	/// 
	public void ActivateBook(GameObject Book, bool value) {
		Book.SetActive (true);
		// Child 1 of every book is taken as its content page. Each book prefab must have at least
		// two children in that order.
		actualContent = Book.transform.GetChild (1).gameObject;
		Book.transform.GetChild(1).gameObject.SetActive(true);
		backButton.gameObject.SetActive (true);
		backButton.onClick.RemoveAllListeners ();
		backButton.onClick.AddListener (()=>{ Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit);});
		backButton.onClick.AddListener (() => ToOrcopediaFirstPage ());
		backButton.GetComponent<Image> ().sprite = BackButtons[1];
	}


	/// <summary>
	/// switch to the back towerview
	/// </summary>
	/// 
	public void ToBackLoreView() {
		// No lower bound is checked; stepping back from page 0 gives -1, which
		// ChangeContaintLoreView would use as an array index.
		currentItem --;
		CheckBackAndNextButton (loreImages.Length);
		ChangeContaintLoreView(currentItem);
	}

	/// <summary>
	/// switch to the next towerview
	/// </summary>
	/// 
	public void ToNextLoreView() {
		// No upper bound is checked; past page 8 the tower arrays are indexed beyond what
		// ResetTowersToIndex and ResetTowerPluses handle.
		currentItem++;
		CheckBackAndNextButton (loreImages.Length);
		ChangeContaintLoreView(currentItem);
	}

	/// <summary>
	/// switch books and views.
	/// </summary>
	/// 
	/// <param name="value">If set to <c>true</c> value.</param>
	/// 
	private void ToggleFirstPage(bool value) {
		EnableButtons (value);
		// Every book is touched, including the shelf, so true shows only the shelf state and false
		// hides all books before one is reactivated.
		GameObject[] books = new GameObject[] { FirstBook, EnemiesBook, TowersBook, StoryBook, CreditsBook, LastBooks };
		foreach (var Book in books)
		{
			// For inactive books the object is set before the Image; for active ones the Image
			// changes first, while the object is still active.
			if (!Book.activeInHierarchy)
			{
				Book.SetActive (value);
				Book.GetComponent<Image> ().enabled = value;
			}
			else if (Book.activeInHierarchy)
			{
				Book.GetComponent<Image>().enabled = value;
                Book.SetActive(value);
			}
		}
	}

	/// <summary>
	/// Enables the always-on buttons.
	/// </summary>
	/// 
	/// <param name="value">If set to <c>true</c> value.</param>
	/// 
	protected void EnableButtons(bool value) {
		foreach (var Button in BookButtons)
			Button.gameObject.SetActive (value);
	}

	/// <summary>
	/// Change the next or back page of towers
	/// </summary>
	/// 
	/// <param name="currentItemIndex">Current item index.</param>
	/// 
	private void ChangeContaintLoreView(int currentItemIndex) {
		// These four names belong to enemy pages 0 to 3 and are shown as each enemy's most
		// dangerous tower.
		string[] names = new string[] { "CANNON TOWER", "ARROW TOWER", "POISON TOWER", "TESLA TOWER"};
		if (loreImages.Length > 0)
		{
			// Indexes 0 to 3 fill the enemy book and indexes above 3 the tower book, so each page
			// updates only one book's widgets.
			if (currentItemIndex < 4) {
				ActivateSpine (currentItemIndex);
				dangerousTowerName.text = names [currentItemIndex];
				dangerousTowerInfo.text = dangerTowersInfo [currentItemIndex];
				dangerousTower.sprite = dangerTowersImages[currentItemIndex];
				enemyName.text = loreTitleTexts[currentItemIndex];
				infoEnemy.text = "\t\t" +  loreContaintTexts[currentItemIndex];
			}
			if (currentItemIndex >3) {
				// Tower arrays are indexed with the shared index, so towerImagesTitleRef and
				// TowersAnimation need entries up to 8 even though 0 to 3 go unused.
				towerTitleImage.sprite = towerImagesTitleRef[currentItemIndex];
				towerImage.sprite = loreImages[currentItemIndex];
				towerName.text = loreTitleTexts [currentItemIndex];
				infoTower.text = "\t\t" +  loreContaintTexts [currentItemIndex];
				ResetTowersToIndex (currentItemIndex);
				ResetTowerPluses (currentItemIndex);
			}
			NumberPagination (currentItemIndex);
		}
	}

	/// <summary>
	/// Resets the towers animation to the the current tower index.
	/// </summary>
	/// 
	/// <param name="towerIndex">Tower index.</param>
	/// 
	protected void ResetTowersToIndex(int towerIndex) {
		foreach (var tower in TowersAnimation) {
			if (tower != null) {
				tower.gameObject.SetActive (false);
			}
		}
		// Null entries are skipped in the loop above, but the selected entry must exist.
		TowersAnimation [towerIndex].gameObject.SetActive (true);


		if (towerIndex == 4)
		{
			// Each tower page plays its own clip on this object's Animation component; page 8 is
			// the factory house.
			gameObject.GetComponent<Animation>().Play("ArcherTowerAnimation");
		}
		if (towerIndex == 5)
		{
			gameObject.GetComponent<Animation>().Play("CannonTowerAnimation");
		}
		if (towerIndex == 6)
		{
			gameObject.GetComponent<Animation>().Play("PoisonTowerAnimation");
		}
		if (towerIndex == 7)
		{
			gameObject.GetComponent<Animation>().Play("TeslaTowerAnimation");
		}
		if (towerIndex == 8)
		{
			gameObject.GetComponent<Animation>().Play("FactoryHouseAnimation");
		}

	}

	/// <summary>
	/// Reset towers the plus signs or show another
	/// </summary>
	/// 
	/// <param name="towerIndex">Tower index.</param>
	/// 
	protected void ResetTowerPluses(int towerIndex) {
		// Defaults restored first so colours and values from the previous tower do not carry over.
		NormalStats.gameObject.SetActive (true);
		StatsForFactory.gameObject.SetActive (false);
		Text[] texts = new Text[] { rangeText, rangeValue, speedText, speedValue, damageText, damageValue, splashText, splashValue };
		Text[] types = new Text[] { rangeValue, speedValue, damageValue, splashValue }; 
		foreach (var txt in texts) {
			txt.color = NormalColor;
		}
		foreach (var txt in types) {
			txt.text = "+";
		}
		if (towerIndex == 4) {
			// Arguments go in range, speed, splash, damage order, which differs from the order of
			// the texts arrays above.
			TowersPoints ("+","+++","-","+");
			speedText.color = HighlightColor;
			speedValue.color = HighlightColor;
		}
		if (towerIndex == 5) {
			TowersPoints ("++","+","+","++");
			damageText.color = HighlightColor;
			damageValue.color = HighlightColor;
		}
		if (towerIndex == 6) {
			TowersPoints ("-","-","+++","+++");
			splashText.color = HighlightColor;
			splashValue.color = HighlightColor;
			damageText.color = HighlightColor;
			damageValue.color = HighlightColor;
		}
		if (towerIndex == 7) {
			TowersPoints ("+++","-","++","+++");
			rangeText.color = HighlightColor;
			rangeValue.color = HighlightColor;
			damageText.color = HighlightColor;
			damageValue.color = HighlightColor;
		}
		if (towerIndex == 8) {
			// The factory page swaps to its own stats panel, so the plus values set above stay
			// hidden.
			NormalStats.gameObject.SetActive (false);
			StatsForFactory.gameObject.SetActive (true);
		}

	}

	/// <summary>
	/// Sets the tower points
	/// </summary>
	/// 
	/// <param name="RangeValue">Range value.</param>
	/// <param name="SpeedValue">Speed value.</param>
	/// <param name="SplashValue">Splash value.</param>
	/// <param name="DamageValue">Damage value.</param>
	/// 
	protected void TowersPoints(string RangeValue, string SpeedValue, string SplashValue, string DamageValue) {
		rangeValue.text = RangeValue;
		speedValue.text = SpeedValue;
		splashValue.text = SplashValue;
		damageValue.text = DamageValue;
	}

	/// <summary>
	/// Shows active page number
	/// </summary>
	/// 
	/// <param name="PageIndex">Page index.</param>
	/// 
	protected void NumberPagination(int PageIndex) {
		foreach (Image pageImage in PageNumbers) {
			pageImage.gameObject.SetActive (false);
		}

		// PageNumbers is indexed by the shared page index, so it needs entries 0 to 8; a page
		// outside its own book shows no number.
		if (OpenedBook == LoreViews.Enemies && PageIndex < 4) {
			PageNumbers [PageIndex].gameObject.SetActive (true);
		} else if (OpenedBook == LoreViews.Towers && PageIndex > 3) {
			PageNumbers [PageIndex].gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// activates and resets the spine animation
	/// </summary>
	/// 
	/// <param name="Index">Index.</param>
	/// 
	public void ActivateSpine(int Index) {
		foreach (GameObject spineOb in SpineGameObjects) {
			spineOb.gameObject.SetActive (false);
		}
		SpineGameObjects [Index].gameObject.SetActive (true);
	}

	/// <summary>
	/// Checks the back and next button
	/// </summary>
	/// 
	/// <param name="maxItemsLengt">Max items lengt.</param>
	/// 
	private void CheckBackAndNextButton(int maxItemsLengt) {
		// Reaching index 3 or 4 rebuilds the matching book from the shelf, so crossing between
		// pages 3 and 4 switches books. The index is restored because ToEnemyPage resets it to 0.
		if (currentItem == 3) {
			ToOrcopediaFirstPage ();
			ToEnemyPage (false);
			currentItem = 3;

		}
		if (currentItem == 4) {
			ToOrcopediaFirstPage();
			ToTowersPage(false);
		}
		PreviousEnemies.gameObject.SetActive (currentItem > 0);
		NextEnemies.gameObject.SetActive (currentItem < 4);
		PreviousTowers.gameObject.SetActive (currentItem > 3);
		NextTowers.gameObject.SetActive (currentItem < maxItemsLengt - 1);
	}
}
