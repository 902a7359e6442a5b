/*
 * Intro view that passes Awake, OnEnable and OnDisable straight to GenericViews. Its Open override
 * has an empty body, so the base Open never runs for it.
 */
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.SceneManagement;

public class LogoIntroView : GenericViews {

    #region Public Variables

    public GameObject TopPanel;
    public Animation Anim;
    public GameObject AssistLogo;
    public GameObject PresentsText;

    #endregion

    public override void Open()
    {
    }

    protected override void Awake()
    {
        base.Awake();

    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
}
