/*
 * Holds a developer's name plus one level string for each TowerLevel enum value.
 */
using UnityEngine;

[System.Serializable]
public class DeveloperDetails
{
	public string Name;
	public string[] Levels = new string[System.Enum.GetNames (typeof(TowerLevel)).Length];
}
