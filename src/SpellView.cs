/*
 * Spell book view that shows one spell prefab at a time, indexed by SpellName, and pages through
 * them with next and previous buttons. Per-spell upgrade costs live in the serialized SpellsCost,
 * which the spell prefabs read through this view. Each enable resets to the first spell and binds
 * listeners, and each disable hides the shown prefab and clears them, so one set of handlers
 * exists while the view is open. Paging forward is offered only when the next spell's rank is
 * above 0.
 */
using Parse;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class SpellsCost
{
    /// <summary>
    /// One Cost per SpellName member, indexed by the enum value; serialized inspector data can
    /// replace this default-sized array.
    /// </summary>
    public Cost[] Spells = new Cost[Enum.GetNames(typeof(SpellName)).Length];
}

[Serializable]
public class Cost
{
    /// <summary>
    /// levels[r] is the price charged when upgrading a spell at rank r.
    /// </summary>
    public byte[] levels;
}

public class SpellView : GenericViews
{
    public SpellsCost Cost;
    public GameObject[] SpellsPrefab;

    public Text MedallionsText;
    public Button NextButton;
    public Button PreviousButton;

    SpellName CurrentSpell;

    public GameObject bugFixesSpellBackground;

    #region MonoBehaviour Event

    public override void Open()
    {
        base.Open();

        // Enabled here and disabled in OnDisable, so it is shown only while the view is open.
        bugFixesSpellBackground.SetActive(true);

        GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
        GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();
    }

    public void UpdateMedallionsView()
    {
        int medallions = Singleton<GameManager>.Instance.UserGame.Medallions;
        MedallionsText.text = medallions.ToString();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Runs after base.OnEnable, so the standard view prefab ends up hidden whenever this view
        // is enabled.
        standardViewPrefab.SetActive(false);

        Init();
    }

    protected override void OnDisable()
    {
        bugFixesSpellBackground.SetActive(false);

        // Hides the shown prefab so the next enable starts with only the first spell visible.
        SpellsPrefab[(int)CurrentSpell].SetActive(false);

        RemoveListeners();
        base.OnDisable();
    }
    #endregion MonoBehaviour Event

    void Init()
    {
        // Always starts from HailOfArrows, which the previous button treats as the first spell.
        CurrentSpell = SpellName.HailOfArrows;

        AddListeners();
        ActivateNextPreviousButtons();
        CloseOpenSpellView(CurrentSpell);
        UpdateMedallionsView();
    }

    void CloseOpenSpellView(SpellName newCurrentSpell)
    {
        // Hiding before swapping the index leaves exactly one prefab active.
        SpellsPrefab[(int)CurrentSpell].SetActive(false);
        CurrentSpell = newCurrentSpell;
        SpellsPrefab[(int)CurrentSpell].SetActive(true);

        ActivateNextPreviousButtons();
    }

    void NextSpellView()
    {
        // Plain enum arithmetic with no bounds check; the limits come only from the button
        // visibility set in ActivateNextPreviousButtons.
        CloseOpenSpellView(CurrentSpell + 1);
    }

    void PreviousSpellView()
    {
        CloseOpenSpellView(CurrentSpell - 1);
    }

    void ActivateNextPreviousButtons()
    {
        int maxSpellIndex = Enum.GetNames(typeof(SpellName)).Length - 1;

        // Clamped so that on the last spell the progress lookup stays in range; the next button is
        // hidden there by the SpellsPrefab check anyway.
        int nextSpellIndex = Mathf.Clamp((int)CurrentSpell + 1, 0, maxSpellIndex);

        SpellUnlocked nextSpell = Singleton<GameManager>.Instance.UserGame.ProgressCampain.Spells[nextSpellIndex];

        PreviousButton.gameObject.SetActive(CurrentSpell != SpellName.HailOfArrows);
        // Example: with 5 prefabs and spell 2 shown, next appears only if spell 3's rank is above
        // 0; on spell 4 it is hidden whatever the rank.
        NextButton.gameObject.SetActive(CurrentSpell != (SpellName)SpellsPrefab.Length - 1 && nextSpell.Rank > 0);
    }

    void AddListeners()
    {
        // Called from Init on every enable; RemoveListeners on disable keeps these from stacking.
        closeButton.onClick.AddListener(ToBackButtonPressed);
        NextButton.onClick.AddListener(NextSpellView);
        PreviousButton.onClick.AddListener(PreviousSpellView);

        closeButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons)); 
        NextButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons)); 
        PreviousButton.onClick.AddListener(()=>Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Buttons)); 
    }

    void RemoveListeners()
    {
        closeButton.onClick.RemoveAllListeners();
        NextButton.onClick.RemoveAllListeners();
        PreviousButton.onClick.RemoveAllListeners();
    }

    void ToBackButtonPressed()
    {
        GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
        standardViewPrefab.SetActive(false);

        switch (Singleton<GameManager>.Instance.gameMode)
        {
            case GameMode.CampaignMode:
                GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapView);
                break;
            case GameMode.HordeMode:
                GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapHordeMode);
                break;
            case GameMode.ArenaMode:
                GUIManager.CampaignMenuWindowViewController.Open((int)CampaignViewsEnum.MapArenaView);
                break;
        }
    }
}
