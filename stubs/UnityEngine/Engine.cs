// Stand-in for the Unity engine (UnityEngine): the host's side of it. The frame loop, scene loading
// by build index, prefabs, Instantiate's copy rules, messages found by name, coroutines and input.
// The host (example/) registers the scenes, steps the frames and passes on the touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Object> s_toDestroy = new List<Object>();
        static readonly List<Routine> s_routines = new List<Routine>();
        static readonly Dictionary<int, Action> s_scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        static int s_building, s_pendingLevel = -1;
        static long s_frame;
        internal static double s_time, s_levelStart;

        /// <summary>The build index of the scene loaded last.</summary>
        public static int loadedLevel { get; private set; } = -1;

        /// <summary>A fresh start: destroys every object in the scenes and forgets the scenes, the tweens and the time.</summary>
        public static void Reset()
        {
            foreach (var go in s_objects.ToArray()) Kill(go);
            s_objects.Clear();
            s_toDestroy.Clear();
            s_routines.Clear();
            s_scenes.Clear();
            DG.Tweening.DOTween.Clear();
            Social.Active = new SocialPlatforms.Local();
            s_frame = 0;
            s_time = s_levelStart = 0;
            s_pendingLevel = loadedLevel = -1;
        }

        public static void RegisterScene(int buildIndex, Action build) => s_scenes[buildIndex] = build;

        /// <summary>Opens a scene as the player starts in it: no OnLevelWasLoaded.</summary>
        public static void Open(int buildIndex) => Load(buildIndex, false);

        /// <summary>Runs build with Awake held back, then wakes what it made, as a scene load does.</summary>
        public static void Build(Action build)
        {
            s_building++;
            try { build(); }
            finally { s_building--; }
            foreach (var go in s_objects.ToArray())
                if (go.transform.parent == null) AwakeTree(go);
            Flush();
        }

        /// <summary>Takes a finished object out of every scene: a template for Instantiate only.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (var go in Tree(root)) s_objects.Remove(go);
            return root;
        }

        internal static void Register(GameObject go) => s_objects.Add(go);

        internal static IEnumerable<GameObject> Live() => s_objects.ToArray().Where(go => go);

        internal static GameObject Find(string path)
        {
            var parts = path.Split('/');
            if (parts.Length == 1) return Live().FirstOrDefault(go => go.name == path && go.activeInHierarchy);
            foreach (var root in Live().Where(go => go.transform.parent == null && go.name == parts[0] && go.m_active))
            {
                var t = root.transform;
                for (int i = 1; t != null && i < parts.Length; i++)
                    t = t.m_children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.m_active && c.gameObject);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---- Instantiate ----

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            var copy = CloneTree(original, null, map, pairs);
            copy.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            AwakeTree(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(original.name) { m_active = original.m_active };
            if (original.transform is RectTransform) go.transform.ReplaceWith(new RectTransform());
            go.transform.Attach(parent);
            map[original] = go;
            foreach (var c in original.m_components)
            {
                Component copy = go.transform;
                if (!(c is Transform))
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_gameObject = go;
                    go.m_components.Add(copy);
                }
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in original.transform.m_children) CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && IsSerializable(f.FieldType))
                        yield return f;
        }

        /// <summary>
        /// Arrays and [Serializable] classes are left out, so a copy keeps what its constructor
        /// gives, though Unity copies both; any struct passes, though Unity copies only
        /// [Serializable] ones and its own.
        /// </summary>
        static bool IsSerializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || typeof(Events.UnityEvent).IsAssignableFrom(t)
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            // A UnityEvent comes out empty; Unity's Instantiate keeps its persistent listeners.
            if (typeof(Events.UnityEvent).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                return copy;
            }
            return value;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
            FillSerialized(to);
        }

        /// <summary>Unity's serializer leaves no event or list field null.</summary>
        internal static void FillSerialized(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
                if (f.GetValue(c) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(string))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj) s_toDestroy.Add(obj);
        }

        static void Flush()
        {
            var pending = s_toDestroy.ToArray();
            s_toDestroy.Clear();
            foreach (var obj in pending)
            {
                // A Transform given here destroys its whole object; Unity refuses to destroy a
                // Transform and logs an error.
                if (obj is Component c && !(c is Transform))
                {
                    c.m_destroyed = true;
                    c.gameObject.m_components.Remove(c);
                }
                else if (obj) Kill(obj as GameObject ?? ((Component)obj).gameObject);
            }
        }

        static void Kill(GameObject go)
        {
            if (!go) return;
            go.transform.Attach(null);
            foreach (var o in Tree(go))
            {
                o.m_destroyed = true;
                foreach (var c in o.m_components) c.m_destroyed = true;
                s_objects.Remove(o);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.m_children.ToArray().SelectMany(c => Tree(c.gameObject)));

        // ---- Messages and the frame ----

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Live().SelectMany(go => go.m_components.OfType<MonoBehaviour>().ToArray()).Where(b => b && b.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent; Unity sends OnEnable right after it, and nothing here sends
        /// OnEnable, OnDisable or OnDestroy.
        /// </summary>
        internal static void AwakeTree(GameObject go)
        {
            if (s_building > 0 || !go.activeInHierarchy || !s_objects.Contains(go)) return;
            foreach (var b in go.m_components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.m_awoken) continue;
                b.m_awoken = true;
                Send(b, "Awake");
            }
            foreach (var child in go.transform.m_children.ToArray()) AwakeTree(child.gameObject);
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!s_messages.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= args.Length);
                s_messages[key] = method;
            }
            // A Start that returns IEnumerator is only called, so its body never runs; Unity runs
            // such a Start as a coroutine.
            if (method != null) Guard(() => method.Invoke(b, args.Take(method.GetParameters().Length).ToArray()));
        }

        /// <summary>An exception is logged as an error and the frame goes on, as in Unity.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        /// <summary>One frame: tweens, pending Starts, Updates, coroutines, then Destroys and any scene load.</summary>
        public static void Step()
        {
            s_frame++;
            s_time = s_frame / 60.0;
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (var b in Behaviours().Where(b => b.m_awoken && !b.m_started && b.enabled).ToArray())
            {
                if (!b || b.m_started) continue;
                b.m_started = true;
                Send(b, "Start");
            }
            // Update is the only per-frame message; Unity also sends LateUpdate after it and
            // FixedUpdate on its own clock.
            foreach (var b in Behaviours().Where(b => b.m_started))
                if (b.enabled) Send(b, "Update");
            foreach (var r in s_routines.ToArray())
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) s_routines.Remove(r);
                else if (s_time >= r.resumeAt) Advance(r);
            Flush();
            if (s_pendingLevel >= 0) Load(s_pendingLevel, true);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
                return;
            }
            var r = new Routine { owner = owner, body = body };
            s_routines.Add(r);
            Advance(r);
        }

        /// <summary>
        /// Only WaitForSeconds is waited out; any other yielded value, a nested IEnumerator or
        /// Coroutine included, resumes next frame, where Unity waits for the nested one to finish.
        /// </summary>
        static void Advance(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more) s_routines.Remove(r);
            else r.resumeAt = s_time + (r.body.Current is WaitForSeconds w ? w.m_Seconds : 1e-9);
        }

        internal static void RequestLoad(int buildIndex) => s_pendingLevel = buildIndex;

        static void Load(int buildIndex, bool notify)
        {
            s_pendingLevel = -1;
            Flush();
            foreach (var go in s_objects.ToArray())
                if (go.transform.parent == null && !go.m_keep) Kill(go);
            s_levelStart = s_time;
            loadedLevel = buildIndex;
            // The old scene is gone before this check, so a missing build index leaves an empty
            // scene; Unity logs the error and keeps the current one.
            if (!s_scenes.TryGetValue(buildIndex, out var build))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded.");
                return;
            }
            Build(build);
            if (notify)
                foreach (var b in Behaviours().Where(b => b.enabled).ToArray()) Send(b, "OnLevelWasLoaded", buildIndex);
        }

        // ---- Input ----

        static bool Reachable(GameObject go)
        {
            var collider = go ? go.GetComponent<Collider2D>() : null;
            return go && go.activeInHierarchy && (collider == null || collider.enabled);
        }

        static T[] Handlers<T>(GameObject go) =>
            go.m_components.Where(c => !(c is Behaviour b) || b.enabled).OfType<T>().ToArray();

        /// <summary>A tap: false when the object can't be reached.</summary>
        public static bool Tap(GameObject go)
        {
            if (!Reachable(go)) return false;
            var data = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
            // Only this object's own handlers hear the click, with no pointer down or up; Unity
            // sends those too and passes each event up to the nearest parent that handles it.
            foreach (var h in Handlers<IPointerClickHandler>(go)) Guard(() => h.OnPointerClick(data));
            return true;
        }

        /// <summary>
        /// A drag upwards over that share of the screen's height (a quarter if not given) in ten moves,
        /// ending with a drop on the object.
        /// </summary>
        public static bool Swipe(GameObject go, float share = 1 / 4f)
        {
            if (!Reachable(go)) return false;
            var data = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 4f) };
            foreach (var h in Handlers<IBeginDragHandler>(go)) Guard(() => h.OnBeginDrag(data));
            for (int i = 0; i < 10; i++)
            {
                data.position += new Vector2(0, Screen.height * share / 10);
                foreach (var h in Handlers<IDragHandler>(go)) Guard(() => h.OnDrag(data));
            }
            foreach (var h in Handlers<IEndDragHandler>(go)) Guard(() => h.OnEndDrag(data));
            // The drop goes to the dragged object itself; Unity sends it to the object under the
            // pointer at release.
            foreach (var h in Handlers<IDropHandler>(go)) Guard(() => h.OnDrop(data));
            return true;
        }
    }
}
