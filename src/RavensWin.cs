/*
 * Win panel that shows a raven count in place of the shop panel and restores the shop panel on the
 * next left mouse press.
 */
using UnityEngine;
using UnityEngine.UI;

public class RavensWin : MonoBehaviour
{
	public void OpenWinPanel(int WinRavens, string winText = "")
	{
		// Activating first runs OnEnable, which resets WinText to its default, so a non-empty
		// winText set afterwards replaces it.
		base.gameObject.SetActive(true);
		this.ShopViewPanel.gameObject.SetActive(false);
		this.WinValue.text = WinRavens.ToString();
		if (!string.IsNullOrEmpty(winText))
		{
			this.WinText.text = winText;
		}
	}

	protected void OnEnable()
	{
		this.WinText.text = "Thank you for spreading the world about the hooman invaders!";
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			this.ShopViewPanel.gameObject.SetActive(true);
			base.gameObject.SetActive(false);
		}
	}

	public Text WinValue;

	public GameObject ShopViewPanel;

	public Text WinText;
}
