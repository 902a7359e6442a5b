using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game speed of a level: paused, normal or fast (Time.timeScale 0, 1, FastTimeScale), the three speed toggles of
/// GameView, and the pause of the menus, which gives back the speed the player had. Spells are greyed while paused.
/// </summary>
public class GameSpeeds : Singleton<GameSpeeds>
{
    public float FastTimeScale = 2f;

    private Speeds currentSpeed = Speeds.Normal;
    private Speeds menuSpeed;
    private bool menuPaused;

    // The game view outlives a restart: its speed and go-now listeners are replaced, not added again (ResourcesManager,
    // started after this, adds the go-now listener).
    void Start()
    {
        Time.timeScale = 1;
        GameView view = GameView.Instance;
        foreach (Toggle toggle in new[] { view.StopToggle, view.PlayToggle, view.FastToggle, view.GoNowToggle })
        {
            toggle.onValueChanged.RemoveAllListeners();
        }
        view.AddSpeedListeners();
    }

    public void SetGameTimescale(Speeds speed, bool paused, bool normal, bool fast = false)
    {
        currentSpeed = speed;
        Time.timeScale = paused ? 0 : fast ? FastTimeScale : 1;
        Singleton<SpellManager>.Instance.DeactivateSpells(0, paused);
        SetToggles(paused, normal, fast);
    }

    public void GameMenuPauseGame()
    {
        if (!menuPaused)
        {
            menuSpeed = currentSpeed;
            menuPaused = true;
        }
        Time.timeScale = 0;
        Singleton<SpellManager>.Instance.DeactivateSpells(0, true);
    }

    public void GameMenuResumeGame()
    {
        if (!menuPaused)
        {
            return;
        }
        menuPaused = false;
        SetGameTimescale(menuSpeed, menuSpeed == Speeds.Paused, menuSpeed == Speeds.Normal, menuSpeed == Speeds.Fast);
    }

    public void SetActualSpeedGUI()
    {
        SetToggles(currentSpeed == Speeds.Paused, currentSpeed == Speeds.Normal, currentSpeed == Speeds.Fast);
    }

    private void SetToggles(bool paused, bool normal, bool fast)
    {
        GameView view = GameView.Instance;
        // The chosen toggle first, so a toggle group is never left without one on.
        Toggle chosen = paused ? view.StopToggle : normal ? view.PlayToggle : view.FastToggle;
        chosen.isOn = true;
        view.StopToggle.isOn = paused;
        view.PlayToggle.isOn = normal;
        view.FastToggle.isOn = fast;
    }

    void OnDestroy()
    {
        Time.timeScale = 1;
    }
}
