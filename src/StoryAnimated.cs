/*
 * Runs a full-screen story panel with a background, a text field and a typewriter component. Open
 * resets the buttons and page index, shows the panel and background, hides the main menu window
 * and sets the main camera's orthographic size from the screen's aspect ratio. Close resets the
 * same state, hides the panel and background, and sets the camera size back to 5. Skip and
 * continue both close the panel, and next runs the page check. The typewriter and text are exposed
 * through read-only properties so that StoryTypeWriting can read the Text.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StoryAnimated
{
    [SerializeField] protected GameObject background = null;
    [SerializeField] protected GameObject storyPrefab = null;
    [SerializeField] protected Button skipButton = null;
    [SerializeField] protected Button continuuButton = null;
    public Button nextButton = null;

    [SerializeField] protected GameObject storyTextPanel;
    [SerializeField] protected Text storyText = null;
    [SerializeField] protected Image tapImage = null;
    [SerializeField] protected Image imageStory = null;

    [SerializeField] protected StoryTypeWriting storyTypeWriting = null;

    public StoryTypeWriting StoryTypeWriting => storyTypeWriting;
    public Text StoryText => storyText;

    private byte currentIndex = 0;

    private const float _diagonalTabletRef = 5.3f;

    /// <summary>
    /// Resets the panel without the Open behaviour and attaches listeners. It must run once before
    /// Open, since Open only manages the exit sound listener.
    /// </summary>
    public virtual void Init()
    {
        InitStory(false);
        AddListeners();
    }

    public virtual void Open()
    {
        InitStory(true);

        storyPrefab.SetActive(true);
        background.SetActive(true);

        GUIManager.MainMenuWindowViewController.gameObject.SetActive(false);
        SetAspectRatioCameraSize();

        // Removed first, so a story opened again keeps one exit sound on skip.
        skipButton.onClick.RemoveListener(PlayExitSound);
        skipButton.onClick.AddListener(PlayExitSound);
    }

    public virtual void Close()
    {
        InitStory(false);

        storyPrefab.SetActive(false);
        background.SetActive(false);

        // 5 is also the size SetAspectRatioCameraSize picks for ratios wider than 1.5.
        Camera.main.orthographicSize = 5f;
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

    protected virtual void InitStory(bool Initialize)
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

        VerifyLastOrOnlyPage();
    }

    public virtual void NextImage()
    {
        VerifyLastOrOnlyPage();
    }

    void VerifyLastOrOnlyPage()
    {
    }

    /// <summary>
    /// Uses the current resolution's reduced ratio. 1920x1080 becomes 16:9 (about 1.78), which is
    /// wider than 1.5, so the size is 5. 2048x1536 becomes 4:3 (about 1.33), so the size is 6.5.
    /// </summary>
    void SetAspectRatioCameraSize()
    {
        float height = Screen.height/ Screen.dpi;
        float width = Screen.width / Screen.dpi; 
        Vector2 resolutionAspectRatio = GetAspectRatio(Screen.currentResolution.width, Screen.currentResolution.height);
        float resolution = resolutionAspectRatio.x / resolutionAspectRatio.y;

        Camera.main.orthographicSize = resolution <= 1.5f ? 6.5f : 5f;
    }

    /// <summary>
    /// Finds the smallest integer scale that makes the ratio a whole number to two decimals. The
    /// result is returned as a (numerator, scale) pair.
    /// </summary>
    Vector2 GetAspectRatio(int x, int y)
    {
        float aspectRatioResolution = (float)x / (float)y;

        int desiredScale = 0;

        // Desired scaling
        while (true)
        {
            desiredScale++;

            // For 1.7778 the scales 1 to 8 give values like 1.78 or 3.56 that don't match the
            // nearest integer. Scale 9 gives 16.00, which equals 16, so the loop stops.
            if (System.Math.Round((aspectRatioResolution * desiredScale), 2) == Mathf.RoundToInt(aspectRatioResolution * desiredScale))
                break;
        }

        // x is the scaled ratio rounded to two decimals and y is the scale, so x / y gives back
        // the original ratio.
        return new Vector2((float)System.Math.Round(aspectRatioResolution * desiredScale, 2), desiredScale);
    }
}
