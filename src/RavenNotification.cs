/*
 * Shows a reward panel with a count, title and message for either ravens or medallions. Both
 * methods are coroutines that open the panel and leave closing to the close button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class RavenNotification : Notification {

    [SerializeField]
    protected Text numberOfText;
    [SerializeField]
    protected Image imageRaven;
    [SerializeField]
    protected Sprite spriteRaven;
    [SerializeField]
    protected Sprite spriteMedallions;
    [SerializeField]
    protected string titleNotificationRaven;
    [SerializeField]
    protected string messageNotificationRaven;
    [SerializeField]
    protected string titleNotificationMedalions;
    [SerializeField]
    protected string messageNotificationMedalions;
    public override void Init()
    {
        base.Init();
    }
    public IEnumerator ShowNotificationRavens(int nrRavens)
    {
        Show();
        numberOfText.text = nrRavens.ToString();
        titleText.text = titleNotificationRaven;
        // The message depends on FacebookController's InvitedFriends. Zero gives the inspector
        // message plus fixed reward text; more than zero asks for another invite. The invite
        // callback resets the counter before returning, so calls from the share callbacks see
        // zero.
        if(FacebookController.Instance.InvitedFriends == 0)
        {
            messageText.text = messageNotificationRaven + "FOR YOUR KIND ACTIONS\n YOU RECEIVE A REWARD";
        }else if(FacebookController.Instance.InvitedFriends > 0)
        {
            messageText.text = "FOR MORE MEDALIONS INVITE ANOTHER FRIEND";
        }
        // The three-second wait only ends the coroutine; the panel stays open.
        yield return new WaitForSeconds(3.0f);
    }

    public IEnumerator ShowNotificationMedalions(int nrMedalions)
    {
        Show();
        numberOfText.text = nrMedalions.ToString();
        titleText.text = titleNotificationMedalions;
        messageText.text = messageNotificationMedalions;
        // A zero-second wait still yields once, so the coroutine finishes on a later frame.
        yield return new WaitForSeconds(0f);
    }
}
