/*
 * Builds and drives the achievements screen: each time it opens it rebuilds one row per
 * achievement from the achievements manager and keeps a snapshot of which rows were unlocked. It
 * redraws any row whose unlocked state differs from that snapshot, then shows only the rows for
 * one game mode. A fixed rank table picks the badge sprite for unlocked rows. The mode tabs and
 * the current game mode choose the filter, and the back button returns to the campaign controller
 * view that matches the game mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class AchievementsView : GenericViews {
    public RectTransform scrollRect;
    public Scrollbar scrollBar;

    public Button campaignPanel;
    public Button hordePanel;
    public Button arenaPanel;

    /// <summary>
    /// Parent of the achievement rows; its direct children are the only objects that ChangePanel
    /// filters and DeleteAchievementScrollView destroys.
    /// </summary>
    public GameObject containtScrollViewgameObj;
    public GameObject scrollViewRectTransformgameObj;
    public GameObject achivementPrefab;
    /// <summary>
    /// Unlocked flag of each achievement taken when its row was built; UpdateAchivement compares
    /// against it to find rows to redraw.
    /// </summary>
    public Dictionary<AchievementName, bool> dictStatusAchivements;
    /// <summary>
    /// Rank of each achievement, built once by DictRankAchievements; it must hold every name whose
    /// achievement can be unlocked, or SetAchivementsGameObject throws on lookup.
    /// </summary>
    public Dictionary<AchievementName, AchievementRank> dictRankAchievements;

    /// <summary>
    /// Badge sprites indexed by the integer value of an AchievementRank, so it needs an entry for
    /// every rank used in the rank table.
    /// </summary>
    public Sprite[] rankAchievements;
    /// <summary>
    /// Mode tab images in the same order as GameModeAchievement values, since ActivateLeftButton is
    /// given the mode cast to int.
    /// </summary>
    public Image[] leftButtons;

    public Color titleColor;
    public Color contentColor;
    public Color grayColor;

    /// <summary>
    /// Mode whose rows are currently shown; set only by ChangePanel.
    /// </summary>
    public GameModeAchievement gameModeAchievement;

    /// <summary>
    /// Rows are rebuilt on every open (the old ones first deleted, since a share reopens the open view)
    /// and destroyed in OnDisable. The rank table must be filled
    /// before the rows are built, since unlocked rows read their badge from it.
    /// </summary>
    public override void Open()
    {
        base.Open ();
		if (standardViewPrefab != null) { standardViewPrefab.SetActive (false); }
        GUIManager.CampaignMenuWindowViewController.ActivateChains(true);
        GUIManager.CampaignMenuWindowViewController.PlayDropDownAnimation();
        // Achievements must exist in the manager before the row count and contents are read below.
        Singleton<AchievementsManager>.Instance.CreateAchivements();

        DictRankAchievements();
        //Create ScrollView achivements according to the number of achievements in AchievementsManager
        DeleteAchievementScrollView();
        CreateAchievementScrollView();
        // Runs after the rows are built, so any unlocked flag that now differs from the snapshot
        // in dictStatusAchivements is redrawn by UpdateAchivement.
        Singleton<AchievementsManager>.Instance.VerifySpells();
        UpdateAchivement();
        // Filtering comes last because freshly built rows are all active; this hides every row not
        // in the current game mode.
        OpenGameModePanel();
    }

    protected override void Awake()
    {
        // Tab listeners are added only here, once per component lifetime, so repeated opens do not
        // stack handlers.
        campaignPanel.onClick.AddListener(delegate { ChangePanel(GameModeAchievement.Campaign); });
        hordePanel.onClick.AddListener(delegate { ChangePanel(GameModeAchievement.Horde); });
        arenaPanel.onClick.AddListener(delegate { ChangePanel(GameModeAchievement.Arena); });

        base.Awake();
    }

    protected override void OnEnable()
    {
        if (closeButton != null)
        {
            // The close button's listeners are cleared on every enable so exactly one back handler
            // is attached however often the view is shown.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(delegate { ToBackButtonPressed(); });
        }

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        // Rows are removed whenever the view is hidden, so they never outlive one opening.
        DeleteAchievementScrollView();
        base.OnDisable();
    }

    void ToBackButtonPressed()
    {
        // Opens campaign controller view 0, 1 or 2 for campaign, horde or arena; for any other
        // mode the view is hidden and nothing else opens.
        GUIManager.CampaignMenuWindowViewController.SetToggleToFalse();
        standardViewPrefab.SetActive(false);
        switch (Singleton<GameManager>.Instance.gameMode)
        {
            case GameMode.CampaignMode:
            GUIManager.CampaignMenuWindowViewController.Open(0);
            break;
            case GameMode.HordeMode:
            GUIManager.CampaignMenuWindowViewController.Open(1);
            break;
            case GameMode.ArenaMode:
            GUIManager.CampaignMenuWindowViewController.Open(2);
            break;
        }        
    }

    void DeleteAchievementScrollView()
    {
        // Destroy is deferred to the end of the frame, so children stay in place during the loop
        // and GetChild(i) stays valid for every index up to the count read here.
        var size = containtScrollViewgameObj.transform.childCount;
        for (int i = 0; i < size; i++)
        {
            Transform trans = containtScrollViewgameObj.transform.GetChild(i);
            Destroy(trans.gameObject);
        }
    }

    /// <summary>
    /// Precondition: AchievementName values 0 to Count-1 must all be keys of the achievements
    /// dictionary, since the loop index is cast straight to a name; a gap throws
    /// KeyNotFoundException.
    /// </summary>
    void CreateAchievementScrollView()
    {
        dictStatusAchivements = new Dictionary<AchievementName, bool>();
        // The manager's row lookup is replaced here, so it only ever points at rows from the
        // latest build.
        Singleton<AchievementsManager>.Instance.dictGameObjectsAchivements = new Dictionary<AchievementName, GameObject>();

        Dictionary<AchievementName, Achievement> achievements = Singleton<AchievementsManager>.Instance.achievements;

        var size = achievements.Count;

        for (int i = 0; i < size; i++)
        {
            GameObject achievementGO = Instantiate(achivementPrefab);
            // Passing false keeps the prefab's local layout values, so the row fits the layout of
            // the content object instead of keeping its world position.
            achievementGO.transform.SetParent(containtScrollViewgameObj.transform, false);
            achievementGO.gameObject.SetActive(true);
            AchievementGUI achievementGUI = achievementGO.GetComponent<AchievementGUI>();

			achievementGUI.OnShareAchivementButtonPressed ();

            achievementGUI.currentAchievement = achievements[(AchievementName)i];
            dictStatusAchivements.Add((AchievementName)i, achievements[(AchievementName)i].IsUnlocked);
            Singleton<AchievementsManager>.Instance.dictGameObjectsAchivements.Add((AchievementName)i, achievementGO);

            SetAchivementsGameObject(achievements[(AchievementName)i], achievementGO);
           
        }

    }

    /// <summary>
    /// Unlocked rows get their rank badge, the unlocked image and the title and content colours;
    /// locked rows get the locked image with grayColor for both texts. For example collector2 is
    /// Rank1 in the table, so its row uses rankAchievements[(int)AchievementRank.Rank1].
    /// </summary>
    void SetAchivementsGameObject(Achievement achiv, GameObject achievementGO) {
        AchievementGUI achievementGUI = achievementGO.GetComponent<AchievementGUI>();
        achievementGUI.ChangeAchievementsTexts(achiv);

        if (achiv.IsUnlocked == true) {
            achievementGUI.ChangeAchivementGuiElements(rankAchievements[(int)dictRankAchievements[achiv.Name]], achiv.ImageAchievement, titleColor, contentColor);
        } else {
            achievementGUI.ChangeAchivementGuiToDefault(achiv.ImageAchievementLoked, grayColor, grayColor);
        }
    }

    /// <summary>
    /// Uses the same 0 to Count-1 index-to-name cast as row creation, so the same key precondition
    /// holds; only rows whose flag differs from the snapshot are redrawn.
    /// </summary>
    void UpdateAchivement() {
        Dictionary<AchievementName, Achievement> achievements = Singleton<AchievementsManager>.Instance.achievements;

        var size = achievements.Count;
        for (int i = 0; i < size; i++) {
            if (achievements[(AchievementName)i].IsUnlocked != dictStatusAchivements[(AchievementName)i]) {
                SetAchivementsGameObject(achievements[(AchievementName)i], Singleton<AchievementsManager>.Instance.dictGameObjectsAchivements[(AchievementName)i]);
            }
        }
    }

    /// <summary>
    /// For a game mode other than the three handled here, the filter and tab highlight stay as they
    /// were.
    /// </summary>
    public void OpenGameModePanel() {
        if (Singleton<GameManager>.Instance.gameMode == GameMode.CampaignMode) {
            ChangePanel(GameModeAchievement.Campaign);
        } else if (Singleton<GameManager>.Instance.gameMode == GameMode.HordeMode) {
            ChangePanel(GameModeAchievement.Horde);
        } else if (Singleton<GameManager>.Instance.gameMode == GameMode.ArenaMode) {
            ChangePanel(GameModeAchievement.Arena);
        }
    }

    public void ChangePanel(GameModeAchievement gameAchiev) {
        gameModeAchievement = gameAchiev;

        // Every row is tested against the requested mode, so switching tabs both shows the
        // matching rows and hides all others.
        var size = containtScrollViewgameObj.transform.childCount;
        for (int i = 0; i < size; i++) {
            Transform trans = containtScrollViewgameObj.transform.GetChild(i);
            AchievementGUI ach = trans.GetComponent<AchievementGUI>();

            if (ach.currentAchievement.GameModeAchievement == gameAchiev) {
                trans.gameObject.SetActive(true);
            } else {
                trans.gameObject.SetActive(false);
            }
        }
        // The scroll is reset after the filter because the number of visible rows, and so the
        // content length, has just changed.
        ScrollbarAdjustments();
        ActivateLeftButton((int)gameModeAchievement);
    }

    /// <summary>
    /// Each tab has two images: its own Image for the selected look and its first child's Image for
    /// the unselected look. The chosen index shows the first and hides the second, every other tab
    /// the reverse; an index outside the array leaves all tabs unselected.
    /// </summary>
    public void ActivateLeftButton(int index) {
        var size = leftButtons.Length;
        for (int i = 0; i < size; i++) {
            Image image = leftButtons[i];
            Image inactiveImage = leftButtons[i].gameObject.transform.GetChild(0).GetComponent<Image>();
            if (i == index) {
                image.enabled = true;
                inactiveImage.enabled = false;
            } else {
                image.enabled = false;
                inactiveImage.enabled = true;
            }
        }
    }

    public void ScrollbarAdjustments() {
        // Pivot (0, 1) anchors the rect at its top-left corner, and the scrollbar is set to the
        // end its value 1 stands for.
        scrollRect.pivot = new Vector2(0, 1);
        scrollBar.value = 1;
    }

    public void SetScrollViewContentDimension(int index) {
        // Content height is the viewport height split into thirds times index, with width delta 0;
        // for a 600 high viewport and index 7 that is 600 / 3 * 7 = 1400.
        containtScrollViewgameObj.GetComponent<RectTransform>().sizeDelta = new Vector2(0, scrollViewRectTransformgameObj.GetComponent<RectTransform>().rect.height / 3 * index);
    }

    void DictRankAchievements() {
        // The table is built once and reused on later opens.
        if (dictRankAchievements != null) { return; }

        dictRankAchievements = new Dictionary<AchievementName, AchievementRank>() { { AchievementName.social, AchievementRank.Rank0 }, { AchievementName.apprentice, AchievementRank.Rank0 }, { AchievementName.collector1, AchievementRank.Rank0 }, { AchievementName.builder, AchievementRank.Rank0 }, { AchievementName.elfSlayer, AchievementRank.Rank0 }, { AchievementName.brawler, AchievementRank.Rank0 }, { AchievementName.collector2, AchievementRank.Rank1 }, { AchievementName.arcaneArcher, AchievementRank.Rank0 }, { AchievementName.gruntSlayer, AchievementRank.Rank0 }, { AchievementName.fireMage, AchievementRank.Rank0 }, { AchievementName.paladinSlayer, AchievementRank.Rank0 }, { AchievementName.chemist, AchievementRank.Rank0 }, { AchievementName.aNewHope, AchievementRank.Rank0 }, { AchievementName.frostMage, AchievementRank.Rank0 }, { AchievementName.theFullSet, AchievementRank.Rank2 }, { AchievementName.warrior, AchievementRank.Rank1 }, { AchievementName.twoIsBetter, AchievementRank.Rank1 }, { AchievementName.collector3, AchievementRank.Rank2 }, { AchievementName.champion, AchievementRank.Rank2 }, { AchievementName.archMage , AchievementRank.Rank2 }, { AchievementName.over9000, AchievementRank.Rank2 }, { AchievementName.gag9, AchievementRank.Rank2 },

			{ AchievementName.One_Down, AchievementRank.Rank0 }, { AchievementName.Three_Down, AchievementRank.Rank1 }, { AchievementName.Five_Down, AchievementRank.Rank2 },
			{ AchievementName.Ten_Pieces, AchievementRank.Rank0 },{ AchievementName.Twenty_Pieces, AchievementRank.Rank1 },{ AchievementName.Thirty_Pieces, AchievementRank.Rank2 },
			{ AchievementName.Production_Line, AchievementRank.Rank1 },
			{ AchievementName.Ten_Waves, AchievementRank.Rank0 }, { AchievementName.Twenty_Waves, AchievementRank.Rank0 }, { AchievementName.Thirty_Waves, AchievementRank.Rank1 },
			{ AchievementName.Fourty_Waves, AchievementRank.Rank1 }, { AchievementName.Fifty_Waves, AchievementRank.Rank2 }, { AchievementName.Sixty_Waves, AchievementRank.Rank2 }, 
			{ AchievementName.Build_Them_All, AchievementRank.Rank0 },{ AchievementName.Full_Decked, AchievementRank.Rank1 },
			{ AchievementName.Economic_Way, AchievementRank.Rank2 },{ AchievementName.Control_Yourself, AchievementRank.Rank2 },{ AchievementName.Just_Once, AchievementRank.Rank2 },
			{ AchievementName.Ant_Lover, AchievementRank.Rank2 }, { AchievementName.Archer_Master, AchievementRank.Rank0 }, { AchievementName.Flawless, AchievementRank.Rank2 }, { AchievementName.Scottish_Descent, AchievementRank.Rank2 },
			{ AchievementName.Top_100_Weekly, AchievementRank.Rank0 }, { AchievementName.Top_30_Weekly, AchievementRank.Rank1 }, { AchievementName.Top_10_Weekly, AchievementRank.Rank2 },
			{ AchievementName.Top_100_Monthly, AchievementRank.Rank0 }, { AchievementName.Top_30_Monthly, AchievementRank.Rank1 }, { AchievementName.Top_10_Monthly, AchievementRank.Rank2 }};

    }
}
