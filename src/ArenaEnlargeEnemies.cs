/*
 * Runs a timed spell that returns arena enemies to normal size. When its toggle turns on, it grows
 * every ArenaEnemyModifications enemy through TurnSmall(1) and sets IsNormalSize so new spawns
 * stay normal. RestoreToSmall drains the arena slider over SpellDuration seconds, then clears the
 * flag and shrinks every enemy again.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ArenaEnlargeEnemies : ArenaSpellModel
{
    public float SpellDuration = 10f;
    public static bool arenaEnlargeEnemies;
    public Image durationSlider;
    /// <summary>
    /// Read by ArenaEnemyModifications when an enemy spawns; set true only while the spell runs.
    /// </summary>
    public static bool IsNormalSize = false;

    private void Start()
    {
        SetArenaToggle();
        var arenaContent = FindObjectOfType<GameView>();
        arenaContent.ArenaSliderObject.SetActive(true);
        durationSlider = arenaContent.ArenaSlidebar;
        durationSlider.fillAmount = 0;
        IsNormalSize = false;
        // Setting isOn to false inside EnlargeEnemies raises this listener again with false, which
        // the check ignores.
        ToggleSpell.onValueChanged.AddListener((lis) =>
        {
            if(lis)
            {
                EnlargeEnemies();
            }    
        });
    }
    public void EnlargeEnemies()
    {
        ToggleSpell.isOn = false;
        arenaEnlargeEnemies = true;

        StartCoroutine(SpellCooldown());

        IsNormalSize = true;
        var ArenaEnemies = FindObjectsOfType<ArenaEnemyModifications>();

        for (int i=0; i< ArenaEnemies.Length; i++)
        {
            StartCoroutine(ArenaEnemies[i].small.TurnSmall(1));
        }
        StartCoroutine(RestoreToSmall());
    }

    public IEnumerator RestoreToSmall()
    {
        float timer = SpellDuration;
        float speed = 0.05f;
        
        while (timer > speed)
        {
            timer -= speed;
            // Fill falls with the time left: a SpellDuration of 10 gives 8/10 = 0.8 after 2 s.
            durationSlider.fillAmount = timer/SpellDuration;
            yield return new WaitForSeconds(speed);
        }
        IsNormalSize = false;
        // Looked up again at the end so that enemies spawned during the spell are shrunk too.
        var EnemiesModifications = FindObjectsOfType<ArenaEnemyModifications>();
        for (int i = 0; i < EnemiesModifications.Length; i++)
        {
            StartCoroutine(EnemiesModifications[i].small.TurnSmall(-1));
        }
    }
}
