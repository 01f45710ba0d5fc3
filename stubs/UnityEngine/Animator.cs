// Stand-in for the engine (see README.md): an animator whose current state is the last one triggered;
// parameters set on it are taken and not kept, since nothing reads them back.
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
        public string currentState = string.Empty;

        /// <summary>Stand-in only: which trigger leads to which state name.</summary>
        public readonly Dictionary<string, string> triggerStates = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            currentState = triggerStates.TryGetValue(name, out string state) ? state : name;
        }

        public void SetBool(string name, bool value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = currentState };
        }
    }
}
