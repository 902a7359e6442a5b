/*
 * Campaign menu view that shows one tower prefab at a time, with next and previous arrows.
 * CurrentTower is the shared state: each enable resets it to Arrow. CloseOpenTowerView hides the
 * old prefab, switches towers, shows the new one and recomputes which arrows appear. Disabling
 * removes all listeners and hides the shown prefab. The close button returns to the map that fits
 * the current game mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TowersView : GenericViews 
{

	
	public GameObject[] TowersPrefab;
	public Button NextButton, PreviousButton;

	TowerName CurrentTower;

	public override void Open()
	{
		GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
		GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();

		base.Open();
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		Init();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		RemoveListeners();

		//Dissable previously On
		TowersPrefab[System.Convert.ToInt32(CurrentTower)].SetActive(false);
	}

	#region Methods

	void Init()
	{
		standardViewPrefab.SetActive(false);

		CurrentTower = TowerName.Arrow;

		AddListeners();

		ActivateNextPreviousButtons();

		// Passing the tower that is already current hides and re-shows the same prefab, which
		// displays the first page.
		CloseOpenTowerView(CurrentTower);
	}

	void ActivateNextPreviousButtons()
	{
		int maxTowerIndex = System.Enum.GetNames(typeof(TowerName)).Length - 1;
		int NextIndex = System.Convert.ToInt32(CurrentTower) + 1;

		// Clamping keeps the lookup in range on the last tower. With five names, index 4 gives
		// NextIndex 5, which is clamped to 4.
		int Index = Mathf.Clamp(NextIndex, 0, maxTowerIndex);

		var Towers = GameManager.Instance.UserGame.ProgressCampain.Towers;
		var tower = Towers[Index];

		PreviousButton.gameObject.SetActive(CurrentTower != TowerName.Arrow);
		// Next appears only when the last prefab is not showing and the following tower's Rank is
		// above zero.
		NextButton.gameObject.SetActive(CurrentTower != (TowerName)(TowersPrefab.Length - 1) && tower.Rank > 0);
	}

	//Tower Control.
	void NextTowerView()
	{
		// Steps the enum by one; the arrow visibility rules keep the step inside the prefab range.
		CloseOpenTowerView(CurrentTower + 1);
	}

	void PreviousTowerView()
	{
		CloseOpenTowerView(CurrentTower - 1);
	}

	void CloseOpenTowerView(TowerName newCurrentTower)
	{
		//Dissable previously On
		TowersPrefab[System.Convert.ToInt32(CurrentTower)].SetActive(false);

		//Set Next Tower
		CurrentTower = newCurrentTower;

		//Set Next Active
		TowersPrefab[System.Convert.ToInt32(CurrentTower)].SetActive(true);

		ActivateNextPreviousButtons();
	}

	void RemoveListeners()
	{
		closeButton.onClick.RemoveAllListeners();
		NextButton.onClick.RemoveAllListeners();
		PreviousButton.onClick.RemoveAllListeners();
	}

	void AddListeners()
	{
		closeButton.onClick.AddListener(ToBackButtonPressed);
		NextButton.onClick.AddListener(NextTowerView);
		PreviousButton.onClick.AddListener(PreviousTowerView);
		closeButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		NextButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
		PreviousButton.onClick.AddListener(()=>{SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);});
	}
	void ToBackButtonPressed()
	{
		GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
		// Any other game mode opens no view after the toggle is reset.
		switch (GameManager.Instance.gameMode) 
		{
		case(GameMode.CampaignMode):
			GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapView);
			break;
		case (GameMode.HordeMode):
			GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapHordeMode);
			break;
		case (GameMode.ArenaMode):
			GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapArenaView);
			break;
		}
	}
	#endregion
}
