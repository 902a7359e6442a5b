/*
 * Builds a lookup from skin name to Skin out of the inspector array at Start; dictionarySkins is
 * null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TowerSkins : Singleton<TowerSkins> {
    public Dictionary<SkinName, Skin> dictionarySkins;

	public Skin[] skins = new Skin[Enum.GetNames(typeof(SkinName)).Length];

    public TowerUnlocked[] Towers = new TowerUnlocked[Enum.GetNames(typeof(TowerName)).Length];

    void Start()
    {
        dictionarySkins = new Dictionary<SkinName, Skin>();
        int skinsLength = skins.Length;
        for (byte i = 0; i < skinsLength; i++)
        {
            SkinName skinName = skins[i].Name;
            // When two entries share a name, the earlier one is kept and the later ones are
            // skipped.
            if (!dictionarySkins.ContainsKey(skinName))
            {
                dictionarySkins.Add(skinName, skins[i]);

            }
        }
    }
}
