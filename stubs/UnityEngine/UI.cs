// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.U2D: the widgets hold their
// state (text, sprite, fill, colour, value) and call their listeners when the host's hand acts on
// them; nothing is drawn. UnityEngine.Video and UnityEngine.SceneManagement hold one empty type each.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// What a clone of an event copies: the listeners, each pointed at the clone of its target
    /// when the target was cloned too, as the engine does with the listeners a scene holds.
    /// </summary>
    internal static class Listeners
    {
        internal static void Copy<T>(List<T> from, List<T> to, System.Func<object, object> remap) where T : System.Delegate
        {
            foreach (T call in from)
            {
                object target = remap(call.Target);
                to.Add(ReferenceEquals(target, call.Target) ? call : (T)System.Delegate.CreateDelegate(typeof(T), target, call.Method));
            }
        }
    }

    public class UnityEvent
    {
        private readonly List<UnityAction> m_calls = new List<UnityAction>();
        internal void CopyFrom(UnityEvent other, System.Func<object, object> remap) { Listeners.Copy(other.m_calls, m_calls, remap); }
        public void AddListener(UnityAction call) { m_calls.Add(call); }
        public void Invoke() { foreach (UnityAction a in m_calls.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        internal void CopyFrom(UnityEvent<T0> other, System.Func<object, object> remap) { Listeners.Copy(other.m_calls, m_calls, remap); }
        public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in m_calls.ToArray()) a(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        private float m_fillAmount = 1f;
        /// <summary>Kept within 0..1, as the engine does.</summary>
        public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Math.Max(0f, Math.Min(1f, value)); } }
        /// <summary>
        /// Empty here. Unity's SetNativeSize resizes the image's RectTransform to the sprite's
        /// size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        private float m_value;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
        public float value
        {
            get { return m_value; }
            set
            {
                // Unlike Unity's Slider, this one keeps any value. Unity clamps to its minimum and
                // maximum, 0 and 1 by default.
                if (value == m_value) return;
                m_value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        private int m_value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public Text captionText { get; set; }

        public int value
        {
            get { return m_value; }
            set
            {
                // Unity's Dropdown clamps the value into the options and calls its onValueChanged.
                // This stub stores any number and has no such event.
                if (m_value == value) return;
                m_value = value;
                if (captionText != null && value >= 0 && value < options.Count) captionText.text = options[value].text;
            }
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string t in texts) options.Add(new OptionData(t));
            if (captionText != null && m_value < options.Count) captionText.text = options[m_value].text;
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        /// <summary>
        /// Empty here. Unity's ActivateInputField gives the field keyboard focus.
        /// </summary>
        public void ActivateInputField() { }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Sprite[] m_sprites;
        public SpriteAtlas(params Sprite[] sprites) { m_sprites = sprites; }
        public int spriteCount { get { return m_sprites.Length; } }
        public int GetSprites(Sprite[] sprites)
        {
            int n = Math.Min(sprites.Length, m_sprites.Length);
            Array.Copy(m_sprites, sprites, n);
            return n;
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
