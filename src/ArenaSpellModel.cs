/*
 * Base for arena spells that share one toggle and one reload image from GameView: SetArenaToggle
 * binds and resets them, and SpellCooldown locks the toggle while the reload image drains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArenaSpellModel : MonoBehaviour
{
    public Sprite ToggleNormal;
    public Sprite TogglePressed;

    public float Cooldown = 0;
    public Toggle ToggleSpell;
    public Image ToggleReload;

    protected void SetArenaToggle()
    {
        GameView gameView = FindObjectOfType<GameView>();
        ToggleSpell = gameView.ArenaToggle;
        ToggleReload = gameView.ArenaReload;

        ToggleSpell.isOn = false;
        
        SpriteState state = new SpriteState();
        state.pressedSprite = TogglePressed;
        ToggleSpell.image.sprite = ToggleNormal;
        ToggleSpell.spriteState = state;

        ToggleSpell.interactable = true;
        ToggleSpell.image.sprite = ToggleNormal;

        ToggleReload.sprite = ToggleNormal;
        ToggleReload.enabled = false;
    }

    protected virtual IEnumerator SpellCooldown()
    {
        ToggleSpell.interactable = false;
        ToggleReload.enabled = true;

        // The fill falls toward 0 in 0.1 s steps: with Cooldown 2 there are about 20 steps, and
        // the first fill is 1.9 / 2 = 0.95. With Cooldown 0 the loop is skipped and the toggle
        // unlocks at once.
        float seconds = Cooldown;

        while (seconds > 0)
        {
            seconds -= 0.1f;
            float reload = seconds / Cooldown;

            ToggleReload.fillAmount = reload;

            yield return new WaitForSeconds(0.1f);
        }

        ToggleReload.enabled = false;
        ToggleSpell.interactable = true;
    }
}
