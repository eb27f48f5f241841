// Stand-in for the TransitionalObjects UI kit: TransitionalObject runs its transitions (such as
// the client's AlphaTransition) in over transitionInTime and out over transitionOutTime,
// TransitionGroup drives several at once, TextStepper counts a Text up to a value.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TransitionalObjects
{
    [Serializable]
    public class BaseTransition
    {
        public float currentTime;
        public TransitionalObject parent;

        public virtual void Initialise() { }

        public void Transition()
        {
            Transition(currentTime);
        }

        protected virtual void Transition(float transitionPercentage) { }

        public virtual void Clone(BaseTransition other)
        {
            currentTime = other.currentTime;
            parent = other.parent;
        }
    }
}

public class TransitionalObject : MonoBehaviour
{
    public TransitionalObjects.BaseTransition[] transitions = new TransitionalObjects.BaseTransition[0];
    public Graphic[] affectedImages = new Graphic[0];
    public CanvasGroup[] affectedCanvasGroups = new CanvasGroup[0];
    public Renderer[] affectedRenderers = new Renderer[0];
    public float[] childrenMaxAlpha;
    public int imageStartIndex;
    public int canvasGroupStartIndex;
    public float transitionInTime = 0.5f;
    public float transitionOutTime = 0.5f;
    /// <summary>Seconds shown before fading out by itself; negative stays shown.</summary>
    public float displayTime = -1f;

    private float m_percent;
    private int m_direction;
    private float m_shown;

    void Awake()
    {
        if (childrenMaxAlpha == null)
        {
            // the renderers' maxima first, then the images' from imageStartIndex, then the canvas
            // groups' from canvasGroupStartIndex
            imageStartIndex = affectedRenderers.Length;
            canvasGroupStartIndex = imageStartIndex + affectedImages.Length;
            childrenMaxAlpha = new float[canvasGroupStartIndex + affectedCanvasGroups.Length];
            for (int i = 0; i < childrenMaxAlpha.Length; i++)
                childrenMaxAlpha[i] = i < imageStartIndex ? affectedRenderers[i].material.color.a
                    : i < canvasGroupStartIndex ? (affectedImages[i - imageStartIndex] != null ? affectedImages[i - imageStartIndex].color.a : 1f)
                    : affectedCanvasGroups[i - canvasGroupStartIndex].alpha;
        }
        foreach (var t in transitions)
        {
            t.parent = this;
            t.Initialise();
        }
    }

    public void TriggerTransition()
    {
        m_direction = 1;
        m_shown = 0f;
    }

    public void TriggerFadeOut()
    {
        m_direction = -1;
    }

    public void JumpToStart()
    {
        m_direction = 0;
        Apply(0f);
    }

    void Update()
    {
        if (m_direction == 0)
        {
            if (displayTime >= 0f && m_percent >= 1f && (m_shown += Time.deltaTime) >= displayTime) m_direction = -1;
            return;
        }
        float time = m_direction > 0 ? transitionInTime : transitionOutTime;
        float p = m_percent + m_direction * (time > 0 ? Time.deltaTime / time : 1f);
        if (p >= 1f || p <= 0f) m_direction = 0;
        Apply(Math.Max(0f, Math.Min(1f, p)));
    }

    private void Apply(float percent)
    {
        m_percent = percent;
        foreach (var t in transitions)
        {
            t.currentTime = percent;
            t.Transition();
        }
    }
}

public class TransitionGroup : MonoBehaviour
{
    public TransitionalObject[] members = new TransitionalObject[0];

    public void JumpToStart() { foreach (var m in members) m.JumpToStart(); }

    public void TriggerGroupTransition() { foreach (var m in members) m.TriggerTransition(); }

    public void TriggerGroupFadeOut() { foreach (var m in members) m.TriggerFadeOut(); }
}

public class TextStepper : MonoBehaviour
{
    public enum ValueFormat { Normal, TimeFormat }

    public ValueFormat valueFormat;
    public float FinalValue;

    private float m_from;
    private float m_duration;
    private float m_time = -1f;

    public void PlayStepper(float duration)
    {
        m_duration = duration;
        m_time = 0f;
    }

    void Update()
    {
        if (m_time < 0f) return;
        m_time += Time.deltaTime;
        float t = m_duration > 0 ? Math.Min(1f, m_time / m_duration) : 1f;
        float v = m_from + (FinalValue - m_from) * t;
        Text label = GetComponent<Text>();
        if (label != null)
            label.text = valueFormat == ValueFormat.TimeFormat ? string.Format("{0}:{1:00}", (int)v / 60, (int)v % 60) : ((int)v).ToString();
        if (t >= 1f)
        {
            m_from = FinalValue;
            m_time = -1f;
        }
    }
}
