/*
 * Handles Facebook login, friend invites and link shares through the Facebook Unity SDK, and turns
 * each successful callback into medallion rewards, notifications, analytics screen logs and menu
 * navigation. Login takes two steps: the login callback stores the access token in fb_token and
 * requests the profile query, and that reply passes name, id and token to the network layer.
 * Invites check each recipient against a newline-separated id list taken from and written back to
 * the user's game data. The InvitedFriends and UninvitedFriends counters are also read by
 * RavenNotification. Failed or cancelled invites and game or score shares reopen campaign view 3,
 * while failed leaderboard and achievement shares just return.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using Net;
using System;

public class FacebookController : Singleton<FacebookController> {
    private static FacebookHandler instance;
    private string path;
    private string text;

    public int InvitedFriends;
    public int UninvitedFriends;
    private string databaseIds;

    List<string> perms = new List<string>(){"public_profile"};
    /// <summary>
    /// Graph API path for the current user with the listed fields; DealWithResult reads only name
    /// and id from the reply.
    /// </summary>
    private string queryFB = "me/?fields=id,email,name,first_name,last_name,gender,birthday,location,locale";
    /// <summary>
    /// Set in AuthCallBack just before the profile request and read by DealWithResult, so it holds
    /// the token of the latest successful login.
    /// </summary>
    private string fb_token;
    
    public void FBLogin()
    {
        Facebook.Unity.FB.LogInWithReadPermissions(perms, AuthCallBack);
    }

  
    /// <summary>
    /// Opens the friend request dialog; recipients are counted and rewarded in
    /// InviteAFriendCallback.
    /// </summary>
    public void FBAppRequest()
    {
        Facebook.Unity.FB.AppRequest("Test", null, null, null, null, string.Empty, "'Select your friends", InviteAFriendCallback);
    }

    void InviteAFriendCallback(Facebook.Unity.IAppRequestResult result)
    {
        // A cancelled or failed dialog gives no reward and leaves both counters untouched.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            GUIManager.CampaignMenuWindowViewController.Open(3);
        }
        else
        {
            // The raw result's "to" field is read as comma-separated recipient ids, so "11,22"
            // yields two ids, and each one is counted as either already invited or new.
            var dict = JSON.Parse(result.RawResult);
            string[] recipientIds = dict["to"].Value.Split(',');
           foreach(string friendId in recipientIds)
            {
                Debug.Log("This is the current firend : " + friendId);
                // databaseIds is passed by reference, so the user data can replace it before each
                // membership check.
                GameManager.Instance.UserGame.SetThisStringToDataBaseIds(ref databaseIds);
                // The stored ids are one a line, so a whole line must match.
                if(Array.IndexOf(databaseIds.Split('\n'), friendId) >= 0)
                {
                    InvitedFriends++;
                }else
                {
                    // A new id is appended with its own trailing newline and the whole list is
                    // written back, so "11\n" plus "22" becomes "11\n22\n" and later checks match
                    // it as a whole line.
                    databaseIds = databaseIds + friendId + "\n";
                    GameManager.Instance.UserGame.UpdateDatabase(databaseIds);
                    UninvitedFriends++;
                }
            }

            int value = GameManager.Instance.SocialPoints.InvitePoint;
            // Only new recipients earn medallions: with InvitePoint 10 and three of five
            // recipients new, 30 are added.
            GameManager.Instance.UserGame.AddMedalions(value * UninvitedFriends);
            FacebookHandler.Instance.GoogleAnaliticsLogScreen("Invite a Friend");
            // Both branches show the same amount; only the message changes, depending on whether
            // any recipient had been invited before.
            if (InvitedFriends == 0)
            {
                GameObject.FindObjectOfType<ShopView>().RavensWins.OpenWinPanel(value * UninvitedFriends, "Thank you for spreading the word about Hooman Invaders!");
            }else if(InvitedFriends > 0)
            {
                GameObject.FindObjectOfType<ShopView>().RavensWins.OpenWinPanel(value * UninvitedFriends, "For more medalions invite another friend!");
            }
            // Reset here, so outside this callback both counters read zero and the next invite
            // starts fresh.
            UninvitedFriends = 0;
            InvitedFriends = 0;
        }
    }


    public void FBShareGame()
    {
        string link = "https://www.game-site.example";
        string linkName = "Hooman Invaders Tower Defense";
        string linkDescription = string.Empty;

        Facebook.Unity.FB.ShareLink(new System.Uri(link), linkName, linkDescription, null,ShareGameCallback);
    }

    void ShareGameCallback(Facebook.Unity.IShareResult result)
    {
        // A completed share is rewarded whether or not the platform returns a post id.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            GUIManager.CampaignMenuWindowViewController.Open(3);
        }
        else
        {
            int value = GameManager.Instance.SocialPoints.SharePoint;
            GameManager.Instance.UserGame.AddMedalions(value);
            NotificationController.Instance.RavensNotification(value);
            FacebookHandler.Instance.GoogleAnaliticsLogScreen("Share the Game");
        }
    }

    /// <summary>
    /// Destroys the current level before the dialog opens; ShareCallback then reopens campaign view
    /// 3 whether or not the share succeeded.
    /// </summary>
    public void FBShare(int score)
    {
        GameManager.Instance.DestroyCurrentLevel();
        string linkName = "Hooman Invaders Champion";
        string linkDescription = "My best score at Hooman Invaders is  " + score + " points.";
        string caption = linkName;

        Facebook.Unity.FB.ShareLink(new System.Uri("https://www.game-site.example"), caption,linkDescription,null,ShareCallback);
    }

    void ShareCallback(Facebook.Unity.IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            GUIManager.CampaignMenuWindowViewController.Open(3);
        }else
        {
            int value = GameManager.Instance.SocialPoints.SharePoint;
            GameManager.Instance.UserGame.AddMedalions(value);
            NotificationController.Instance.RavensNotification(value);
            GUIManager.CampaignMenuWindowViewController.Open(3);
        }
    }

    /// <summary>
    /// Links to photoURL instead of the site. leaderboardText is joined directly to the game name
    /// with no separator, so it must carry its own trailing space.
    /// </summary>
    public void FBShareLeaderboard(int score, string photoURL ,string leaderboardText)
    {
        GameManager.Instance.DestroyCurrentLevel();
        string linkName = leaderboardText + "Hooman Invaders Champion";
        string linkDescription = "My best score at " + leaderboardText + "Hooman Invaders - Horde Mode is " + score + " points.";
        string caption = linkName;

        Facebook.Unity.FB.ShareLink(new System.Uri(photoURL), caption, linkDescription, null, ShareCallbackLeaderboard);
    }

    void ShareCallbackLeaderboard(Facebook.Unity.IShareResult result)
    {
        // Unlike the invite and score callbacks, a failed leaderboard share navigates nowhere.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            return;
        }
        else
        {
            int value = GameManager.Instance.SocialPoints.SharePoint;
            GameManager.Instance.UserGame.AddMedalions(value);
            FacebookHandler.Instance.GoogleAnaliticsLogScreen("Share the Leaderboard score");
            NotificationController.Instance.RavensNotification(value);
            GUIManager.CampaignMenuWindowViewController.Open(13);
        }
    }

    public void FBShareAchievement(Achievement achievement)
    {
        string title = achievement.TitleAchivement;
        string message = achievement.MessageAchivement;
        // The link points to an image named after the achievement, e.g. Name "FirstWave" gives a
        // path ending in "FirstWave.png".
        string picture =  "https://game-site.example/assets/img/achievements/" + achievement.Name+".png";
        string caption = title;

        Facebook.Unity.FB.ShareLink( new System.Uri(picture), caption, message, null, ShareAchievementCallback);
    }

    void ShareAchievementCallback(Facebook.Unity.IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            return;
        }
        else
        {
            int value = GameManager.Instance.SocialPoints.SharePoint;
            GameManager.Instance.UserGame.AddMedalions(value);
            FacebookHandler.Instance.GoogleAnaliticsLogScreen("Share Achievement");
            NotificationController.Instance.RavensNotification(value);
            GUIManager.CampaignMenuWindowViewController.Open(9);
        }
    }

    

    void AuthCallBack(Facebook.Unity.ILoginResult result)
    {
        // Each of the three failure cases clears the loading state and stops: an error (which also
        // shows a retry message), a login that did not complete, and a missing token.
        if (!string.IsNullOrEmpty(result.Error))
        {
            LoadingController.Instance.IsLoading(false, true);
            NotificationController.Instance.MessageNotification("Please try again!");
            return;
        }
        else if (!Facebook.Unity.FB.IsLoggedIn)
        {
            LoadingController.Instance.IsLoading(false, true);
            return;
        }

        else if (result.AccessToken == null)
        {
            LoadingController.Instance.IsLoading(false, true);
            return;
        }

        else
        {
            // The profile callback gets no token, so it is kept in fb_token for DealWithResult.
            fb_token = result.AccessToken.TokenString;
            Facebook.Unity.FB.API(queryFB, Facebook.Unity.HttpMethod.GET, DealWithResult);
        }

    }

    /// <summary>
    /// On success, the login passes the profile name, id and stored token to the network layer,
    /// with an expiry of DateTime.Now plus 356 days.
    /// </summary>
    void DealWithResult(Facebook.Unity.IResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            LoadingController.Instance.IsLoading(false, true);
            NotificationController.Instance.MessageNotification("Please try again!");
            return;
        }

        JSONNode userDataJson = SimpleJSON.JSON.Parse(result.RawResult);

        JSONNode profileName = userDataJson["name"];

        string userID = userDataJson["id"].Value;

        Net.Net.Instance.LoginFB(profileName, userID, fb_token, System.DateTime.Now.AddDays(356));
    }
}
