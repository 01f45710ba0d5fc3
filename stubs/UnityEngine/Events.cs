// Stand-in for the engine (see README.md): UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// The listener list behind every UnityEvent. Invoke calls a copy of the list, so a listener may
    /// add or remove listeners while it runs; those changes count from the next Invoke on.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            calls.Add(call);
        }

        /// <summary>Removes every registration of the same method on the same target.</summary>
        protected void RemoveCall(Delegate call)
        {
            calls.RemoveAll(c => c.Equals(call));
        }

        protected Delegate[] GetCalls()
        {
            return calls.ToArray();
        }

        /// <summary>Stand-in only (Instantiate): takes the other event's listeners, each rebound to the target remap gives.</summary>
        internal void CopyCallsFrom(UnityEventBase other, Func<object, object> remap)
        {
            foreach (Delegate call in other.calls)
            {
                object target = call.Target == null ? null : remap(call.Target);
                calls.Add(ReferenceEquals(target, call.Target) ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method));
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0>)call)(arg0);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0, T1>)call)(arg0, arg1);
        }
    }
}
