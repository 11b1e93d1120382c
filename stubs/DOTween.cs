// Stand-in for DOTween (DG.Tweening): the transform tweens that src/ calls. They move and scale over
// time, driven by the frame loop (unscaled with SetUpdate(true)), and drop a target that was destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's eases exist here; any ease other than InCirc runs as OutQuad, which is
    /// also DOTween's default.
    /// </summary>
    public enum Ease { OutQuad, InCirc }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal static List<Tweener> s_Playing = new List<Tweener>();
        static TweenRunner s_Runner;
        Transform m_Target;
        Func<Vector3> m_Get;
        Action<Vector3> m_Set;
        Vector3 m_From, m_To;
        float m_Duration, m_Delay, m_Time;
        bool m_IsStarted, m_IsUnscaled;
        Ease m_Ease;
        TweenCallback m_OnComplete;

        internal Tweener(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
        {
            m_Target = target;
            m_Get = get;
            m_Set = set;
            m_To = to;
            m_Duration = duration;
            if (s_Runner == null)
            {
                var g = new GameObject("DOTween");
                UnityEngine.Object.DontDestroyOnLoad(g);
                s_Runner = g.AddComponent<TweenRunner>();
            }
            s_Playing.Add(this);
        }

        // The target jumps to the given value and goes back to where it was.
        public Tweener From()
        {
            m_From = m_To;
            m_To = m_Get();
            m_Set(m_From);
            m_IsStarted = true;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            m_Delay = delay;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            m_Ease = ease;
            return this;
        }

        public Tweener SetUpdate(bool isIndependentUpdate)
        {
            m_IsUnscaled = isIndependentUpdate;
            return this;
        }

        // Every tween here ends once complete: nothing replays one.
        public Tweener SetAutoKill() => this;

        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        // False once the tween is over.
        internal bool Step()
        {
            if (m_Target == null) return false;
            m_Time += m_IsUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (m_Time < m_Delay) return true;
            if (!m_IsStarted)
            {
                m_IsStarted = true;
                m_From = m_Get();
            }
            float t = Math.Min(1, (m_Time - m_Delay) / m_Duration);
            float eased = m_Ease == Ease.InCirc ? 1 - MathF.Sqrt(1 - t * t) : t * (2 - t);
            m_Set(m_From + (m_To - m_From) * eased);
            if (t < 1) return true;
            m_OnComplete?.Invoke();
            return false;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tweener t in Tweener.s_Playing.ToArray())
            {
                if (!t.Step()) Tweener.s_Playing.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
    }
}
