// Stand-in for UnityEngine.MonoBehaviour and coroutines (engine core): plain, no rendering.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        // runs synchronously up to the first yield
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null || !m_gameObject.Live || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = this, m_routine = routine };
            co.m_stack.Push(routine);
            m_coroutines.Add(co);
            EngineHost.s_coroutines.Add(co);
            EngineHost.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) => EngineHost.Stop(routine);

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in m_coroutines.ToArray())
                if (co.m_routine == routine) EngineHost.Stop(co);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in m_coroutines.ToArray()) EngineHost.Stop(co);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal double m_waited;
        internal int m_frame;
        internal bool m_done, m_stopped, m_running;

        internal Coroutine() { }
    }

    // resumes once this much scaled time has passed
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // local files only; done at once
    public class WWW
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public string text
        {
            get
            {
                var path = url.StartsWith("file://") ? url.Substring(7) : url;
                // An http or other remote URL is treated as a file path here, so it gives an empty
                // string, whereas Unity's WWW downloads it over the network.
                return File.Exists(path) ? File.ReadAllText(path) : "";
            }
        }
    }
}
