/*
 * Shows one achievement's card, with texts, images and colors set from outside. Its share button
 * opens this card's share panel and closes the panels on every other card that AchievementsManager
 * holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AchievementGUI : MonoBehaviour
{
	public Achievement currentAchievement;
	
	public Image frameImage;
	public Image imageAchivement;
	public Text titleAchievement;
	public Text textAchievement;
	
	public Button shareButton;
	public Button facebookButtonShare;
	public GameObject sharePanel;

	void Awake()
	{
	}

	/// <summary>
	/// This only registers ActivateSocialPanel on shareButton's click, so the panel switch runs on
	/// later clicks of that button.
	/// </summary>
	public void OnShareAchivementButtonPressed()
	{
		shareButton.onClick.AddListener(ActivateSocialPanel);
	}

	private void ActivateSocialPanel()
	{
		Dictionary<AchievementName, Achievement> achivementsDict = Singleton<AchievementsManager>.Instance.achievements;

		// Enum values 0 to Count-1 are used as keys, so both this dictionary and
		// dictGameObjectsAchivements must hold a key for each of them. The matching card opens its
		// panel and every other card closes its own, which leaves only this one open.
		for (int i = 0; i < achivementsDict.Count; i++)
		{
			if (achivementsDict[(AchievementName)i] == currentAchievement)
			{
				OpenSocialPanel(currentAchievement);
			}
			else
			{
				AchievementGUI refAchivementGUI = Singleton<AchievementsManager>.Instance.dictGameObjectsAchivements[(AchievementName)i].GetComponent<AchievementGUI>();
				refAchivementGUI.ClosePanelShareSocial();
			}
		}
	}
	
	//Abre el panel de las redes sociales, por ahora solo tenemos ésta y existe para poder añadir otras
	private void OpenSocialPanel(Achievement currentAchievement)
	{
		sharePanel.SetActive(true);
		Singleton<NotificationController>.Instance.ShareAchievementNotification(currentAchievement);
	}
	
	//Cierra el panel de las redes sociales
	public void ClosePanelShareSocial()
	{
		sharePanel.SetActive(false);
	}

	public void ChangeAchievementsTexts(Achievement achiv)
	{
		titleAchievement.text = achiv.TitleAchivement;
		textAchievement.text = achiv.MessageAchivement;
	}

	public void ChangeAchivementGuiElements(Sprite rankAchievements, Sprite achievImage, Color titleColor, Color contentColor)
	{
		frameImage.sprite = rankAchievements;
		imageAchivement.sprite = achievImage;
		titleAchievement.color = titleColor;
		textAchievement.color = contentColor;
		// The unlocked look sets the frame and allows sharing; the default look below leaves the
		// frame as it is and turns sharing off.
		shareButton.interactable = true;
	}
	public void ChangeAchivementGuiToDefault(Sprite achievImage, Color titleColor, Color contentColor)
	{
		imageAchivement.sprite = achievImage;
		titleAchievement.color = titleColor;
		textAchievement.color = contentColor;
		shareButton.interactable = false;
	}
}
