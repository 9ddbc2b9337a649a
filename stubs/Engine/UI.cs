// Stand-in for Unity's UI (Text, Image, Button, Slider, Graphic.CrossFadeAlpha) and UnityEvent:
// state only, nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class CanvasRenderer
    {
        internal float alpha = 1;
        public float GetAlpha() { return alpha; }
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

        int fade;

        /// <summary>Moves the rendered alpha to the target over the duration; a new fade replaces the running one.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            float from = canvasRenderer.alpha, elapsed = 0;
            int id = ++fade;
            Engine.tweens.Add(dt =>
            {
                if (id != fade || destroyed) return true;
                elapsed += ignoreTimeScale ? dt : dt * Time.timeScale;
                canvasRenderer.alpha = duration <= 0 ? alpha : Mathf.Lerp(from, alpha, elapsed / duration);
                return elapsed >= duration;
            });
        }
    }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// No range clamp and no onValueChanged here. Unity's Slider keeps value within minValue and
    /// maxValue and fires onValueChanged when it changes.
    /// </summary>
    public class Slider : Selectable { public float value; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }

        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)System.Activator.CreateInstance(GetType());
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }
}
