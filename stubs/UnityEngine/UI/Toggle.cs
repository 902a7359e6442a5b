// Stand-in for the Unity engine (UnityEngine.UI): Toggle and ToggleGroup.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                m_Group = value;
                if (value != null && m_IsOn && isActiveAndEnabled) value.NotifyToggleOn(this);
            }
        }

        // Fires onValueChanged only on a change; turning one on in an active group first turns the others off.
        // A group that does not allow switching off keeps its last toggle on (and still reports it).
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled
                    && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) Engine.RunOnLoop(() => isOn = !isOn, false);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        // The active toggles whose group is this one.
        IEnumerable<Toggle> Members => FindObjectsOfType<Toggle>().Where(t => t.group == this && t.isActiveAndEnabled);

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Members.ToArray())
                if (t != toggle) t.isOn = false;
        }

        public bool AnyTogglesOn() => Members.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => Members.Where(t => t.isOn);
    }
}
