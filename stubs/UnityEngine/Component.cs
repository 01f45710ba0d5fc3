// Stand-in for the engine (see README.md): components, behaviours, scripts and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attachedTo;
        internal bool awoken;

        public GameObject gameObject
        {
            get { return attachedTo; }
            internal set { attachedTo = value; }
        }

        public Transform transform
        {
            get { return attachedTo.transform; }
        }

        public string tag
        {
            get { return attachedTo.tag; }
            set { attachedTo.tag = value; }
        }

        public override string name
        {
            get { return attachedTo != null ? attachedTo.name : base.name; }
            set { if (attachedTo != null) attachedTo.name = value; else base.name = value; }
        }

        public T GetComponent<T>() { return attachedTo.GetComponent<T>(); }
        public Component GetComponent(Type type) { return attachedTo.GetComponent(type); }
        public T[] GetComponents<T>() { return attachedTo.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return attachedTo.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return attachedTo.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return attachedTo.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        /// <summary>OnEnable/OnDisable run when this changes on an active object.</summary>
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (awoken && attachedTo != null && attachedTo.activeInHierarchy)
                {
                    Engine.SendMessage(this, value ? "OnEnable" : "OnDisable");
                    if (value) Engine.QueueStart(this);
                }
            }
        }

        internal void SetEnabledSilently(bool value)
        {
            enabledValue = value;
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && !destroyed && attachedTo != null && attachedTo.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                // Unity reports this as an error; this stub writes it to standard output as a
                // plain log line.
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (co.owner == this && co.root == routine) co.Stop();
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators (a yielded IEnumerator runs inside its parent), and
    /// what the top one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float resumeTime;
        int resumeFrame;
        Coroutine waitingOn;
        AsyncOperation waitingOnLoad;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
        }

        internal bool Ready()
        {
            if (done) return false;
            if (Time.frameCount < resumeFrame || Time.time < resumeTime - 1e-5f) return false;
            if (waitingOn != null && !waitingOn.done) return false;
            if (waitingOnLoad != null && !waitingOnLoad.isDone) return false;
            return true;
        }

        /// <summary>Runs the coroutine until its next wait.</summary>
        internal void Step()
        {
            waitingOn = null;
            waitingOnLoad = null;
            resumeTime = 0f;
            resumeFrame = 0;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.ReportException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case null:
                        resumeFrame = Time.frameCount + 1;
                        return;
                    case WaitForSeconds wait:
                        resumeTime = Time.time + wait.seconds;
                        resumeFrame = Time.frameCount + 1;
                        return;
                    case Coroutine other:
                        if (!other.done)
                        {
                            waitingOn = other;
                            return;
                        }
                        break;
                    case AsyncOperation load:
                        if (!load.isDone)
                        {
                            waitingOnLoad = load;
                            return;
                        }
                        break;
                    case IEnumerator nested:
                        stack.Push(nested);
                        break;
                    default:
                        resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
            done = true;
        }
    }
}
