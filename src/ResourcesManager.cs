using UnityEngine;
using System;

/// <summary>
/// Resources manager.
/// </summary>
[System.Serializable]
public class ResourcesManager : Singleton<ResourcesManager>
{
	public bool IsGoldOrAmmoUpdated = false; // Boolean to check if gold or ammo was updated
	public int VillageAmmoIncome = 0; // Village income (for ammo)
	int Gold = 0, Ammo = 0; // Current gold and ammo
	double Points = 0;
	float VillageHealth = 0, VillageHealthLost = 0; // Village max health points and health points lost

	GameView GameView;

	// the instance of the user currently playing in Horde mode.
	HordeModeRanking HordeModeRanking;

	/// <summary>
	/// Awake this instance. Loads game view.
	/// </summary>
	void Awake(){
		// There must be a GameView in the scene; Start looks it up again.
		GameView = FindObjectOfType<GameView>();
	}

    void Start()
    {
        // Found again: a restart builds the level while the game view is still hidden.
        GameView = FindObjectOfType<GameView>();
        InitializeResources();
    }

    private void InitializeResources()
    {
        switch (Singleton<GameManager>.Instance.gameMode)
        {
            case GameMode.CampaignMode:
                // The difficulty index chooses which starting resources apply; it must be a valid
                // index into difficulties.
                StartingResources startingResources = Singleton<LevelManager>.Instance.Level.difficulties[Singleton<GameManager>.Instance.currentDificulty];
                SetResourcesManager(startingResources.Gold, startingResources.Ammo, startingResources.VillageHealth);

                UpdateView(Singleton<LevelManager>.Instance.Wave, Singleton<LevelManager>.Instance.Level.Waves.Count);
                break;
            case GameMode.HordeMode:
                LevelHordeController level = Singleton<HordeManager>.Instance.levelHorde;
                HordeModeRanking hordeModeRanking = FindObjectOfType<HordeModeRanking>();
                // Only Horde mode passes points of zero or more, and that is what turns the points
                // display on.
                SetResourcesManager(level.Gold, level.Ammo, level.VillageHealth, hordeModeRanking, 0);
                UpdateView(Singleton<HordeManager>.Instance.Wave);
                break;
            case GameMode.ArenaMode:
                LevelMapArena arenaLevel = Singleton<ArenaManager>.Instance.Level;
                SetResourcesManager(arenaLevel.Gold, arenaLevel.Ammo, arenaLevel.VillageHealth);
                UpdateView(Singleton<ArenaManager>.Instance.Wave, arenaLevel.Waves.Count);
                break;
        }

		// Runs after the mode switch, so a game mode of None still adds the listener with zero
		// resources.
		GameView.AddGoNowListener();
	}

	public void SetResourcesManager(int gold, int ammo, float health, HordeModeRanking hordeModeRanking = null, int hordeModePoints = -1){

		// A negative value, the default of -1, hides the points object; zero or more shows it.
		GameView.PointsObject.SetActive (hordeModePoints >= 0);

		Gold = gold;
		Ammo = ammo;
		VillageHealth = health;
		HordeModeRanking = hordeModeRanking;
		// Points is stored raw here, but AddResources writes it through Security.SetBijectiveValue
		// and UpdateView reads it back through GetBijectiveValue.
		Points = hordeModePoints;
	}

	/// <summary>
	/// Determines whether this instance is the winner of the match.
	/// </summary>
	/// <returns><c>true</c> if this instance is win; otherwise, <c>false</c>.</returns>
	public bool IsWin()
	{
		// Win and game over are strict complements: the village is lost once the damage taken
		// reaches its maximum health.
		return VillageHealthLost < VillageHealth;
	}
	
	/// <summary>
	/// Determines whether this instance is the game over.
	/// </summary>
	/// <returns><c>true</c> if this instance is game over; otherwise, <c>false</c>.</returns>
	public bool IsGameOver(){
		return VillageHealthLost >= VillageHealth;
	}
	
	/// <summary>
	/// Gets the gold.
	/// </summary>
	/// <returns>The gold.</returns>
	public int GetGold(){
		return Gold;
	}
	
	/// <summary>
	/// Gets the ammo.
	/// </summary>
	/// <returns>The ammo.</returns>
	public int GetAmmo(){
		return Ammo;
	}

	public double GetPoints(){
		return Points;
	}
	
	/// <summary>
	/// Gets the value of the village health.
	/// </summary>
	/// <returns>The village health.</returns>
	public float GetVillageHealth(){
		return VillageHealth;
	}
	
	/// <summary>
	/// Gets the health the village had lost in total throughout this session.
	/// </summary>
	/// <returns>The health lost.</returns>
	public float GetHealthLost(){
		return VillageHealthLost;
	}
	
	/// <summary>
	/// Adds the resources.
	/// </summary>
	/// <param name="gold">Gold.</param>
	/// <param name="ammo">Ammo.</param>
	public void AddResources(int gold = 0, int ammo = 0, int points = 0){
		Gold += gold;
		Ammo += ammo;

        // Points goes through Security's bijective setter instead of a plain add, unlike gold and
        // ammo.
        Security.SetBijectiveValue(points, ref Points);

        // was resource updated
        IsGoldOrAmmoUpdated = true;

		UpdateView ();
	}

	/// <summary>
	/// Removes the resources.
	/// </summary>
	/// <param name="gold">Gold.</param>
	/// <param name="ammo">Ammo.</param>
	public void RemoveResources(int gold = 0, int ammo = 0)
	{
		Gold -= gold;
		Ammo -= ammo;
		// was resource updated
		IsGoldOrAmmoUpdated = true;
		UpdateView ();
	}

	/// <summary>
	/// Adds the health.
	/// </summary>
	/// <param name="heal">Health.</param>
	public void AddHealth(int heal)
	{
		// Healing lowers the lost amount and can push it below zero, which is the same as health
		// above the maximum.
		VillageHealthLost -= heal;
		UpdateView ();
	}

	/// <summary>
	/// Decreases the health.
	/// </summary>
	/// <param name="damage">Damage.</param>
	public void DecreaseHealth(int damage)
	{
		VillageHealthLost += damage;

		UpdateView ();
	}

	/// <summary>
	/// Updates the view.
	/// </summary>
	public void UpdateView(int wave = 0, int wavesTotal = 0)
	{
        GameView.SetGameDetails(GetGold(), GetAmmo(), (int)Security.GetBijectiveValue(GetPoints()), 0, 0);
		// Passes the lost fraction, so 25 lost out of 100 gives 0.25; a village health of zero
		// makes this divide by zero.
		GameView.SetVillageHealth (GetHealthLost () / GetVillageHealth ());

		//update the wave numbers only when it changes
		if (wave > 0) {
			// With no wave given, the first call has already shown wave 0 of 0; this second call
			// fills in the real numbers.
			GameView.SetGameDetails(GetGold(), GetAmmo(), (int)Security.GetBijectiveValue(GetPoints()), wave, wavesTotal);
		}
	}
}
