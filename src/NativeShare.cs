/*
 * Downloads an image from a URL and saves it under the persistent data path. Outside the editor it
 * then hands the file to another app through an Android ACTION_SEND intent built with
 * AndroidJavaObject calls. ShareOnMultiplePlatforms starts this as a coroutine. isProcessing is
 * set for the whole run and cleared on both the failure and success paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class NativeShare : Singleton<NativeShare>
{
    private bool isProcessing = false;
    public string screenShotName = "LeaderBoardScreenShot.png";
    public void ShareOnMultiplePlatforms(string photoUrl)
    {

        StartCoroutine(ShareOnDifferentPlatform(photoUrl));
    }
    IEnumerator ShareOnDifferentPlatform(string photoUrl) {
        isProcessing = true;
        yield return new WaitForEndOfFrame();

        byte[] dataToSave;
        using (var www = new WWW(photoUrl))
        {
            // Yielding the WWW suspends the coroutine until the request completes; a failed
            // request ends the share here, with nothing written or shared.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                isProcessing = false;
                yield break;
            }
            dataToSave = www.bytes;
        }

        // The file name is fixed, so each share overwrites the previous image.
        string destination = Path.Combine(Application.persistentDataPath, "ShareLeaderBoardImage.png");
        File.WriteAllBytes(destination, dataToSave);
      
        // In the editor the file is still written, but no intent is sent.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),string.Empty);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), string.Empty);
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
 
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // The intent is started from Unity's current activity, which passes the image to the
            // receiving app.
            currentActivity.Call("startActivity", intentObject);
        }       
        isProcessing = false;
    }
}
