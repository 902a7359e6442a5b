using UnityEngine;

/// <summary>
/// A cast spell (one prefab per SpellName in SpellManager.spellPrefabs, with Spell set), placed at the tap point.
/// Takes the values of its rank from GameManager.Spells, starts the spell's cooldown, then: with no Duration it
/// strikes the enemies within Radius once; with a Duration it deals Damage per second (and slows by Slow) to the
/// enemies in the area until it ends. Frost Nova strikes every enemy at once and slows them for Duration.
/// </summary>
public class SpellEffect : MonoBehaviour
{
    private const string EnemyTag = "enemy";

    public SpellName Spell;

    private SpellRankValues values;
    private float timeLeft;

    void Start()
    {
        SpellManager spellManager = Singleton<SpellManager>.Instance;
        values = GameManager.Instance.Spells.GetSpell(Spell).GetRank((int)spellManager.spellRanks[(int)Spell]);
        spellManager.SetSpellCooldowns(Spell, values.Cooldown);
        SoundManager.Instance.PlaySpellSound((SpellSoundCollection)(int)Spell);

        if (Spell == SpellName.FrostNova || values.Duration <= 0)
        {
            Strike(values.Damage, values.Duration);
            Destroy(gameObject);
            return;
        }
        timeLeft = values.Duration;
    }

    void FixedUpdate()
    {
        if (timeLeft <= 0)
        {
            return;
        }
        float step = Mathf.Min(Time.deltaTime, timeLeft);
        timeLeft -= step;
        // The slow lasts a little longer than a step, so it holds while the enemy stays inside.
        Strike(values.Damage * step, step * 2);
        if (timeLeft <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void Strike(float damage, float slowSeconds)
    {
        foreach (EnemyController enemy in FindObjectsOfType<EnemyController>())
        {
            if (!enemy.tag.Equals(EnemyTag))
            {
                continue;
            }
            if (Spell != SpellName.FrostNova && Vector2.Distance(enemy.transform.position, transform.position) > values.Radius)
            {
                continue;
            }
            if (values.Slow > 0)
            {
                enemy.Slow(values.Slow, slowSeconds);
            }
            enemy.TakeDamage(damage);
        }
    }
}
