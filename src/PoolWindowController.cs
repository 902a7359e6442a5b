/*
 * Shows a campaign-menu poll window with radio toggles. Changing a toggle sets whether the send
 * button can be pressed. Sending reports the first toggle that is on and then returns to the
 * campaign menu. Open wires the close and send buttons and shows the poll image, and OnDisable
 * undoes both, so these listeners are attached only while the window is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PoolWindowController : GenericViews 
{
	public GameObject pollImage;
	public Button SendPollButton;
	public List<Toggle> poolRadioButtons;
	private List<string> poolOptions;

	public PoolWindowController()
	{
	}

	private void Start()
	{
		this.CreatePoolOptions ();
		this.AddPoolOptionsListeners ();
	}

	public override void Open()
	{
		GUIManager.CampaignMenuWindowViewController.ActivateChains (true);
		GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation ();

		// The listeners are added on every Open and removed in OnDisable, so each button keeps
		// one handler.
		closeButton.onClick.AddListener (new UnityEngine.Events.UnityAction (this.ToBackButtonPressed));
		SendPollButton.onClick.AddListener (new UnityEngine.Events.UnityAction (this.SendPoolChoose));

		this.pollImage.SetActive (true);
		base.Open ();
	}

	protected override void OnEnable()
	{
		base.OnEnable ();
	}

	protected override void OnDisable()
	{
		closeButton.onClick.RemoveListener (new UnityEngine.Events.UnityAction (this.ToBackButtonPressed));
		SendPollButton.onClick.RemoveListener (new UnityEngine.Events.UnityAction (this.SendPoolChoose));
		this.pollImage.SetActive (false);
		base.OnDisable ();
	}

//------------------------------------------------------Start() events--------------------------------------------------------
	private void CreatePoolOptions()
	{
		this.poolOptions = new List<string> {
			string.Empty,
			string.Empty,
			string.Empty
		};
	}

	private void AddPoolOptionsListeners()
	{
		int countRadioButtons = this.poolRadioButtons.Count;
		for (int i = 0; i < countRadioButtons; i++)
		{
			// Each toggle passes its new value straight to the send button, so the button follows
			// the last change reported by any toggle, and turning one off makes the button
			// non-interactable.
			this.poolRadioButtons [i].onValueChanged.AddListener (delegate(bool arg) {
				this.ActivateSendOptionButton (arg);
			});
		}
	}

	private void ActivateSendOptionButton(bool arg)
	{
		this.SendPollButton.interactable = arg;
	}

	private void SendPoolChoose()
	{
		int poolCount = this.poolRadioButtons.Count;

		for (int i = 0; i < poolCount; i++)
		{
			if (this.poolRadioButtons [i].isOn) 
			{
				// Option names are 1-based: the toggle at index 0 sends "Option1" and index 2
				// sends "Option3". The break keeps this to one increment.
				Net.Net.Instance.IncrementPoolOption ("Option" + (i + 1));
				break;
			}
		}
		this.ToBackButtonPressed ();
	}

	private void ToBackButtonPressed()
	{				
		GUIManager.CampaignMenuWindowViewController.Open (0);
	}
}
