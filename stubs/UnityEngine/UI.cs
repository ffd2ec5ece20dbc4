// Stand-in for the Unity engine: the UI classes the game uses (UnityEngine.UI, UnityEngine.EventSystems).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Holds a UI element's drawn alpha, which CrossFadeAlpha fades over time.</summary>
    public class CanvasRenderer
    {
        static readonly List<CanvasRenderer> fading = new List<CanvasRenderer>();
        float alpha = 1, from, to, duration, elapsed;
        bool unscaled;

        public float GetAlpha() { return alpha; }

        internal void Fade(float target, float time, bool ignoreTimeScale)
        {
            fading.Remove(this);
            if (time <= 0) { alpha = target; return; }
            from = alpha; to = target; duration = time; elapsed = 0; unscaled = ignoreTimeScale;
            fading.Add(this);
        }

        internal static void Advance()
        {
            foreach (CanvasRenderer r in fading.ToArray())
            {
                r.elapsed += r.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float t = Mathf.Clamp01(r.elapsed / r.duration);
                r.alpha = Mathf.LerpUnclamped(r.from, r.to, t);
                if (t >= 1) fading.Remove(r);
            }
        }

        internal static void Reset() { fading.Clear(); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        CanvasRenderer renderer;
        public Color color = Color.white;
        /// <summary>
        /// A plain object made on first use, whereas Unity's Graphic uses the CanvasRenderer
        /// component it requires on the same game object.
        /// </summary>
        public CanvasRenderer canvasRenderer { get { return renderer ?? (renderer = new CanvasRenderer()); } }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.Fade(alpha, duration, ignoreTimeScale);
        }
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : UIBehaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : UIBehaviour { }
}
