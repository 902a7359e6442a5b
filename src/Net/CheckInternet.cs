/*
 * Polls network reachability on a repeating timer while the player is logged in, and reports
 * changes between connected and disconnected with message notifications. internetLost holds the
 * last reported state, so only a change produces a message; inside the game window the message
 * also comes with a game menu pause. ContinuouslyVerifyInternet starts polling,
 * StopVerifyingInternet cancels it, and PingVerifyInternet runs one check on demand.
 * PlayingOffline separately shows an offline-mode message to players who are not logged in.
 */
using UnityEngine;

namespace Net
{
    public class CheckInternet : Singleton<CheckInternet>
    {
        private bool checkInternetRunning;
        [SerializeField]
        private float internetVerificationTimer = 10.0f;
        private bool internetLost;
        private bool seenOfflineMessage;

        public void ContinuouslyVerifyInternet()
        {
            // Players who are not logged in never start polling.
            if (GameManager.Instance.LoggedIn)
            {
                checkInternetRunning = true;
                internetLost = false;
                // InvokeRepeating finds the method by name, so renaming VerifyInternet means
                // changing this string and the one in CancelInvoke.
                InvokeRepeating("VerifyInternet", internetVerificationTimer, internetVerificationTimer);
            }
        }
        public void StopVerifyingInternet()
        {
            if (checkInternetRunning)
            {
                checkInternetRunning = false;
                CancelInvoke("VerifyInternet");
            }
        }
        public void PingVerifyInternet()
        {
            VerifyInternet();
        }

        public void PlayingOffline(bool forceShowMessage = false)
        {
            // Shown once per instance unless forceShowMessage is true; logged-in players never see
            // it.
            if (!GameManager.Instance.LoggedIn && (!seenOfflineMessage || forceShowMessage))
            {
                NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.PlayingOfflineMode], "Offline Mode");
                seenOfflineMessage = true;
            }
        }

        private void VerifyInternet()
        {
            // Reachability only tells whether a network route exists, not whether a server
            // answers.
            bool isConnected = (Application.internetReachability != NetworkReachability.NotReachable);
            if (!internetLost)
            {
                if (!isConnected)
                {
                    // In the game window the pause helper sets internetLost and shows the message,
                    // so returning here avoids a second notification.
                    if (GUIManager.Instance.currWindow == Windows.GameWindow)
                    {
                        PauseGameIfInGameWindow(true, Messages.errorMessages[EnumType.ErrorMessages.LostInternetConnection], "Lost Internet Connection");
                        return;
                    }
                    // Outside the game window, a connected-to-lost change sets the flag and shows
                    // one message, and later checks stay silent until reachability returns.
                    internetLost = true;
                    NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.LostInternetConnection], "Lost Internet Connection");

                }
            }
            else
            {
                if (isConnected)
                {
                    if (GUIManager.Instance.currWindow == Windows.GameWindow)
                    {
                        PauseGameIfInGameWindow(false, Messages.errorMessages[EnumType.ErrorMessages.RecoveredInternetConnection], "Internet Reconnected");
                        return;
                    }
                    internetLost = false;
                    NotificationController.Instance.MessageNotification(Messages.errorMessages[EnumType.ErrorMessages.RecoveredInternetConnection], "Internet Reconnected");
                }
            }
        }

        private void PauseGameIfInGameWindow(bool netLost, string message, string title)
        {
            GameSpeeds.Instance.GameMenuPauseGame();
            internetLost = netLost;
            NotificationController.Instance.MessageNotification(message, title);       
        }
    }
}
