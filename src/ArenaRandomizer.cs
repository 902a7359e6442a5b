/*
 * Spawns the spell-randomizer object under this one and grants 2 of the first resource each time
 * ArenaManager's wave number rises above 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ArenaRandomizer : MonoBehaviour
{
    public GameObject SpellsRandomized;

    private int lastWaveNum = 0;

    void Start()
    {
        GameObject spellRandomizer = Instantiate<GameObject>(SpellsRandomized);
        spellRandomizer.transform.SetParent(transform, false);
    }

    void FixedUpdate()
    {
        // Fires once per rise in the wave number; wave 1 is recorded but grants nothing.
        if (lastWaveNum < Singleton<ArenaManager>.Instance.Wave)
        {
            SetWaveCoins();
        }
    }

    private void SetWaveCoins()
    {
        lastWaveNum = Singleton<ArenaManager>.Instance.Wave;
        Singleton<ResourcesManager>.Instance.AddResources(lastWaveNum > 1 ? 2 : 0, 0, 0);
    }
}
