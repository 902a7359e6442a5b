/*
 * Drives the on-screen state of one tower: its sprites, glow, radius preview, low-ammo and
 * sleeping markers, and its action buttons. Callers push data in through UpdateTowerValues and
 * UpdateAmmoGUI, which store costs and missing ammo in the hidden fields. RefreshAllButtons then
 * derives the reload and upgrade states from those fields together with TowerManager's ammo and
 * cost checks. The Button components' own enabled flags double as markers, so a disabled
 * UpgradeButton component keeps the button non-interactable and hides the coin.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerView : MonoBehaviour {
	[Header("Tower Visual Components")]
	[Header("Tower Level Sprites")]
	public SpriteRenderer TowerSprite, GlowSprite, TowerSleeping, TowerLowAmmo;
	public Sprite[] UpgradeSprites, GlowSprites;
	[Header("Tower Particles")]
	public GameObject[] TowerParticles;
	[Header("Radius Preview")]
	public GameObject RadiusObject;
	[Header("Firing Effects")]
	public GameObject[] firingEffects;
	public GameObject projectiles;
	[Header("Ammo GUI")]
	public GameObject LowAmmoObject;
	public GameObject AmmoBarObject;

	[Header("Button Components")]
	[Header("Button Images")]
	public Button FiringButton;
	public Button ReloadButton, ConstructionButton, UpgradeButton, SellButton, PriorityButton;
	[Header("Button Text")]
	public Text UpgradeText, SellText;
	[Header("Button Sprites")]
	public Sprite FiringOn, FiringOff;
	public Sprite ReloadNormal, ReloadGray;
	public Sprite UpgradeNormal, UpgradeGray;
	public Sprite[] PrioritySprites;

	[HideInInspector]
	public int UpgradeCost, SellCost, AmmoMissing, AmmoConsumption;
	[HideInInspector]
	public GameObject CurrentFireEffect, CurrentProjectile;

	[SerializeField]
	private GameObject coinImage;
	[SerializeField]
	private Color upgradeColor;

	void Start () {
		// The five listed buttons are taken as assigned; only PriorityButton is checked for null
		// below.
		AddSoundListeners(new Button[] { FiringButton, ReloadButton, ConstructionButton, UpgradeButton, SellButton });

		//Priority button does not belong to normal and special towers
		if (PriorityButton != null) {
			AddSoundListeners(new Button[] { PriorityButton });
		}

		// Sprites lower on screen draw in front: y = 1.25 gives order -125, y = -2 gives 200, and
		// the glow sits one step behind its tower.
		TowerSprite.sortingOrder = -Mathf.RoundToInt(transform.position.y * 100);
		GlowSprite.sortingOrder = TowerSprite.sortingOrder - 1;
	}

	//sets firing button sprite
	public void SetFiringButton(bool IsFiring) {
		FiringButton.image.sprite = IsFiring ? FiringOn : FiringOff;
		TowerSleeping.gameObject.SetActive(!IsFiring);
		// The low-ammo sprite renders only while its object is active, which UpdateAmmoGUI
		// decides, and the tower is firing.
		TowerLowAmmo.enabled = TowerLowAmmo.gameObject.activeInHierarchy && IsFiring;
	}

	//Reload button is active or not
	public void SetReloadButton(bool isAmmoMissing) {
		// Both must hold: the manager's ammo check passes for AmmoConsumption and some ammo is
		// missing.
		ReloadButton.interactable = TowerManager.Instance.CheckAmmo(AmmoConsumption) && isAmmoMissing;
	}

	//sets construction or sell buttons
	public void SetConstructionButton(bool condition) {
		// True shows upgrade and sell for a built tower; false shows construction, but only if its
		// Button component is still enabled.
		ConstructionButton.gameObject.SetActive(ConstructionButton.enabled && !condition);
		UpgradeButton.gameObject.SetActive(condition);
		SellButton.gameObject.SetActive(condition);
	}

	public void SetUpgradeButton() {
		// Once TowerUpgradeRestricted disables the component, this stays false, the text turns red
		// and the coin is hidden; nothing in this class enables it again.
		bool interactable = TowerManager.Instance.CheckCost(UpgradeCost) && UpgradeButton.enabled;
		UpgradeButton.interactable = interactable;
		UpgradeText.color = interactable ? upgradeColor : Color.red;
		coinImage.gameObject.SetActive(UpgradeButton.enabled);
	}

	//set priority button sprite
	public void SetPriorityButton(int priorityNumber) {
		// priorityNumber indexes PrioritySprites directly, so it must lie within the array.
		PriorityButton.image.sprite = PrioritySprites[priorityNumber];
	}

	//updates reload and upgrade buttons
	public void RefreshAllButtons() {
		SetReloadButton(AmmoMissing > 0);
		SetUpgradeButton();
	}
	
	public void ReopenTowerView(bool isRadius = false) {
		SetConstructionButton(false);
		RadiusObject.SetActive(isRadius);
		EnableTowerGlow(isRadius);
	}

	//updates ammo gui
	public void UpdateAmmoGUI(int ammo, float ammoMax) {
		// ammo is what is left, so the difference is what a reload would add.
		// For example, 30 max and 6 left gives 24 missing.
		AmmoMissing = (int)ammoMax - ammo;
		SetReloadButton(AmmoMissing > 0);
		// ammoMax is a float, so this is real division: 6 of 30 gives 0.2 and shows the low-ammo
		// marker, while 8 of 30 gives about 0.27 and hides it.
		float fillAmount = ammo / ammoMax;
		TowerLowAmmo.gameObject.SetActive(fillAmount < 0.25f);
	}

	//Updates upgrade, sell and ammo values
	public void UpdateTowerValues(TowerLevel towerLevel, TowerLevelRestrict levelRestriction, int upgrade, int sell, int ammo) {
		UpgradeCost = upgrade;
		SellCost = sell;
		AmmoMissing = ammo;
		UpgradeText.text = UpgradeCost.ToString();
		SellText.text = SellCost.ToString();

		// Runs after the cost text is written so that "Max" or "Locked" replaces it, and before
		// RefreshAllButtons so that SetUpgradeButton sees the disabled component.
		if ((int)towerLevel == (int)levelRestriction) {
			TowerUpgradeRestricted((int)towerLevel);			
		}

		RefreshAllButtons();
	}

	//activates or deactives tower glow
	public void EnableTowerGlow(bool enable) {
		GlowSprite.enabled = enable;
	}

	//stops tower sprite, tower glow and tower particles
	public void DisableTower() {
		TowerSprite.enabled = false;
		GlowSprite.enabled = false;
		ParticleSystem particle = TowerSprite.GetComponentInChildren<ParticleSystem>();
		if (particle != null) {
			particle.Stop();
		}
		// Hides the ammo bar's parent, so the whole container disappears.
		AmmoBarObject.transform.parent.gameObject.SetActive(false);
	}

	void TowerUpgradeRestricted(int towerLevel) {
		// Levels above 2 read "Max"; lower levels read "Locked".
		UpgradeText.text = towerLevel > 2 ? "Max" : "Locked";
		UpgradeButton.enabled = false;
	}

	void AddSoundListeners(Button[] buttons) {
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].onClick.AddListener(() => {
				SoundManager.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons);
			});
		}
	}
}
