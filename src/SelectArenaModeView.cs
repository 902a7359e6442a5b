/*
 * Arena mission picker view: it lists a serialized set of arena missions, lets the player cycle
 * through them with wrapping next and previous buttons, and fills the title, reward and
 * description texts from the selected entry and the user's arena progress. Play hands the selected
 * index to the game manager as an arena level and opens the game view. Close returns to the map
 * view that matches the current game mode. OnEnable resets the index to 0 and Open shows mission
 * 0, so each opening starts at the first mission.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


public class SelectArenaModeView : GenericViews
{
	public Button playButton;
	public Button nextMissionButton;
	public Button previousMissionButton;

	public Text RewardNrMedalionText;
	public Text descriptionArenaMission;

    /// <summary>
    /// Filled in the inspector; list position is the mission index, used here, for the user's arena
    /// progress levels and for the ArenaBundle cast.
    /// </summary>
    public List<ArenaSelectMision> arenaMissions;

	/// <summary>
	/// Kept in the range 0 to arenaMissions.Count minus 1 by the next and previous handlers.
	/// </summary>
	public byte currentIndexArenaMission = 0;
	
	
	public override void Open()
	{
		if (standardViewPrefab != null)
		{
			standardViewPrefab.SetActive (false);
		}

		if (playButton != null) 	
		{ 
			// Cleared first because Open can run many times on the same view; otherwise each
			// opening would stack another handler and one click would start the level repeatedly.
			playButton.onClick.RemoveAllListeners();
			playButton.onClick.AddListener(()=>GoToArenaModeModeView());
			playButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
			playButton.gameObject.SetActive(true);
			playButton.interactable = true;
		}

        GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
        GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();

		SelectArenaMission(0);
		
		base.Open();

	}
	
	#region MonoBehaviour
	protected override void Awake()
	{
		// Bound once in Awake and never removed, unlike the play and close buttons, which are
		// rebound on every open or enable.
		nextMissionButton.onClick.AddListener(()=>OnNextMissionChanged());
		nextMissionButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
		
		previousMissionButton.onClick.AddListener(()=>OnPreviousMissionChanged());
		previousMissionButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
		
		base.Awake();
	}
	
	protected override void OnEnable()
	{
		currentIndexArenaMission = 0;
		
		if (closeButton != null) {
			
			closeButton.onClick.RemoveAllListeners();
			
			closeButton.onClick.AddListener(()=>ToBackButtonPressed());
			closeButton.onClick.AddListener(()=> Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit));
		}
	}
	
	protected override void OnDisable()
	{
		playButton.gameObject.SetActive (false);
		base.OnDisable ();
	}
	
	#endregion MonoBehaviour
	
	#region Listeners
	
	void ToBackButtonPressed()
	{
		standardViewPrefab.SetActive (false);
		
		switch(Singleton<GameManager>.Instance.gameMode)
		{
            case GameMode.CampaignMode:
				GUIManager.CampaignMenuWindowViewController.Open ((int)CampaignViewsEnum.MapView);
				break;
			case GameMode.HordeMode:
				GUIManager.CampaignMenuWindowViewController.Open ((int)CampaignViewsEnum.MapHordeMode);
				break;
            case GameMode.ArenaMode:
                GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapArenaView);
                break;
        }           
	}
		
	#endregion Listeners
	
	#region Mission
	
	void GoToArenaModeModeView()
	{
		// The byte index is cast directly to ArenaBundle, so the inspector list order must match
		// that enum's order.
		Singleton<GameManager>.Instance.SetArenaLevel((ArenaBundle)currentIndexArenaMission);
		
		GUIManager.GameMenuWindowViewController.Open((int)GameViewsEnums.GameView);
	}
	
	void SelectArenaMission(byte indexMission)
	{
		ProgressArenaUser arenaUser = Singleton<GameManager>.Instance.UserGame.ProgressArena;
		
		
		// A null progress entry counts as not cleared.
		bool isMissionCompleted = arenaUser.Levels[indexMission] != null? arenaUser.Levels[indexMission].IsCleared : false;
		
		viewTextName.text = arenaMissions[indexMission].titleMissionArena;
		
		// A cleared mission shows 3 instead of its configured reward.
		RewardNrMedalionText.text = isMissionCompleted ? 3.ToString() : arenaMissions[indexMission].rewardMissionArena.ToString();
		
		descriptionArenaMission.text = arenaMissions[indexMission].descriptionMissionArena;

        
    }
	
	#endregion	
	
	#region Next and Previous
	private void OnNextMissionChanged()
	{
				// Example: with 4 missions, index 3 becomes 4, which is not below Count, so it
				// wraps to 0.
				currentIndexArenaMission ++;
		
		if(currentIndexArenaMission >= arenaMissions.Count )
		{
			currentIndexArenaMission = 0;
		}
		
		SelectArenaMission(currentIndexArenaMission);
	}
	
	private void OnPreviousMissionChanged()
	{
		// Example with 4 missions: index 0 is set to 4 and then decremented to 3, the last
		// mission. The check runs before the decrement, so the byte never goes below zero.
		if(currentIndexArenaMission <= 0 )
		{
			currentIndexArenaMission =(byte) arenaMissions.Count;
		}
		
		currentIndexArenaMission --;
		
		SelectArenaMission(currentIndexArenaMission);
	}
	#endregion Next and Previous
}


[Serializable]
public class ArenaSelectMision
{
	public string titleMissionArena;
	public string descriptionMissionArena;
	public int rewardMissionArena;
	
}
