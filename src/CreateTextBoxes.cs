/*
 * Instantiates the text-box prefab as a child of this object and hands back its OverrideTextBoxes
 * component.
 */
using UnityEngine;

public class CreateTextBoxes : MonoBehaviour
{
    public GameObject TextBoxesPrefab;

    public void CreateBoxes(out OverrideTextBoxes boxes)
    {
        GameObject go = Instantiate(TextBoxesPrefab);
        go.transform.SetParent(gameObject.transform, false);

        boxes = go.GetComponent<OverrideTextBoxes>();
    }
}
