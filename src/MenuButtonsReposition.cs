/*
 * Aligns menu buttons once at start: each array's first button is centred between its entries 1
 * and 2, the second row's outer buttons move to the back button's height, and the back button then
 * moves to their midpoint.
 */
using UnityEngine;

public class MenuButtonsReposition : MonoBehaviour
{
    public RectTransform[] buttonPos1;
    public RectTransform[] buttonPos2;
    public RectTransform backPos;

    private void Start()
    {
        ButtonReposition();
    }
    private void ButtonReposition()
    {
        // x values of 100 and 300 give 200; both arrays need at least three entries.
        buttonPos1[0].position = new Vector3((buttonPos1[1].position.x + buttonPos1[2].position.x) / 2, buttonPos1[0].position.y, 0f);//middle buttons
        buttonPos2[0].position = new Vector3((buttonPos2[1].position.x + buttonPos2[2].position.x) / 2, buttonPos2[0].position.y, 0f);//middle buttons
        buttonPos2[1].position = new Vector3(buttonPos2[1].position.x, backPos.position.y, 0f);//Upgrade towers
        buttonPos2[2].position = new Vector3(buttonPos2[2].position.x, backPos.position.y, 0f);//Book of spells
        // Runs last, so it uses the already moved positions and ends level with them.
        backPos.position = (buttonPos2[1].position + buttonPos2[2].position) / 2;//back button
    }
}
