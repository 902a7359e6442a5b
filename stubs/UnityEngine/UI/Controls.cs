// Stand-in for the Unity engine (UnityEngine.UI): InputField, Scrollbar and Dropdown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = string.Empty;
        /// <summary>
        /// This only stores the text; Unity's InputField setter also applies its validation and
        /// raises onValueChanged.
        /// </summary>
        public string text { get => m_Text; set => m_Text = value ?? string.Empty; }
        // Would open the keyboard and start editing; the host types by setting text.
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float m_Value;
        /// <summary>
        /// This only clamps; Unity's Scrollbar also snaps to numberOfSteps and raises
        /// onValueChanged.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            public OptionData(string text) { m_Text = text; }
            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        // Fires onValueChanged on a change; the value stays within the options.
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                // Unlike Unity's Dropdown, no caption text or image is refreshed to show the
                // chosen option, here or in ClearOptions and AddOptions.
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void ClearOptions() { m_Options.Clear(); m_Value = 0; }
        public void AddOptions(List<string> options) { foreach (string o in options) m_Options.Add(new OptionData(o)); }
    }
}
