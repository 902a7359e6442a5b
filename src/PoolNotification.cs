/*
 * Shows a poll panel whose toggles enable the vote button. Voting sends the first checked option
 * to the network layer, marks the poll done in the user's game data, disables the poll entry on
 * the map and saves.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class PoolNotification : Notification {
    [SerializeField]
    protected Button castVoteButton;
    [SerializeField]
    protected Toggle[] poolRadioButtons;
    [SerializeField]
    protected GameObject poolImage;
    public override void Init()
    {
        base.Init();
        AddPoolOptionsListeners();
        castVoteButton.onClick.AddListener(SendPoolChoose);
    }
    public void ShowPool()
    {
        Show();
    }

    private void AddPoolOptionsListeners()
    {
        int range = poolRadioButtons.Length;
        for (int i = 0; i < range; i++)
        {
            // The vote button follows the last toggle changed: that toggle's new value becomes the
            // button's interactable state.
            poolRadioButtons[i].onValueChanged.AddListener((bool arg) => ActivateSendOptionButton(arg));
        }
    }

    private void ActivateSendOptionButton(bool arg)
    {
        castVoteButton.interactable = arg;
    }

    private void SendPoolChoose()
    {
        int range = poolRadioButtons.Length;
        for (int i = 0; i < range; i++)
        {
            if (poolRadioButtons[i].isOn)
            {
                // Option names are one-based, so the third toggle sends "Option3"; only the first
                // checked toggle is counted.
                Net.Net.Instance.IncrementPoolOption("Option" + (i + 1));
                break;
            }
        }
        GameManager.Instance.UserGame.IsPoll = true;

        var map = GameObject.FindObjectOfType<MapView>();
        // The poll ship is the last child of the last map level marker. Its second Image is hidden
        // and its button unhooked so the poll cannot reopen.
        Transform poll = map.levelPositionGO[map.levelPositionGO.Length - 1].transform;
        poll = poll.GetChild(poll.childCount - 1);
        poll.GetComponentsInChildren<Image>()[1].enabled = false;
        poll.GetComponent<Button>().onClick.RemoveAllListeners();
        GameManager.Instance.UserGame.Save();
        Close();
    }
}
