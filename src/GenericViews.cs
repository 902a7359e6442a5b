/*
 * A base for UI panels that starts hidden and is shown or hidden by switching its own GameObject
 * together with an optional background object. While enabled, it sets the title label and attaches
 * a sound to the close button. Subclasses can also log in from saved preferences.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericViews : MonoBehaviour
{

	public string titleView;
	public GameObject standardViewPrefab;
	public Text viewTextName;
	public Button closeButton;
	public GameObject backgroundViewGO;

	protected void Display(bool value)
	{
		gameObject.SetActive (value);
	}

	public virtual void Open()
	{ 
		Display (true);
		if (backgroundViewGO != null) {
			backgroundViewGO.SetActive (true);
		}

	}

	public virtual void Close()
	{
		if (backgroundViewGO != null) {
			backgroundViewGO.SetActive (false);
		}
		Display (false);
	}

	protected virtual void Awake()
	{
		// Starts the panel hidden, and its background too.
		Close ();
	}


	protected virtual void OnEnable()
	{
		if (closeButton != null) {
			// Added on each enable and removed in OnDisable, so re-opening never stacks duplicate
			// listeners.
			closeButton.onClick.AddListener (PlayExitSound);
		}
		if (viewTextName != null) {
			viewTextName.text = titleView;
		}
	}

	protected virtual void OnDisable()
	{
		if (closeButton != null) {
			closeButton.onClick.RemoveListener (PlayExitSound);
		}
	}

	void PlayExitSound()
	{
		SoundManager.Instance.PlayInterfaceSound (InterfaceSoundCollection.ButtonExit);
	}

	protected virtual void Autologin()
	{
	string username = PlayerPrefs.GetString ("username");
	string sessionToken = PlayerPrefs.GetString ("sessionToken");
	string fbID = PlayerPrefs.GetString ("fbID");
	string fbToken = PlayerPrefs.GetString ("fbToken");
	
	// A saved username and session token take precedence over Facebook credentials, and each pair
	// needs both values non-empty.
	if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(sessionToken)) {
		GUIManager.StartWindowViewController.LoginButton (true,username, null);
			
	} else if(!string.IsNullOrEmpty(fbID) && !string.IsNullOrEmpty(fbToken)) {
			
			GUIManager.StartWindowViewController.LoginFBButton ();
			
	}
	

	}
}
