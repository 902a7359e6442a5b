/*
 * Runs one tutorial step tied to a build tile. It waits until the tile is active, then highlights
 * either the first tower-build button or the tower's reload button, and advances the parent
 * tutorial when that button is clicked. Start picks the tile's panel, the coroutine sets up the
 * button, and CompleteEvent removes its own listener and destroys both the step and the highlight.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TileTriggerEvent :  TriggerEventBase
{
	private enum ButtonTrigger{BuildButton, ReloadButton}

	[SerializeField] private ButtonTrigger tileTriggerType;
	[SerializeField] private TileBuild tile;
	public SpriteRenderer HighlightTile;
	public GameObject HighlightBuildTower;
	private GameObject tilePanel;
	private GameObject highlightInstance;
	private Button eventButton;

	void Start()
	{
		this.tile = this.transform.parent.GetComponentInChildren<TileBuild> (true);

		switch (tileTriggerType)
		{
		case ButtonTrigger.BuildButton:
			this.tilePanel = this.tile.BuildPanel;
			break;
		case ButtonTrigger.ReloadButton:
			this.tilePanel = this.tile.ModifyPanel;
			break;
		}

		StartCoroutine (GetTileMenuOpen());
	}

	private IEnumerator GetTileMenuOpen()
	{
		yield return new WaitUntil (() => {
			return this.tile.gameObject.activeInHierarchy;
		});

		switch (tileTriggerType)
		{
		case ButtonTrigger.BuildButton:
			BuildButtonEvent ();
			break;
		case ButtonTrigger.ReloadButton:
			ReloadButtonEvent ();
			break;
		}
	}

	void Update()
	{
		// The tile highlight shows only while the chosen panel is hidden.
		this.HighlightTile.enabled = !this.tilePanel.activeInHierarchy;
	}

	private void BuildButtonEvent()
	{
		// The build step advances the tutorial once here on entry and again in CompleteEvent on
		// click.
		this.parentTutorial.NextEvent ();
		Button tower = this.tile.buttonBuildTowers [0];
		this.AddButtonEvent (tower);
	}

	private void ReloadButtonEvent()
	{
		Transform parent = this.tile.transform.parent;

		Button reload = parent.GetComponentInChildren<TowerView> (true).ReloadButton;
		Button sell = parent.GetComponentInChildren<TowerView> (true).SellButton;
		// Both are cleared so the sell button neither responds nor looks clickable.
		sell.enabled = false;
		sell.interactable = false;

		if (!reload.interactable) 
			this.CompleteEvent ();
		else 
			this.AddButtonEvent (reload);
	}

	private void AddButtonEvent(Button towerButton)
	{
		this.highlightInstance = Instantiate (this.HighlightBuildTower);
		this.highlightInstance.transform.SetParent (towerButton.transform, false);
		// As the first sibling, the highlight draws behind the button's own graphics.
		this.highlightInstance.transform.SetAsFirstSibling ();

		this.eventButton = towerButton;
		towerButton.onClick.AddListener (CompleteEvent);
	}

	private void CompleteEvent()
	{
		// The step ends once: its listener comes off the button and the step is destroyed.
		if(this != null)
		{
			eventButton.onClick.RemoveListener (CompleteEvent);
			this.parentTutorial.NextEvent ();
			SetTowerAmmoTutorial ();

			Destroy (this.gameObject);
			Destroy (this.highlightInstance);
		}
	}

	private void SetTowerAmmoTutorial()
	{
		if (tileTriggerType == ButtonTrigger.BuildButton) {
			// Only the build step sets ammo, on the tower found under the tile's parent, and only
			// if that tower exists yet.
			TowerController tower = this.tile.transform.parent.GetComponentInChildren<TowerController> ();
			if (tower != null)
				tower.SetCustomAmmo (6);
		}
	}
}
