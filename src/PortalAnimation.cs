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
        // Play takes effect at the animator's next update, so the state is read a frame later.
        yield return null;
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
        renderer.enabled = false;
    }
}
