/*
 * Holds one inspector-assigned instance of each notification panel and gives other code one method
 * per notification through the singleton. Start initializes every panel once. Most show methods
 * also clear the loading indicator so a pending load screen does not hide the message. Coroutine
 * panels run on this MonoBehaviour because the panels themselves are plain serializable classes.
 */
using UnityEngine;
using UnityEngine.UI;
using Net;

public class NotificationController : Singleton<NotificationController>
{
    [SerializeField]
    private MessageNotification messageNotification;
    [SerializeField]
    private AchievementNotification achievementNotification;
    [SerializeField]
    private RateAppNotification rateAppNotification;
    [SerializeField]
    private RavenNotification ravenNotification;
    [SerializeField]
    private ShareNotification shareNotification;
    [SerializeField]
    public LevelNotification levelNotification;
    [SerializeField]
    private PoolNotification poolNotification;
    [SerializeField]
    private RewardNotification rewardNotification;
    [SerializeField]
    private PolicyNotification policyNotification;

    // Use this for initialization
    void Start()
    {
        Init();
    }
    /// <summary>
    /// Every panel field must be assigned; a null one throws here and leaves the panels after it
    /// uninitialized.
    /// </summary>
    private void Init()
    {
        messageNotification.Init();
        achievementNotification.Init();
        rateAppNotification.Init();
        ravenNotification.Init();
        shareNotification.Init();
        levelNotification.Init();
        poolNotification.Init();
        rewardNotification.Init();
        policyNotification.Init();

    }
    public void RewardNotification(string message, string title = "")
    {
        rewardNotification.ShowRewardNotification(message, title);
        LoadingController.Instance.IsLoading(false, true);
    }

    public void MessageNotification(string message, string title = "")
    {
        messageNotification.ShowNotification(message, title);
        LoadingController.Instance.IsLoading(false, true);
    }
    public void AchievementUnlock(Achievement achiev)
    {
        // Returns at once; the coroutine closes the achievement panel four seconds later.
        StartCoroutine(achievementNotification.ShowNotification(achiev));
        LoadingController.Instance.IsLoading(false, true);
    }
    public void MedallionsNotification(int medallions)
    {
        StartCoroutine(ravenNotification.ShowNotificationMedalions(medallions));
        LoadingController.Instance.IsLoading(false, true);
    }

    public void RavensNotification(int ravens)
    {
        StartCoroutine(ravenNotification.ShowNotificationRavens(ravens));
        LoadingController.Instance.IsLoading(false, true);
    }

    public void ShareAchievementNotification(Achievement achiev)
    {
        shareNotification.ShowShareNotification(achiev);
        LoadingController.Instance.IsLoading(false, true);
    }
    public void RateAppNotification()
    {
        rateAppNotification.ShowNotification();
        LoadingController.Instance.IsLoading(false, true);
    }

    /// <summary>
    /// Unlike the other show methods, this one leaves the loading state alone; the level panel
    /// controls game speed instead.
    /// </summary>
    public void LevelNotification(string title, string message)
    {
        levelNotification.ShowNotification(title, message);
    }

    public void ShowPoolNotification()
    {
        poolNotification.ShowPool();
        LoadingController.Instance.IsLoading(false, true);
    }

    /// <summary>
    /// action runs when the player accepts; null makes the panel record the acceptance itself.
    /// </summary>
    public void ShowPolicyNotification(System.Action action = null)
    {
        policyNotification.ShowPolicyNotification(action);
        LoadingController.Instance.IsLoading(false, true);
    }
}
