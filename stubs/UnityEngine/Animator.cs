// Stand-in for the Unity engine's Animator: a table of the controller's parameters (no states, nothing animates).
using System;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public class Animator : Behaviour
    {
        // Parallel arrays so that an instantiated copy gets its own values.
        [SerializeField] string[] m_Names = new string[0];
        [SerializeField] AnimatorControllerParameterType[] m_Types = new AnimatorControllerParameterType[0];
        [SerializeField] float[] m_Values = new float[0];

        /// <summary>The parameters declared by the controller (AddParameter).</summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var result = new AnimatorControllerParameter[m_Names.Length];
                for (int i = 0; i < result.Length; i++) result[i] = new AnimatorControllerParameter { name = m_Names[i], type = m_Types[i] };
                return result;
            }
        }

        /// <summary>Declares one more parameter, as the controller asset would.</summary>
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            if (Array.IndexOf(m_Names, name) >= 0) return;
            int n = m_Names.Length;
            Array.Resize(ref m_Names, n + 1); Array.Resize(ref m_Types, n + 1); Array.Resize(ref m_Values, n + 1);
            m_Names[n] = name; m_Types[n] = type;
        }

        int Index(string name, AnimatorControllerParameterType type)
        {
            int i = Array.IndexOf(m_Names, name);
            // A trigger reads back through GetBool, as in the engine.
            return i >= 0 && (m_Types[i] == type || (type == AnimatorControllerParameterType.Bool && m_Types[i] == AnimatorControllerParameterType.Trigger)) ? i : -1;
        }
        void Set(string name, AnimatorControllerParameterType type, float value)
        {
            int i = Index(name, type);
            if (i >= 0) m_Values[i] = value;
        }
        float Get(string name, AnimatorControllerParameterType type)
        {
            int i = Index(name, type);
            return i >= 0 ? m_Values[i] : 0f;
        }

        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public bool GetBool(string name) => Get(name, AnimatorControllerParameterType.Bool) != 0f;
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 1f);

        /// <summary>The stand-in has no states, so it is never between two.</summary>
        public bool IsInTransition(int layerIndex) => false;
    }
}
