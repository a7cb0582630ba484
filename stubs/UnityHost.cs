// Stand-in for the Unity player's and editor's side of the engine: loads a scene built in code,
// advances frames, sends GUI mouse events, holds the assets that Resources.Load finds and saves a
// prefab. Exceptions in a script are logged and the game goes on, as in the player.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class UnityHost
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static float time;
        private static bool loading;

        /// <summary>
        /// A method of a script called by name: a message, an Invoke or a wired button.
        /// </summary>
        internal class Call
        {
            internal readonly Object target;
            internal readonly string method;
            internal readonly float due;
            internal readonly object argument;

            internal Call(Object target, string method, float due, object argument = null)
            {
                this.target = target;
                this.method = method;
                this.due = due;
                this.argument = argument;
            }

            internal void Send()
            {
                MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info == null || target.destroyed)
                {
                    return;
                }
                try
                {
                    info.Invoke(target, argument == null ? null : new[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
            }
        }

        /// <summary>
        /// The scene's roots replace the old ones; assets stay. Awake runs once the scene is built.
        /// </summary>
        public static void LoadScene(Action build)
        {
            roots.ForEach(Discard);
            roots.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (Transform root in roots.ToArray())
            {
                AwakeTree(root.gameObject);
            }
        }

        /// <summary>
        /// One frame: Start where it is due, Update, due Invokes, tweens, then the Destroys.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            foreach (MonoBehaviour m in Behaviours().Where(m => !m.started))
            {
                m.started = true;
                new Call(m, "Start", 0).Send();
            }
            // Scripts get no LateUpdate, unlike Unity, which calls it after every Update of the
            // frame.
            foreach (MonoBehaviour m in Behaviours().Where(m => m.started))
            {
                new Call(m, "Update", 0).Send();
            }
            foreach (Call call in invokes.Where(c => c.due <= time).ToArray())
            {
                invokes.Remove(call);
                call.Send();
            }
            DG.Tweening.Tweener.UpdateAll(deltaTime);
            // Only GameObjects are taken down here, and any other queued object is just cleared
            // below. Unity removes a destroyed component at the end of the frame.
            foreach (GameObject go in destroyQueue.OfType<GameObject>().ToArray())
            {
                go.transform.siblings.Remove(go.transform);
                Discard(go.transform);
            }
            destroyQueue.Clear();
        }

        /// <summary>
        /// A GUI mouse event: OnGUI runs with Event.current set.
        /// </summary>
        public static void SendMouse(EventType type, Vector2 mousePosition)
        {
            Event.current = new Event { type = type, mousePosition = mousePosition };
            // OnGUI runs only here, once per call and never in Frame, unlike Unity, which also
            // calls it every frame for layout and repaint events.
            foreach (MonoBehaviour m in Behaviours())
            {
                new Call(m, "OnGUI", 0).Send();
            }
            Event.current = null;
        }

        public static void RegisterAsset(string path, Object asset)
        {
            assets[path] = asset;
        }

        /// <summary>
        /// Saves a copy of the object, as it is now, as the prefab that Resources.Load(path) returns.
        /// </summary>
        public static void SavePrefab(GameObject source, string path)
        {
            GameObject prefab = Clone(source, false);
            prefab.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = prefab;
        }

        public static void SetPlatform(RuntimePlatform platform)
        {
            Application.platform = platform;
        }

        public static void Quit()
        {
            // Only PlayerPrefs are saved, and scripts get no OnApplicationQuit, which the Unity
            // player sends before quitting.
            PlayerPrefs.Save();
        }

        public static IReadOnlyList<Transform> Roots { get { return roots; } }

        /// <summary>
        /// A path of names from a scene root.
        /// </summary>
        public static Transform Find(string path, bool activeOnly = false)
        {
            return FindPath(roots, path, activeOnly);
        }

        internal static Transform FindPath(IEnumerable<Transform> level, string path, bool activeOnly)
        {
            Transform found = null;
            foreach (string part in path.Split('/'))
            {
                found = level.FirstOrDefault(t => t.name == part && (!activeOnly || t.gameObject.activeSelf));
                if (found == null)
                {
                    return null;
                }
                level = found.children;
            }
            return found;
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component nComponent in go.components.ToArray())
            {
                Awake(nComponent);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        /// <summary>
        /// Once, when the component's object is first active in the hierarchy; disabled ones too.
        /// </summary>
        internal static void Awake(Component nComponent)
        {
            MonoBehaviour m = nComponent as MonoBehaviour;
            if (loading || m == null || m.awoken || !m.gameObject.activeInHierarchy)
            {
                return;
            }
            m.awoken = true;
            new Call(m, "Awake", 0).Send();
        }

        internal static GameObject Clone(GameObject original, bool intoScene)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (intoScene)
            {
                copy.name = original.name + "(Clone)";
                roots.Add(copy.transform);
                AwakeTree(copy);
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, (Transform)Activator.CreateInstance(source.transform.GetType()));
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component nComponent in source.components.Where(c => !(c is Transform)))
            {
                Component cloned = (Component)Activator.CreateInstance(nComponent.GetType(), true);
                copy.Attach(cloned);
                map[nComponent] = cloned;
            }
            if (parent != null)
            {
                copy.transform.parentTry = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// The serialized fields, as the player copies them: public or [SerializeField]. References
        /// into the cloned hierarchy point at the clones.
        /// </summary>
        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public field marked [NonSerialized] is still copied here, while Unity's
                    // Instantiate skips it.
                    if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    // Lists, arrays and other plain values keep the same reference, so the clone
                    // shares them with its source, whereas Unity copies serialized collections.
                    object value = field.GetValue(source);
                    if (value is Object && map.ContainsKey((Object)value))
                    {
                        value = map[(Object)value];
                    }
                    else if (value is UnityEvent)
                    {
                        UnityEvent cloned = new UnityEvent();
                        foreach (Call call in ((UnityEvent)value).calls)
                        {
                            Object target = map.ContainsKey(call.target) ? map[call.target] : call.target;
                            cloned.calls.Add(new Call(target, call.method, 0, call.argument));
                        }
                        value = cloned;
                    }
                    field.SetValue(copy, value);
                }
            }
        }

        private static void Discard(Transform nTransform)
        {
            // Objects are only marked destroyed, and no OnDestroy is sent, unlike Unity.
            nTransform.gameObject.destroyed = true;
            nTransform.gameObject.components.ForEach(c => c.destroyed = true);
            nTransform.children.ForEach(Discard);
        }

        /// <summary>
        /// The enabled scripts on active objects, in hierarchy order.
        /// </summary>
        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Stack<Transform> open = new Stack<Transform>(Enumerable.Reverse(roots));
            while (open.Count > 0)
            {
                Transform t = open.Pop();
                if (!t.gameObject.active)
                {
                    continue;
                }
                list.AddRange(t.gameObject.components.OfType<MonoBehaviour>().Where(m => m.enabled && m.awoken));
                for (int i = t.children.Count - 1; i >= 0; i--)
                {
                    open.Push(t.children[i]);
                }
            }
            return list;
        }
    }
}
