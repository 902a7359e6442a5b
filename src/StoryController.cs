/*
 * Singleton that owns the story sequences (full lore story, campaign and horde intros, campaign
 * outro, arena intro), initialises them on Start and opens them on request. It also runs an
 * animated story's type-writer steps one after another, rebinding the story's next button for each
 * step so a press interrupts the running step. Each story's Close resets it with InitStory, hides
 * its prefab and, for some stories, marks it seen or opens a menu view. The loreViewStory flag is
 * set when the full story opens from the lore view; it stops the campaign and horde Close from
 * opening menu views.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoryController : Singleton<StoryController>
{
	[SerializeField] private CompleteStory completeStory;
	[SerializeField] private StoryCampaign storyCampaign;
	[SerializeField] private StoryHorde storyHorde;
	[SerializeField] public StoryCampaingOutro storycampaignOutro;
    [SerializeField] private StoryArenaIntro storyArenaIntro;

    public bool loreViewStory = false;
	void Start()
	{
		Init();
	}


	void Init()
	{
		completeStory.Init();
		storyCampaign.Init();
		storyHorde.Init();
		storycampaignOutro.Init();
        storyArenaIntro.Init();
    }
	
	public void OpenCampaignStory()
	{
		// The seen flag is set on open here and again on close.
		Singleton<GameManager>.Instance.UserGame.CampaignStorySeen = true;

		storyCampaign.Open();
	}

	public void OpenHordeStory()
	{
		Singleton<GameManager>.Instance.UserGame.HordeStorySeen = true;

		storyHorde.Open();
	}

	public void OpenCompleteStoryLoreView()
	{
		loreViewStory = true;
		completeStory.Open();
	}

	public void OpenCampaignOutro()
	{
		storycampaignOutro.Open();
	}

    public void OpenArenaIntro()
    {
        storyArenaIntro.Open();
    }

    public IEnumerator StartSequentialAnimatedStory(StoryAnimated story)
	{
		StoryTypeWriting typeWriting = story.StoryTypeWriting;
		// Copied to an array so the steps run in enlist order with a known count.
		Queue<IEnumerator> queue = typeWriting.EnlistSequentialQueue(story);
		IEnumerator[] queueArray = queue.ToArray();
		int length = queueArray.Length;
		for (int i = 0; i < length; i++)
		{
			var eventEnum = queueArray[i];
			// Started before next is rebound, so the step is already running when the button can
			// interrupt it.
			Coroutine coroutine = StartCoroutine(eventEnum);

			story.nextButton.onClick.RemoveAllListeners();
			// Next is rebound for every step. It keeps its own copy of the step index, as the for
			// loop's i is shared across passes and ends at length once the loop is done.
			int step = i;
			story.nextButton.onClick.AddListener(() =>
			{
				if (step == length - 1)
				{
					// Only a press during the last step marks the last page.
					typeWriting.textEventsAndTriggerStory[step].atLastPage = true;
				}
				story.NextImage();
				typeWriting.textEventsAndTriggerStory[step].InterruptCoroutine = true;
			});

			// Waits for this step's coroutine to finish before showing the next image and moving
			// on.
			yield return coroutine;

			story.NextImage();
		}
	}
}

[Serializable]
public class StoryCampaign : Story
{
	public override void Close()
	{
		InitStory();

		// Skipped when the story was opened from the lore view, which leaves the current menu as
		// it was.
		if(!Singleton<StoryController>.Instance.loreViewStory)
		{
			GUIManager.CampaignMenuWindowViewController.Open(0);
			Singleton<GameManager>.Instance.UserGame.CampaignStorySeen = true;
		}

		storyPrefab.SetActive(false);
	}
}

[Serializable]
public class CompleteStory : Story
{

	public override void Close()
	{
		InitStory();
		// Resets the flag so later campaign and horde closes open their menu views again.
		Singleton<StoryController>.Instance.loreViewStory = false;
		storyPrefab.SetActive(false);

	}
}

[Serializable]
public class StoryHorde : Story
{
	public override void Close()
	{
		InitStory();
		if(!Singleton<StoryController>.Instance.loreViewStory)
		{
			GUIManager.CampaignMenuWindowViewController.Open(1);
			Singleton<GameManager>.Instance.UserGame.HordeStorySeen = true;
		}

		storyPrefab.SetActive(false);
	}
}

[Serializable]
public class StoryCampaingOutro : Story
{

	public override void Close()
	{
		InitStory();
		Singleton<LevelManager>.Instance.WinLoseScreen();
		storyPrefab.SetActive(false);
	}

	protected override void AddListeners()
	{
		continuuButton.gameObject.SetActive(true);
		// The outro's continue button closes it directly, which leads on to the level manager's
		// win/lose screen.
		continuuButton.onClick.AddListener(Close);
	}

}

[Serializable]
public class StoryArenaIntro : Story
{
    public override void Close()
    {
        InitStory();
        // Unlike the campaign and horde stories, the arena intro is marked seen only on close.
        Singleton<GameManager>.Instance.UserGame.ArenaSeen = true;
        storyPrefab.SetActive(false);
        GUIManager.CampaignMenuWindowViewController.Open(2);
    }
}
