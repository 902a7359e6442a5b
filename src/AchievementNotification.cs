/*
 * Coroutine that opens the shared notification panel with an achievement's image and title, waits
 * four seconds, then hides the panel again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class AchievementNotification : Notification {
    [SerializeField]
    protected Image achievementImage;

    public IEnumerator ShowNotification(Achievement achiv)
    {
        Show();
        achievementImage.sprite = achiv.ImageAchievement;
        titleText.text = achiv.TitleAchivement;

        yield return new WaitForSeconds(4.0f);
        Close();
    }
}
