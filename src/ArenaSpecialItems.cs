/*
 * Spawns, as a child, the special item prefab whose index matches the current arena level. The
 * level is cast straight to ArenaSpecials, so the two enums must share numbering.
 */
using UnityEngine;

public class ArenaSpecialItems : MonoBehaviour {
    public ArenaSpecials SelectedSpecial;
    public GameObject[] SpecialItems = new GameObject[System.Enum.GetNames(typeof(ArenaSpecials)).Length];
    public GameObject CurrentItem;
    public static int contorTenTowers;
    // Use this for initialization
    void Start () 
    {
        CurrentItem = Instantiate(SpecialItems[(int)GetArenaSpecialItem()]);
        CurrentItem.transform.SetParent(this.transform, false);
    }

    private ArenaSpecials GetArenaSpecialItem()
    {
        return this.SelectedSpecial = (ArenaSpecials)Singleton<GameManager>.Instance.CurrentArenaLevel;
    }
}
