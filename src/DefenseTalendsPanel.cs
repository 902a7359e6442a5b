/*
 * Swaps a background sprite according to which of four side buttons was clicked. Button i shows
 * backgroundsSpites[i], so both arrays need at least four entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefenseTalendsPanel : MonoBehaviour 
{

	public Button[] leftButtons;

	public Sprite[] backgroundsSpites;
	public Image backGroundImage;

	private void Awake()
	{
		leftButtons[0].onClick.AddListener(()=>{OpenPanel(0);});
		leftButtons[1].onClick.AddListener(()=>{OpenPanel(1);});
		leftButtons[2].onClick.AddListener(()=>{OpenPanel(2);});
		leftButtons[3].onClick.AddListener(()=>{OpenPanel(3);});
	}

	public void OnEnable()
	{
	}

	private void OpenPanel(byte index)
	{
		backGroundImage.sprite = backgroundsSpites[index];
	}

}
