/*
 * An empty serializable type with only a parameterless constructor, held in ArenaSkills as the
 * offense slot.
 */
using UnityEngine;

[System.Serializable]
public class OffenseSkill {
    public OffenseSkill() {
    }
}
