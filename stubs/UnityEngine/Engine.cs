// Stand-in for the engine (see README.md): the frame loop, object life cycle, scenes and prefabs.
// Engine is stand-in-only: the host and the tests use it to register scenes and prefabs and to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The fixed time step of one frame.</summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> allObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();

        internal static bool BuildingAsset;

        // ---- Registration (stand-in only) ----

        /// <summary>Registers what loading the named scene builds.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Registers a prefab under a resource path; it is built on first load and never runs.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[path] = build;
            prefabs.Remove(path);
        }

        /// <summary>Builds an asset (a prefab) whose objects never run messages.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            try
            {
                return build();
            }
            finally
            {
                BuildingAsset = was;
            }
        }

        internal static GameObject FindPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            prefab = BuildAsset(build);
            prefabs[path] = prefab;
            return prefab;
        }

        // ---- Frame loop (stand-in only) ----

        /// <summary>
        /// Runs one frame: pending Starts, FixedUpdate and trigger messages, Update, coroutines, LateUpdate,
        /// deferred destroys, then a requested scene load.
        /// </summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            RunPendingStarts();
            // FixedUpdate runs exactly once per frame here, once per FrameTime step, while Unity
            // runs it zero or more times per frame to keep its own fixed timestep.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled) SendMessage(b, "FixedUpdate");
            }
            Physics2D.Simulate();
            RunPendingStarts();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled) SendMessage(b, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    co.Stop();
                    continue;
                }
                if (co.Ready()) co.Step();
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled) SendMessage(b, "LateUpdate");
            }
            // OnRenderObject goes to every active script once per frame here, with nothing
            // rendered; Unity calls it after a camera renders, once per camera.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled) SendMessage(b, "OnRenderObject");
            }
            RunDestroys();
            coroutines.RemoveAll(c => c.done);
            RunPendingLoads();
        }

        /// <summary>Runs frames for the given number of seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !Application.quitRequested; i++)
            {
                Step();
            }
        }

        static void RunPendingStarts()
        {
            while (pendingStarts.Count > 0)
            {
                Behaviour[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b is MonoBehaviour mb && !mb.started && mb.isActiveAndEnabled)
                    {
                        mb.started = true;
                        SendMessage(mb, "Start");
                    }
                }
            }
        }

        // ---- Objects and life cycle ----

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) allObjects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return allObjects.Where(go => !go.destroyed).ToArray();
        }

        /// <summary>Every root object of the loaded scenes, active or not.</summary>
        public static GameObject[] RootObjects()
        {
            return allObjects.Where(go => !go.destroyed && go.transform.parent == null).ToArray();
        }

        internal static IEnumerable<GameObject> Descendants(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !root.activeInHierarchy) yield break;
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                if (!includeInactive && !child.gameObject.activeSelf) continue;
                foreach (GameObject go in Descendants(child.gameObject, includeInactive)) yield return go;
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
            {
                foreach (GameObject go in Subtree(child.gameObject)) yield return go;
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (!c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                SendMessage(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                SendMessage(b, "OnEnable");
                QueueStart(b);
            }
        }

        internal static void OnBecameActive(GameObject go)
        {
            if (go.isAsset) return;
            foreach (GameObject obj in Descendants(go, false).ToArray())
            {
                foreach (Component c in obj.components.ToArray())
                {
                    if (obj.activeInHierarchy && !c.destroyed) Wake(c);
                }
            }
        }

        internal static void OnBecameInactive(GameObject go)
        {
            if (go.isAsset) return;
            foreach (GameObject obj in Subtree(go).ToArray())
            {
                if (obj != go && !obj.activeSelf) continue;
                foreach (Component c in obj.components.ToArray())
                {
                    if (c is Behaviour b && b.enabled && b.awoken) SendMessage(b, "OnDisable");
                }
                StopCoroutinesOf(obj);
            }
        }

        internal static void OnReparented(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive) OnBecameActive(go);
            else if (wasActive && !isActive) OnBecameInactive(go);
        }

        static void StopCoroutinesOf(GameObject go)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner != null && co.owner.attachedTo == go) co.Stop();
            }
        }

        internal static void QueueStart(Behaviour b)
        {
            if (b is MonoBehaviour mb && !mb.started && !pendingStarts.Contains(b)) pendingStarts.Add(b);
        }

        internal static void QueueDestroy(Object obj, float when)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, when));
        }

        static void RunDestroys()
        {
            var due = pendingDestroys.Where(p => p.Value <= Time.time + 1e-5f).ToList();
            foreach (var p in due)
            {
                pendingDestroys.Remove(p);
            }
            foreach (var p in due)
            {
                DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Transform t)
            {
                obj = t.gameObject;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) OnBecameInactive(go);
                foreach (GameObject o in Subtree(go).ToArray())
                {
                    foreach (Component c in o.components.ToArray())
                    {
                        if (c.awoken) SendMessage(c, "OnDestroy");
                        c.destroyed = true;
                        if (c is MonoBehaviour mb) behaviours.Remove(mb);
                    }
                    StopCoroutinesOf(o);
                    o.destroyed = true;
                    allObjects.Remove(o);
                }
                go.transform.parentTF?.children.Remove(go.transform);
                go.transform.parentTF = null;
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Behaviour b && b.enabled && b.awoken && comp.gameObject.activeInHierarchy) SendMessage(b, "OnDisable");
                if (comp.awoken) SendMessage(comp, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                if (comp is MonoBehaviour mb)
                {
                    behaviours.Remove(mb);
                    foreach (Coroutine co in coroutines)
                    {
                        if (co.owner == mb) co.Stop();
                    }
                }
                return;
            }
            obj.destroyed = true;
        }

        // ---- Messages ----

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            messageCache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the named message on a script, private ones too; an exception is logged.</summary>
        internal static void SendMessage(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m == null) return;
            object[] callArgs = m.GetParameters().Length == 0 ? null : args;
            try
            {
                object result = m.Invoke(c, callArgs);
                // Any message that returns an IEnumerator runs as a coroutine here, Awake and
                // Update included; Unity allows this only for Start and some event messages.
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
            }
        }

        internal static void ReportException(Exception e)
        {
            Debug.Log("Exception: " + e);
        }

        // ---- Scenes ----

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
        }

        static void RunPendingLoads()
        {
            while (pendingLoads.Count > 0)
            {
                var load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                LoadScene(load.Key, load.Value);
            }
        }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        static void LoadScene(string name, AsyncOperation op)
        {
            foreach (GameObject root in RootObjects())
            {
                if (!root.keptOnLoad) DestroyNow(root);
            }
            foreach (var p in pendingDestroys.ToArray())
            {
                if (p.Key.destroyed) pendingDestroys.Remove(p);
            }
            // An unregistered name leaves an empty scene here, after the old roots have already
            // been destroyed; Unity logs an error for a scene it cannot load and keeps the current
            // one.
            if (scenes.TryGetValue(name, out Action build))
            {
                build();
            }
            else
            {
                Debug.Log("Scene '" + name + "' is not registered; an empty scene is loaded.");
            }
            if (op != null) op.isDone = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGO = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGO == null)
            {
                return ObjectCopier.CloneAsset(original);
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(sourceGO, map);
            copy.name = sourceGO.name + "(Clone)";
            // Fields (the transform's local values too) first, so the placement below is kept.
            foreach (var pair in map)
            {
                if (pair.Key is Component src) ObjectCopier.CopyFields(src, (Component)pair.Value, map);
            }
            Transform tf = copy.transform;
            if (parent != null)
            {
                tf.parentTF = parent;
                parent.children.Add(tf);
            }
            if (position.HasValue)
            {
                tf.position = position.Value;
                Quaternion r = rotation ?? Quaternion.identity;
                tf.rotation = r.x == 0f && r.y == 0f && r.z == 0f && r.w == 0f ? Quaternion.identity : r;
            }
            if (copy.activeInHierarchy) OnBecameActive(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            GameObject copy;
            try
            {
                copy = new GameObject(source.name);
            }
            finally
            {
                BuildingAsset = was;
            }
            copy.isAsset = BuildingAsset;
            if (!copy.isAsset) allObjects.Add(copy);
            copy.tag = source.tag;
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc;
                if (c is Transform)
                {
                    if (c is RectTransform)
                    {
                        RectTransform rt = new RectTransform();
                        rt.TakeOver(copy.transform);
                        copy.components[0] = rt;
                    }
                    cc = copy.transform;
                }
                else
                {
                    cc = ObjectCopier.NewComponent(c.GetType());
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    if (cc is MonoBehaviour mb && !copy.isAsset) behaviours.Add(mb);
                }
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTF = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }
    }
}
