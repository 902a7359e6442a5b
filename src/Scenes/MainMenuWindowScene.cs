using UnityEngine;
using UnityEngine.UI;

/// <summary>The main menu window prefab (Windows.MainMenuWindow) and its views.</summary>
public static class MainMenuWindowScene
{
	public static GameObject Build(Transform prefabs)
	{
		// Inactive, so the views do not wake until the window is shown.
		var root = SceneKit.Obj("MainMenuWindow", prefabs, false);
		var t = root.transform;
		var window = root.AddComponent<MainMenuWindowViewController>();
		// Clips: MainMenu_DropDown, LoreMenu_DropDown, TowersViewAnimation, EnemiesBookAnimation,
		// StoryBookAnimation, CreditsBookAnimation.
		window.Anim = root.AddComponent<Animation>();

		// Views in MainMenuViewsEnum order, then the main-menu LoreView.
		var menu = SceneKit.Add<MainMenuView>("MainMenuView", t);
		var options = SceneKit.Add<OptionView>("OptionView", t);
		var mode = SceneKit.Add<GameModeView>("GameModeView", t);
		var account = SceneKit.Add<AccountView>("AccountView", t);
		// The lore view comes from CampaignWindowScene and is also used by the campaign window.
		var lore = CampaignWindowScene.Lore(t);
		var frame = SceneKit.Obj("StandardView", t, false);
		// All five views share one inactive StandardView frame.
		foreach (var v in new GenericViews[] { menu, options, mode, account, lore }) v.standardViewPrefab = frame;

		menu.closeButton = SceneKit.Button(menu.transform, "closeButton");
		// The close button starts hidden on the main menu.
		menu.closeButton.gameObject.SetActive(false);
		// Starts hidden; it holds the link prompt and its two buttons.
		var panel = SceneKit.Obj("notificationPanelForLinkingUser", menu.transform, false);
		SceneKit.Label(panel.transform, "Message", "Link your account with Facebook?");
		menu.notificationPanelForLinkingUser = panel;
		menu.confirmLinkButton = SceneKit.Button(panel.transform, "confirmLinkButton", "Link");
		menu.closeConfirmLinkButton = SceneKit.Button(panel.transform, "closeConfirmLinkButton", "Cancel");
		SceneKit.Wire(menu, "accountScript", account);

		options.IsMainMenu = true;
		options.BackButton = SceneKit.Button(options.transform, "BackButton");
		options.BackButton.gameObject.SetActive(false);
		SceneKit.Sound(options);

		var modes = SceneKit.Group(mode.transform, "Modes");
		// The three toggles share the Modes group, so at most one mode is on.
		mode.campaignToggle = SceneKit.Toggle(modes.transform, "campaignToggle", modes);
		mode.hordeModeToggle = SceneKit.Toggle(modes.transform, "hordeModeToggle", modes);
		mode.arenaToggle = SceneKit.Toggle(modes.transform, "arenaToggle", modes);
		mode.continueButton = SceneKit.Button(mode.transform, "continueButton", "Continue");
		// Continue starts hidden.
		mode.continueButton.gameObject.SetActive(false);

		// Sets the field and takes its transform in one step; the online-only controls go under
		// it.
		var online = (account.onlineMode = SceneKit.Obj("onlineMode", account.transform)).transform;
		account.logoutToggle = SceneKit.Toggle(online, "logoutToggle");
		account.logOutText = SceneKit.Label(account.logoutToggle.transform, "logOutText", "Logout");
		account.confirmLogOutToggle = SceneKit.Toggle(online, "confirmLogOutToggle");
		account.renameButton = SceneKit.Button(online, "renameButton", "Rename");
		account.syncFBButton = SceneKit.Button(online, "syncFBButton");
		account.syncFBText = SceneKit.Label(account.syncFBButton.transform, "syncFBText");
		// Only the link button gets a listener here; the other buttons are wired elsewhere.
		account.syncFBButton.onClick.AddListener(account.LinkFacebook);
		account.checkLinkedFB = SceneKit.Add<Image>("checkLinkedFB", online);
		account.offlineMode = SceneKit.Obj("offlineMode", account.transform);
		account.loginButton = SceneKit.Button(account.offlineMode.transform, "loginButton", "Log in");
		// Starts hidden; it holds the input field, the confirm button and the message.
		var rename = (account.renamePanel = SceneKit.Obj("renamePanel", account.transform, false)).transform;
		account.renameInputField = SceneKit.Add<InputField>("renameInputField", rename);
		account.confirmRenameButton = SceneKit.Button(rename, "confirmRenameButton", "Confirm");
		account.messageText = SceneKit.Label(rename, "messageText");
		return root;
	}
}
