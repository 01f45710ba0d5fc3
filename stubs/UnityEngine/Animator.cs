// Stand-in for the engine (see README.md): an animator that keeps the parameters and triggers set on it;
// the current state is the last one played or triggered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        public string currentState = string.Empty;

        /// <summary>Stand-in only: which trigger leads to which state name.</summary>
        public readonly Dictionary<string, string> triggerStates = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            currentState = triggerStates.TryGetValue(name, out string state) ? state : name;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = currentState };
        }
    }
}
