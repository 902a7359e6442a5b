using System.Collections;
using UnityEngine;

/// <summary>
/// The guided first level (CampaignLevel.Prologue), shown until UserGame.LevelTutorial is set. Steps follow
/// EnumType.LevelOneTutorialMessages: the first wave meets the ready-made towers, the catapults knock them down
/// (TowerCatapultDestroyTrigger), the player builds an arrow tower and reloads it (TileTriggerEvent steps placed on
/// tile TutorialTile call NextEvent), and Go Now sends the waves meanwhile.
/// </summary>
public class TutorialLevelOne : MonoBehaviour
{
    public GameObject BuildTrigger;  // TileTriggerEvent prefab of the build step
    public GameObject ReloadTrigger; // TileTriggerEvent prefab of the reload step
    public int TutorialTile;         // the tile (child of TowerManager) the steps point at
    public float MessageTime = 3f;

    private EnumType.LevelOneTutorialMessages step = EnumType.LevelOneTutorialMessages.None;

    void Start()
    {
        if (GameManager.Instance.currentCampaignLevel == CampaignLevel.Prologue && !GameManager.Instance.UserGame.LevelTutorial)
        {
            StartCoroutine(Tutorial());
        }
        else
        {
            // Without the tutorial the level has no ready-made towers.
            foreach (TowerCatapultDestroyTrigger catapult in FindObjectsOfType<TowerCatapultDestroyTrigger>())
            {
                DestroyImmediate(catapult.gameObject);
            }
        }
    }

    public void NextEvent()
    {
        step++;
        TutorialsController.Instance.SetTutorial(true, false, false);
        TutorialsController.Instance.ChangeTutorialText(Messages.LevelOneTutorialMessages[step]);
    }

    private IEnumerator Tutorial()
    {
        LevelManager level = LevelManager.Instance;
        level.HoldWaves = true;

        NextEvent(); // IntroductionOne
        yield return new WaitUntil(() => level.CurrentState == LevelState.Wait);
        level.SetGoNow();
        yield return new WaitUntil(() => WaveCleared(level, 1));

        NextEvent(); // DestroyTowersDelay
        yield return new WaitForSeconds(MessageTime);
        NextEvent(); // DestroyTowers
        foreach (TowerCatapultDestroyTrigger catapult in FindObjectsOfType<TowerCatapultDestroyTrigger>())
        {
            TowerController tower = catapult.GetComponent<TowerController>();
            tower.StartCoroutine(tower.DestroyTower());
        }
        yield return new WaitForSeconds(MessageTime);
        NextEvent(); // IntroductionTwo
        yield return new WaitForSeconds(MessageTime);

        NextEvent(); // TileHighlight; the trigger moves on to BuildTowerHighlight and GoNowButtonHighlight
        yield return StartCoroutine(PlayerStep(BuildTrigger, () => TutorialTower() != null, EnumType.LevelOneTutorialMessages.GoNowButtonHighlight));
        yield return new WaitUntil(() => level.Wave >= 2 || level.CurrentState == LevelState.Finish);
        yield return new WaitUntil(() => WaveCleared(level, 2));

        NextEvent(); // ReloadButtonHighlight; the trigger moves on to GoNowButton2Highlight
        yield return StartCoroutine(PlayerStep(ReloadTrigger, () => TutorialTower() == null, EnumType.LevelOneTutorialMessages.GoNowButton2Highlight));
        yield return new WaitUntil(() => level.Wave >= 3 || level.CurrentState == LevelState.Finish);

        GameManager.Instance.UserGame.LevelTutorial = true;
        level.HoldWaves = false;
        TutorialsController.Instance.SetTutorial(false, false, false);

        // The end: the win screen pauses the game, so the last messages go by real time.
        yield return new WaitUntil(() => level.CurrentState == LevelState.Finish && level.enemiesRemaining == 0);
        step = EnumType.LevelOneTutorialMessages.GoNowButton2Highlight;
        NextEvent(); // WinMessage
        yield return new WaitForSecondsRealtime(MessageTime);
        NextEvent(); // Medalions
        yield return new WaitForSecondsRealtime(MessageTime);
        TutorialsController.Instance.SetTutorial(false, false, false);
    }

    private bool WaveCleared(LevelManager level, int wave)
    {
        return level.Wave >= wave && level.CurrentState != LevelState.Spawn && level.enemiesRemaining == 0;
    }

    // A step on the tutorial tile: done when the player presses the trigger's button, or when the tile already is
    // as the step would leave it (a tower built another way, or none left to reload); then the text is at last.
    private IEnumerator PlayerStep(GameObject prefab, System.Func<bool> skip, EnumType.LevelOneTutorialMessages last)
    {
        GameObject trigger = PlaceTrigger(prefab);
        yield return new WaitUntil(() => trigger == null || skip());
        Destroy(trigger);
        if (step < last)
        {
            step = last - 1;
            NextEvent();
        }
    }

    private TowerController TutorialTower()
    {
        return TowerManager.Instance.transform.GetChild(TutorialTile).GetComponentInChildren<TowerController>();
    }

    private GameObject PlaceTrigger(GameObject prefab)
    {
        GameObject trigger = Instantiate(prefab);
        trigger.transform.SetParent(TowerManager.Instance.transform.GetChild(TutorialTile), false);
        trigger.GetComponent<TriggerEventBase>().SetParentTutorial(this);
        trigger.SetActive(true);
        return trigger;
    }
}
