// Stand-in for the Unity engine: MonoBehaviour, coroutines, Invoke and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only ever 0 or 1; Unity reports values in between while the operation
        /// runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        object m_wait;
        float m_resumeAt;
        int m_readyFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal bool AtEndOfFrame { get { return m_wait is WaitForEndOfFrame; } }

        internal bool Ready
        {
            get
            {
                if (EngineLoop.Frame < m_readyFrame) return false;
                switch (m_wait)
                {
                    case WaitForSeconds _: return Time.time >= m_resumeAt;
                    case Coroutine c: return c.m_done;
                    case AsyncOperation op: return op.isDone;
                    case WWW www: return www.isDone;
                    default: return true;
                }
            }
        }

        // Runs the body to its next yield and records what it waits on.
        internal void Advance()
        {
            while (m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_stack.Clear();
                    break;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_wait = current;
                m_readyFrame = EngineLoop.Frame + (current is WaitForEndOfFrame ? 0 : 1);
                if (current is WaitForSeconds w) m_resumeAt = Time.time + w.m_seconds;
                return;
            }
            m_done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            co.Advance();
            if (!co.m_done)
            {
                m_coroutines.Add(co);
                EngineLoop.Track(this);
            }
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.m_done = true;
            m_coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines) c.m_done = true;
            m_coroutines.Clear();
        }

        public static void print(object message) { Debug.Log(message); }

        internal override void Disabled()
        {
            base.Disabled();
            if (!m_gameObject.activeInHierarchy || m_destroyed) StopAllCoroutines();
        }

        internal override void DestroyNow()
        {
            StopAllCoroutines();
            base.DestroyNow();
        }
    }
}
