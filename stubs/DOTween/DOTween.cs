// Stand-in for DOTween's static entry point (DG.Tweening.DOTween): it keeps the running tweens and
// advances them each frame by Time.deltaTime from a hidden runner object that survives scene loads.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static DOTweenComponent s_runner;
        static bool s_runnerPosted;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills the running tweens made on this target; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in s_tweens.ToArray())
            {
                if (t.m_active && t.m_parent == null && ReferenceEquals(t.m_target, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        // The runner is made at the start of the next frame, outside any scene load or Instantiate in
        // progress (a tween may be made in a field initializer).
        internal static void Add(Tween t)
        {
            s_tweens.Add(t);
            if (s_runnerPosted && (ReferenceEquals(s_runner, null) || s_runner)) return;
            s_runnerPosted = true;
            s_runner = null;
            EngineHost.Post(() =>
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<DOTweenComponent>();
            });
        }

        // Tweens made while this runs start on the next frame.
        internal static void Update(float dt)
        {
            int count = s_tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = s_tweens[i];
                if (t.m_parent == null) t.Update(dt);
            }
            s_tweens.RemoveAll(t => !t.m_active || t.m_parent != null);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
