/*
 * Stores the tutorial that derived steps advance, set in the inspector or by SetParentTutorial.
 */
using UnityEngine;

public class TriggerEventBase :  MonoBehaviour
{
	[SerializeField] protected TutorialLevelOne parentTutorial;

	public void SetParentTutorial(TutorialLevelOne tutorial)
	{
		this.parentTutorial = tutorial;
	}
}
