using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadingController : Singleton<LoadingController>
{
    public GameObject loadingController;
	public GameObject imageBlack;
	public GameObject imageMap;
	private bool canvasesRecorded = false;
	private List<Canvas> canvases = new List<Canvas>();
	
	/// <summary>
	/// activate chooses between the black image and the map image. The game window's canvases are
	/// hidden while loading and shown again when loading ends.
	/// </summary>
	public void IsLoading(bool createLoading, bool activate = true)
	{
		if(loadingController != null)
		{
			loadingController.SetActive(createLoading);
			imageBlack.SetActive(activate);
			imageMap.SetActive(!activate);

			GameMenuWindowViewController gameWindow = FindObjectOfType<GameMenuWindowViewController>();
			if(gameWindow != null)
			{
				SetCanvasOnOff(gameWindow, !createLoading);
			}
		}
	}
	
	/// <summary>
	/// Calls must alternate: the first call records the canvases it switches, and the next call
	/// restores exactly those and clears the list.
	/// </summary>
	private void SetCanvasOnOff(GameMenuWindowViewController gameWindow,bool setOn )
	{
        if(!canvasesRecorded)
        {
            LoseHordeView loseView = FindObjectOfType<LoseHordeView>();
            // While the lose view is showing, nothing is recorded and canvasesRecorded stays false.
            if(loseView != null && loseView.isActiveAndEnabled)
            {
                return;
            }
            Canvas[] canvs = gameWindow.GetComponentsInChildren<Canvas>();
            for (int i = 0; i < canvs.Length; i++)
            {
                canvs[i].enabled = setOn;
                canvases.Add(canvs[i]);
            }
            canvasesRecorded = true;
        }
        else
        {
            try
            {
                for (int i = 0; i < canvases.Count; i++)
                {
                    canvases[i].enabled = setOn;
                }
                canvases.Clear();
                canvasesRecorded = false;
            }
            catch (Exception )
            {
                // On failure the list is cleared but canvasesRecorded stays true, so the next call
                // takes the restore branch with an empty list.
                canvases.Clear();
            }
        }
	}
}
