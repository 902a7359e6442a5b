// Stand-in for the Unity engine (UnityEngine.UI): Selectable, SpriteState and Button.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState
    {
        [SerializeField] private Sprite m_HighlightedSprite, m_PressedSprite, m_DisabledSprite;
        public Sprite pressedSprite { get => m_PressedSprite; set => m_PressedSprite = value; }
        public Sprite disabledSprite { get => m_DisabledSprite; set => m_DisabledSprite = value; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private SpriteState m_SpriteState;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public virtual bool IsInteractable() => m_Interactable;
        public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }
        // Unset, it is the Graphic on the same object, as the editor sets it when the component is added.
        public Graphic targetGraphic
        {
            get => m_TargetGraphic != null ? m_TargetGraphic : (m_TargetGraphic = GetComponent<Graphic>());
            set => m_TargetGraphic = value;
        }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }

        // Simplified navigation: the next active, interactable selectable among the following siblings.
        public Selectable FindSelectableOnDown()
        {
            Transform parent = transform.parent;
            if (parent == null) return null;
            for (int i = transform.GetSiblingIndex() + 1; i < parent.childCount; i++)
            {
                Selectable s = parent.GetChild(i).GetComponent<Selectable>();
                if (s != null && s.isActiveAndEnabled && s.IsInteractable()) return s;
            }
            return null;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Dispatched on the frame loop, as the EventSystem does: continuations started by the handlers run there too.
            if (isActiveAndEnabled && IsInteractable()) Engine.RunOnLoop(m_OnClick.Invoke, false);
        }
    }
}
