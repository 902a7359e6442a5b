/*
 * Shows a list of sprites one at a time in a single Image as a paged story panel. Init is called
 * once to reset the panel and attach the button listeners. Open and Close both return to the first
 * sprite, show skip and hide continue, then switch the panel on or off. Next moves forward one
 * sprite and stops at the last one, where it swaps skip for continue and hides the tap hint. Skip
 * and continue both call Close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class Story
{
    [SerializeField] protected GameObject storyPrefab = null;
    [SerializeField] protected Button skipButton = null;
    [SerializeField] protected Button continuuButton = null;
    [SerializeField] protected Button nextButton = null;
    [SerializeField] protected Image tapImage = null;
    [SerializeField] protected Image imageStory = null;
    [SerializeField] protected List<Sprite> spritesStory = new List<Sprite>();
    
    /// <summary>
    /// Position in spritesStory. Only NextImage moves it forward, and InitStory sets it back to 0.
    /// </summary>
    private byte currentIndex = 0;

    /// <summary>
    /// AddListeners adds listeners without removing old ones, so calling Init again would register
    /// each handler a second time.
    /// </summary>
    public virtual void Init()
    {
        InitStory();
        AddListeners();
    }

    public virtual void Open()
    {
        InitStory();

        storyPrefab.SetActive(true);
        // Removed first, so a story opened again keeps one exit sound on skip.
        skipButton.onClick.RemoveListener(PlayExitSound);
        skipButton.onClick.AddListener(PlayExitSound);
        // If the campaign outro story panel is already showing, continue appears at once.
        // Otherwise it appears only after the last page is reached.
        if (Singleton<StoryController>.Instance.storycampaignOutro.storyPrefab.activeInHierarchy)
        {
            continuuButton.gameObject.SetActive(true);
        }

        if (tapImage != null && !tapImage.gameObject.activeInHierarchy) tapImage.gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        InitStory();

        storyPrefab.SetActive(false);
    }

    void PlayExitSound()
    {
        Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.ButtonExit);
    }

    protected virtual void AddListeners()
    {
        if (nextButton != null)
        {
            nextButton.onClick.AddListener(NextImage);
        }

        if (skipButton != null)
        {
            skipButton.onClick.AddListener(Close);
        }

        if (continuuButton != null)
        {
            continuuButton.onClick.AddListener(Close);
        }
    }

    protected virtual void InitStory()
    {
        if (skipButton != null)
        {
            skipButton.gameObject.SetActive(true);
        }

        if (continuuButton != null)
        {
            continuuButton.gameObject.SetActive(false);
        }

        currentIndex = 0;

        // An empty list throws here, before the sprite is set. Init, Open and Close all reach this
        // check.
        if (spritesStory.Count == 0)
        {
            throw new System.Exception("Not sprites for story");
        }

        imageStory.sprite = spritesStory[currentIndex];
    }

    protected virtual void NextImage()
    {
        // With 3 sprites the index goes 0, 1, 2 and then stays at 2 on further taps.
        if (currentIndex + 1 < spritesStory.Count)
        {
            currentIndex += 1;
        }

        imageStory.sprite = spritesStory[currentIndex];

        // With a single sprite, the first tap leaves the index at 0 and still swaps skip for
        // continue.
        if (currentIndex >= (spritesStory.Count - 1))
        {
            skipButton.gameObject.SetActive(false);
            continuuButton.gameObject.SetActive(true);
            if (tapImage != null && tapImage.gameObject.activeInHierarchy) tapImage.gameObject.SetActive(false);
        }
    }
}
