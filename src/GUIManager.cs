/*
 * Keeps one persistent GUI root with at most one top-level window under it. Each static window
 * property creates its window on first use. It destroys the current window, instantiates the
 * prefab indexed by the Windows value, finds the controller, and clears the other cached
 * controllers, so only the live window's controller stays cached. Menu windows call
 * StopVerifyingInternet, and the game window calls ContinuouslyVerifyInternet. Awake must run
 * before any property is used, because the static list and instance are set there.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	private static GUIManager instance = null;
	public static GUIManager Instance { get { return instance; } }

	[HideInInspector]
	public List<GameObject> windowsGO;

	public int defaultWindowsID;
	public Windows currWindow;

	public LeaderboardsView LeaderboardsView;

	private static StartMenuWindowViewController startWindowViewController;
	public static StartMenuWindowViewController StartWindowViewController { get{
		if(startWindowViewController == null){
			// The window is created before the lookup, so FindObjectOfType finds the controller
			// inside the new instance.
			ToggleVisability(Windows.StartWindow);
			startWindowViewController = (StartMenuWindowViewController)FindObjectOfType(typeof(StartMenuWindowViewController));
			Singleton<Net.CheckInternet>.Instance.StopVerifyingInternet();
		}return startWindowViewController;}}




	private static MainMenuWindowViewController mainMenuWindowViewController;
	public static MainMenuWindowViewController MainMenuWindowViewController { get{
		if(mainMenuWindowViewController == null){
			ToggleVisability(Windows.MainMenuWindow);
			mainMenuWindowViewController = (MainMenuWindowViewController)FindObjectOfType(typeof(MainMenuWindowViewController));
			Singleton<Net.CheckInternet>.Instance.StopVerifyingInternet();
		}return mainMenuWindowViewController;}}

	private static CampaignMenuWindowViewController campaignMenuWindowViewController;
	public static CampaignMenuWindowViewController CampaignMenuWindowViewController { get{
		if(campaignMenuWindowViewController == null){
			ToggleVisability(Windows.CampainWindow);
			campaignMenuWindowViewController = (CampaignMenuWindowViewController)FindObjectOfType(typeof(CampaignMenuWindowViewController));
			Singleton<Net.CheckInternet>.Instance.StopVerifyingInternet();
		}return campaignMenuWindowViewController;}}

	private static GameMenuWindowViewController gameMenuWindowViewController;
	public static GameMenuWindowViewController GameMenuWindowViewController { get{
		if(gameMenuWindowViewController == null){
			ToggleVisability(Windows.GameWindow);
			gameMenuWindowViewController = (GameMenuWindowViewController)FindObjectOfType(typeof(GameMenuWindowViewController));
			Singleton<Net.CheckInternet>.Instance.ContinuouslyVerifyInternet();
		}return gameMenuWindowViewController;}}
	
	private static GameObject currentGameWindow = null;


	private static List<GameObject> windowsGOList;
	

	void Awake ()
	{
		// A second GUIManager destroys its own object and returns before touching the static list.
		if (instance != null && instance != this)
		{
			Destroy (gameObject);
			return;
		}
		instance = this;

		// Save WindowsGO in a static list to call it without non-static reference
		windowsGOList = windowsGO;

		DontDestroyOnLoad (gameObject);
	}

	void Start ()
	{
		InitGUI ();	
	}

	public void GoToOfflineMode(bool forceOfflineMessage = false)
	{
		// Marks the session as logged out and sets a null user. It then opens the main menu view
		// and switches the internet checker to offline play, passing forceOfflineMessage through.
		Singleton<GameManager>.Instance.LoggedIn = false;			
		Singleton<GameManager>.Instance.SetUser(null,true);
		MainMenuWindowViewController.Open((int)MainMenuViewsEnum.MainMenuView);
		Singleton<Net.CheckInternet>.Instance.PlayingOffline(forceOfflineMessage);
	}

	public GenericViewController GetWindow(int value)
	{
		return null;
	}

	static void ToggleVisability(Windows value){
		// The current window is replaced only when the prefab at that index is not the current
		// window object. The new copy is parented with worldPositionStays false, so it keeps its
		// local layout under the GUI root.
		if(windowsGOList[(int)value] != currentGameWindow){
			Destroy(currentGameWindow);
			SelectJustOneProperties(value);
			
			GameObject go = Instantiate(windowsGOList[(int)value]) ;
			go.transform.SetParent(instance.transform,false);
			go.SetActive(true);
			
			instance.currWindow = value;
			currentGameWindow = go;
		}
	}
	
	public void InitGUI ()
	{
		// Online, the start window is created and its view 0 opened. Offline, the user is set to
		// none and no window is created here.
		if(Singleton<Net.Net>.Instance.HasInternet)
		{
			StartWindowViewController.Open(0);
		}
		else
		{
			Singleton<GameManager>.Instance.LoggedIn = false;
            Singleton<GameManager>.Instance.SetUser(null, true);
		}
	}

	static void SelectJustOneProperties(Windows value){
		// Each case clears every cached controller except the one for value, because the other
		// windows are destroyed. The none case clears all four.
		switch(value)
		{
		case Windows.StartWindow:
			mainMenuWindowViewController = null;
			campaignMenuWindowViewController = null;
			gameMenuWindowViewController = null;
			break;
		case Windows.MainMenuWindow:
			startWindowViewController = null;
			campaignMenuWindowViewController = null;
			gameMenuWindowViewController = null;
			break;
		case Windows.CampainWindow:
			startWindowViewController = null;
			mainMenuWindowViewController = null;
			gameMenuWindowViewController = null;
			break;
		case Windows.GameWindow:
			startWindowViewController = null;
			mainMenuWindowViewController = null;
			campaignMenuWindowViewController = null;
			break;
		case Windows.none:
			startWindowViewController = null;
			mainMenuWindowViewController = null;
			campaignMenuWindowViewController = null;
			gameMenuWindowViewController = null;
			break;
		}
	}
}
