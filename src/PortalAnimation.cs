using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the portal's open and close animations.
/// </summary>
public class PortalAnimation : MonoBehaviour
{
    public Animator anim;

    void Awake()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
    }

    private void OnEnable()
    {
        anim.Play("Portal_Open");
    }

    IEnumerator PlayPortalOpened()
    {
        yield return new WaitUntil(() => anim.GetCurrentAnimatorStateInfo(0).IsName("Portal_Open"));
        anim.Play("Portal_Opened");
    }

    public IEnumerator ClosePortal(SpriteRenderer renderer)
    {
        anim.Play("Portal_Destroy");
        // Waits for the length of the state now playing, read right after Play.
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
        renderer.enabled = false;
    }
}
