/*
 * Loads the scene whose build index is in loadLevel, yielding each frame until the async load
 * completes; a negative value leaves the loading screen in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    public static int loadLevel = 1;
   
    // Use this for initialization
    void Start ()
    {
        if (loadLevel < 0) {
            return;
        }

        StartCoroutine(LoadScreen());
    }

    IEnumerator LoadScreen()
    {
        AsyncOperation _async = SceneManager.LoadSceneAsync(loadLevel);;

        while(!_async.isDone)
        {
            yield return null;
        }
    }
}
