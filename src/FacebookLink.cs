/*
 * Links the current Parse user to a Facebook account. The flow logs in with the public profile
 * permission, requests the user's id from the Graph API, and then runs a coroutine that merges and
 * removes any other Parse user already holding that Facebook id before linking. Each step starts
 * the next one from its callback, so LinkFacebook is the only entry point, and fb_Token and fb_Id
 * carry data between steps.
 */
using UnityEngine;
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Facebook.Unity;

public class FacebookLink : MonoBehaviour
{
	private string fb_Token;
	private string fb_Id;

	private List<string> perms;
	private string queryFB;

	public FacebookLink()
	{
		perms = new List<string>() { "public_profile" };
		queryFB = "me/?fields=id";
	}

	public void LinkFacebook()
	{
		FB.LogInWithReadPermissions(perms, AuthCallbackLink);
	}

	void AuthCallbackLink(ILoginResult result)
	{
		// Nothing happens if login did not complete, and no loading overlay is shown in that case.
		if (FB.IsLoggedIn)
		{
			fb_Token = result.AccessToken.TokenString;
			FB.API(queryFB, HttpMethod.GET, DealWithLinkResult);
			// The overlay raised here is lowered at the end of FBLink on both of its branches, or by
			// the message when the profile request fails.
			Singleton<LoadingController>.Instance.IsLoading(true);
		}
	}

	void DealWithLinkResult(IResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			FB.LogOut();
			Singleton<NotificationController>.Instance.MessageNotification("Please try again!");
			return;
		}
		var dict = JSON.Parse(result.RawResult);
       	// Only the id field is read, which is the one field the query asks for.
       	fb_Id = dict["id"].Value;
		StartCoroutine(FBLink());
	}

	IEnumerator FBLink()
	{
		ParseUser currentUser = ParseUser.CurrentUser;
		ParseUser facebookUser = new ParseUser();
		bool duplicateUserFound = false, duplicateVerificationSuccessful = false;

		Dictionary<string, object> listToSend = new Dictionary<string, object>();
		var permissions = new Dictionary<string, object>()
		{
		  {"id", fb_Id},
		  {"access_token", fb_Token},
		  {"expiration_date", DateTime.Now.AddDays(356)}
		};
		
		listToSend.Add("facebookId", fb_Id);
		listToSend.Add("permissions", permissions);

		// The awaited task is the continuation itself, so both flags are set before WaitUntil lets
		// the coroutine resume. A fault leaves both flags false, so nothing is linked. A null
		// result means no other user holds this id.
		var task = ParseCloud.CallFunctionAsync<ParseUser>("getFbDuplicateUser", listToSend).ContinueWith(t => {
    		if (t.IsFaulted || t.IsCanceled)
			{
			}
			else if (t.Result == null)
			{
				duplicateVerificationSuccessful = true;
			}
			else
			{
				duplicateUserFound = true;
				facebookUser = t.Result;
			}
		});

		yield return new WaitUntil(() => task.IsCompleted);

		if (duplicateUserFound)
		{
			string facebookDecrypted = SecurityNew.DecryptText(facebookUser.Get<string>("usergame"));
			UserGame facebookUsergame = JsonUtility.FromJson<UserGame>(facebookDecrypted);

			// The duplicate's invited ids are appended to the current user's string. Its saved
			// progress is decrypted, parsed and compared into the local UserGame by reference.
			currentUser["invitedIDs"] = currentUser.Get<string>("invitedIDs") + facebookUser.Get<string>("invitedIDs");

			CompareUsersProgress.CompareUsers(ref Singleton<GameManager>.Instance.UserGame, facebookUsergame);

			task = ParseCloud.CallFunctionAsync<System.Object>("deleteFbDuplicate", listToSend)
				.ContinueWith(t => {
					if (t.IsFaulted || t.IsCanceled)
					{
					}
					else
					{
						duplicateVerificationSuccessful = true;
					}
				});
			yield return new WaitUntil(() => task.IsCompleted);
		}

		// Linking needs both conditions: no existing link and a verified duplicate check.
		// Otherwise only the overlay is lowered.
		if (!ParseFacebookUtils.IsLinked(currentUser) && (duplicateVerificationSuccessful))
		{
			// Link account
			task = ParseFacebookUtils.LinkAsync(currentUser, fb_Id, fb_Token, DateTime.Now.AddDays(356));
			yield return new WaitUntil(() => task.IsCompleted);

			// Progress is saved whether or not the link succeeded.
			Singleton<GameManager>.Instance.UserGame.Save();

			if (task.IsFaulted || task.IsCanceled)
			{
				// Logged out of Facebook again, so the link can be tried once more.
				FB.LogOut();
				Singleton<NotificationController>.Instance.MessageNotification("Please try again!");
			}
			else
			{
				GameObject.FindObjectOfType<MainMenuView>().linkAccountButton.gameObject.SetActive(false);
			}
			Singleton<LoadingController>.Instance.IsLoading(false);
			yield break;
		}
		else
		{
			Singleton<LoadingController>.Instance.IsLoading(false);
		}
		
		yield return null;
	}
}
