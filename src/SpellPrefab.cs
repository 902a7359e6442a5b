/*
 * Per-spell panel that shows one spell's rank and runs its upgrade flow. On enable it reads the
 * spell's saved progress at the Name index, takes costs from the SpellView that is the campaign
 * menu's current view, binds its buttons and refreshes sprites; on disable it clears those
 * listeners, so each enable binds them once. The upgrade button swaps the info panel for a cost
 * panel, and confirm spends through the user's ModifySpell and refreshes sprites, title and the
 * view's medallion count. The top rank is the SpellRank member count minus one; at that rank the
 * cost is treated as 0 and upgrading is blocked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpellPrefab : MonoBehaviour {

	public string NameText;
	public SpellName Name;
	public Sprite[] rankSprites;
	public Sprite[] upgradeButtonSprites;

	public GameObject SpellUpgradeCost;
	public GameObject SpellInfoObject;

	public Text SpellUpgradeCostText;
	public Image SpellImage;
	public Button UpgradeButton;
	public Button ConfirmButton;
	public Button CloseButton;

	public Text Title;
	public Text TextContext;

	SpellUnlocked Spell;
	SpellView SpellView;

	protected void OnEnable()
	{
		// The SpellName value indexes the progress, cost and prefab arrays, so they must share
		// that enum's order.
		this.Spell = Singleton<GameManager>.Instance.UserGame.ProgressCampain.Spells[(int)Name];

		// Must run before UpdateSprites, which returns early while SpellView is null, and before
		// any click that reads SpellView.Cost.
		SpellViewRef();

		AddListener();

		UpdateSprites();

		SpellUpgradeCost.SetActive(false);
		SpellInfoObject.SetActive(true);

		Title.text = NameText + " " + GetRankWithRomanLetters();
	}

	protected string GetRankWithRomanLetters()
	{
		// Ranks outside 1 to 4 keep this single space, so the title ends in blanks.
		string rankRomanRepresentation = " ";
		if (Spell.Rank == 1)
		{
			rankRomanRepresentation = "I";
		}
		else if (Spell.Rank == 2)
		{
			rankRomanRepresentation = "II";
		}
		else if (Spell.Rank == 3)
		{
			rankRomanRepresentation = "III";
		}
		else if (Spell.Rank == 4)
			rankRomanRepresentation = "IV";

		return rankRomanRepresentation;
	}
	protected void OnDisable()
	{
		UpgradeButton.onClick.RemoveAllListeners();
		ConfirmButton.onClick.RemoveAllListeners();
		CloseButton.onClick.RemoveAllListeners();
	}

	void UpdateSprites()
	{
		if (this.SpellView == null)
			return;

		// Example: if SpellRank has 5 members, maxRank is 4; a rank-2 spell costs levels[2], while
		// a rank-4 spell costs 0 and skips the array read.
		int maxRank = Enum.GetNames(typeof(SpellRank)).Length - 1;

		Cost cost = SpellView.Cost.Spells[(int)Name];
		int mycost = this.Spell.Rank < maxRank ? cost.levels[this.Spell.Rank] : 0;
		
		int medallions = Singleton<GameManager>.Instance.UserGame.Medallions;

		// Costs come from a byte array, so the cast loses nothing.
		UpdateUpgradeButtonImage((byte)mycost, medallions);
		UpdateSpellImage();
	}
	
	void UpdateUpgradeButtonImage(byte cost, int medallions)
	{
		int maxRank = Enum.GetNames(typeof(SpellRank)).Length - 1;

		if (this.Spell.Rank >= maxRank)
		{
			UpgradeButton.interactable = false;
			// Slot 0 is used at top rank and slot 1 below it; the confirm button uses slots 2 and
			// 3 below.
			UpgradeButton.GetComponent<Image>().sprite = upgradeButtonSprites[0];
		}
		else
		{
			UpgradeButton.interactable = true;
			UpgradeButton.GetComponent<Image>().sprite = upgradeButtonSprites[1];
		}
		
		// Overrides the value set just above: the upgrade button is also locked while the cost
		// panel is open, so it can't be pressed again mid-confirmation.
		if(SpellUpgradeCost.activeInHierarchy || this.Spell.Rank >= maxRank)
		{
				UpgradeButton.interactable = false;
		}
		else
		{
			UpgradeButton.interactable = true;
		}
		
		
		// Example: a cost of 30 with 25 medallions picks slot 3 and disables confirm; with 30
		// medallions it picks slot 2 and enables it.
		int index = cost <= medallions ? 2 : 3;
		
		ConfirmButton.GetComponent<Image>().sprite = upgradeButtonSprites[index];
		ConfirmButton.interactable = index == 2 ? true : false;
	}
	
	void UpdateSpellImage()
	{
		int maxRank = Enum.GetNames(typeof(SpellRank)).Length - 1;
		// Rank 1 shows rankSprites[0]; rank 0 is clamped to the same slot.
		SpellImage.sprite = rankSprites[Mathf.Clamp(this.Spell.Rank - 1, 0, maxRank)];
	}
	
	void Upgrade(int medallions)
	{
		// Logged-in players must be online to upgrade; players not logged in skip this check.
		if (Singleton<GameManager>.Instance.LoggedIn && !Singleton<Net.Net>.Instance.HasInternet)
		{
			Singleton<NotificationController>.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], "No Internet");
			return;
		}

		// Indexed by the rank before ModifySpell changes it, so this is the price for leaving the
		// current rank.
		byte cost = SpellView.Cost.Spells[(int)Name].levels[this.Spell.Rank];

		Singleton<GameManager>.Instance.UserGame.ModifySpell(Name, cost);
		// Refreshed after ModifySpell so the sprites and the next cost reflect the new rank.
		UpdateSprites();

		SpellView.UpdateMedallionsView();

		//track achievements
		Singleton<AchievementsManager>.Instance.RegisterEvent(AchievementName.apprentice);

		// Closing the cost panel goes through the same internet check and button refresh as
		// opening it.
		ActivateSpellUpgrade(false);
		Title.text = NameText + " " + GetRankWithRomanLetters();
	}
	
	void AddListener()
	{
		CloseButton.onClick.AddListener(() => ActivateSpellUpgrade(false));
		CloseButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons)); 

		ConfirmButton.onClick.AddListener(() => Upgrade(Singleton<GameManager>.Instance.UserGame.Medallions));
		ConfirmButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons)); 

		UpgradeButton.onClick.AddListener(() => ActivateSpellUpgrade(true));
		UpgradeButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons)); 
	}
	
	void SpellViewRef()
	{
		var viewController = GUIManager.CampaignMenuWindowViewController;
		// Assumes the SpellView is the campaign menu's current view when this prefab is enabled;
		// otherwise GetComponent yields null and the sprite refresh is skipped.
		this.SpellView = viewController.views[viewController.curreViewID].gameObject.GetComponent<SpellView>();
	}
	
	void ActivateSpellUpgrade(bool status)
	{
		if (Singleton<GameManager>.Instance.LoggedIn && !Singleton<Net.Net>.Instance.HasInternet)
		{
			Singleton<NotificationController>.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.NotInternet], "No Internet");
			return;
		}

		if (status)
		{
			// The cost text is filled only when the panel opens.
			UpdateSpellUpgradeCost();
		}
		
		SpellInfoObject.SetActive(!status);
		SpellUpgradeCost.SetActive(status);
		
		int maxRank = Enum.GetNames(typeof(SpellRank)).Length - 1;
		Cost cost = SpellView.Cost.Spells[(int)Name];
		int mycost = this.Spell.Rank < maxRank ? cost.levels[this.Spell.Rank] : 0;
		
		
		int medallions = Singleton<GameManager>.Instance.UserGame.Medallions;

		UpdateUpgradeButtonImage((byte)mycost, medallions);
	}
	
	void UpdateSpellUpgradeCost()
	{
		int maxRank = Enum.GetNames(typeof(SpellRank)).Length - 1;
		
		if (this.Spell.Rank >= maxRank)
		{
			SpellUpgradeCostText.text = "0";
		}
		else
		{
			byte cost = SpellView.Cost.Spells[(int)Name].levels[this.Spell.Rank];
			string costString = cost.ToString();
			SpellUpgradeCostText.text = costString;
		}
	}
}
