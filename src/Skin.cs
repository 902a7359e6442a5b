/*
 * Serializable skin: a name plus one sprite slot per TowerLevel member.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Skin
{
    public SkinName Name;
    public Sprite[] levels = new Sprite[Enum.GetNames(typeof(TowerLevel)).Length];
}
