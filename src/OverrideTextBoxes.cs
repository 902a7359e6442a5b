/*
 * Colours four stat labels once at Start and rewrites their text on each SetStats call, appending
 * a unit word to each number.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script to set the stats of the tower in the tile menu ugrade level
/// </summary>
public class OverrideTextBoxes : MonoBehaviour
{
    public Text RangeText;
    public Text DamageText;
    public Text SpeedText;
    public Text AmmoText;

    public Color RangeColor;
    public Color DamageColor;
    public Color SpeedColor;
    public Color AmmoTextColor;

    private void Start()
    {
        RangeText.color = RangeColor;
        DamageText.color = DamageColor;
        SpeedText.color = SpeedColor;
        AmmoText.color = AmmoTextColor;
    }

    /// <summary>
    /// Arguments come in damage, range, speed, ammo order; for example SetStats(12.5f, 3f, 1.2f, 4)
    /// shows "3 Range", "12.5 Damage", "1.2 Speed" and "4 Ammo".
    /// </summary>
    public void SetStats(float damage, float range, float speed, int ammo)
    {
        RangeText.text = range.ToString() + " Range";
        DamageText.text = damage.ToString() + " Damage";
        SpeedText.text = speed.ToString() + " Speed";
        AmmoText.text = ammo.ToString() + " Ammo";
    }
}
