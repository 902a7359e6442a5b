/*
 * Marks one tutorial element with an Image. The highlight is toggled by enabling that Image, and
 * only while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialElement : MonoBehaviour 
{
	public Image ElementImage;

	void Awake()
	{
		GetImageAndMessage ();
		GetButtonOrToggle ();
	}

	private void GetImageAndMessage()
	{
		ElementImage = GetComponent<Image>();
	}

	private void GetButtonOrToggle()
	{
	}

	public void DisplayTutorialElement(bool val = true)
	{
		if (!gameObject.activeInHierarchy) {
			return;
		}

		this.ElementImage.enabled = val;
	}
}
