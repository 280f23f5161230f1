// Stand-in for UnityEngine.Animator: a current state name moved by triggers through the controller's table, no animation.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;
        public bool IsName(string name) => name == m_name || name == "Base Layer." + m_name;
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController m_controller;
        string m_state, m_trigger;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_controller;
            set { m_controller = value; m_state = null; }
        }

        string State => m_state ?? (m_controller != null ? m_controller.EntryState : "");

        // takes effect at the next frame's animator step, while enabled
        public void SetTrigger(string name) => m_trigger = name;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => m_state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_name = State };

        internal void Step()
        {
            if (m_trigger == null) return;
            var trigger = m_trigger;
            m_trigger = null;
            if (m_controller != null && m_controller.Triggers.TryGetValue(trigger, out var state)) m_state = state;
        }
    }
}
