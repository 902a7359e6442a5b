/*
 * Initializes the Facebook SDK on Start. It freezes game time while the SDK hides the game and
 * restores normal speed when the game is shown again. Google Analytics screen logging is wrapped
 * so callers keep working when no analytics component is in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookHandler : Singleton<FacebookHandler> {

    public GoogleAnalyticsV4 googleAnalytics;

    void Start ()
    {
        Facebook.Unity.FB.Init(onInitComplete, onHideUnity);
        googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
    }

    private void onInitComplete()
    {
    }

    private void onHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            LoginSignupController controller = LoginSignupController.Instance;
            // The loading state is cleared only when a login/signup controller exists in the
            // scene.
            if (controller != null)
            {
                LoadingController.Instance.IsLoading(false, true);
            }
            Time.timeScale = 1;
        }
    }

    public void GoogleAnaliticsLogScreen(string message)
    {
        if (googleAnalytics == null)
            return;

        googleAnalytics.LogScreen(message);
    }

}
