// Stand-in for the Unity engine (UnityEngine.UI): Graphic, MaskableGraphic, Text and Image. Nothing is drawn.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        int fade;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        // Fades color.a to alpha over duration seconds (scaled time unless ignoreTimeScale); at once when inactive.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            int id = ++fade;
            if (!gameObject.activeInHierarchy) SetAlpha(alpha);
            else StartCoroutine(Fade(id, color.a, alpha, duration, ignoreTimeScale));
        }

        IEnumerator Fade(int id, float from, float to, float duration, bool unscaled)
        {
            for (float t = 0f; t < duration; )
            {
                t += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                SetAlpha(Mathf.Lerp(from, to, t / duration));
                yield return null;
                if (id != fade) yield break;
            }
            SetAlpha(to);
        }

        /// <summary>
        /// The fade writes color.a, so color reads back the faded alpha; Unity fades the
        /// CanvasRenderer's alpha and leaves color as set.
        /// </summary>
        void SetAlpha(float a) { Color c = color; c.a = a; color = c; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;
        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }
}
