// Stand-in for the Unity engine's player loop and scene loading, driven by the host program (the
// start and the tests): Awake, Start, Update, coroutines and OnDestroy in Unity's order, Instantiate
// and Destroy, scenes built by registered builders, key presses and messages. An exception from a
// script's message or handler is printed and the frame goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static int loading;
        static int frameCount;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// The old objects are destroyed and the new ones are built and woken before this returns,
        /// whereas Unity's SceneManager.LoadScene finishes the switch only in the next frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded");
            Unload();
            Load(build);
        }

        /// Builds objects as a scene load does: their Awake runs once all of them are wired.
        public static void Load(Action build)
        {
            loading++;
            try
            {
                build();
            }
            finally
            {
                loading--;
            }
            foreach (GameObject root in Roots())
                Wake(root);
        }

        public static void Unload()
        {
            // Prefab assets without a parent are destroyed too, while Unity keeps assets when a
            // scene unloads.
            Destroy(objects.Where(g => g.transform.parentTransform == null).ToArray());
        }

        /// Marks a game object as a prefab asset: it is never awake, updated or found.
        public static GameObject Asset(GameObject prefab)
        {
            prefab.asset = true;
            return prefab;
        }

        public static void Frame(float deltaTime = 1f / 60)
        {
            frameCount++;
            Time.deltaTime = Time.smoothDeltaTime = deltaTime;
            Time.time += deltaTime;
            Behaviour[] pending;
            while ((pending = Behaviours().Where(b => !b.started).ToArray()).Length > 0)
            {
                foreach (Behaviour behaviour in pending)
                {
                    if (IsActive(behaviour))
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                }
            }
            // Only Update runs each frame; FixedUpdate and LateUpdate are never called, unlike
            // Unity.
            foreach (Behaviour behaviour in Behaviours().ToArray())
            {
                if (IsActive(behaviour))
                    Call(behaviour, "Update");
            }
            Resume(false);
            Resume(true);
            Input.pressed.Clear();
        }

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.pressed.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Input.held.Remove(key);
        }

        /// Sends a message to one object, as the editor does with OnValidate.
        public static void Send(Object target, string message, params object[] args)
        {
            Call(target, message, args);
        }

        /// Sends a message to every live behaviour, as the engine does with OnApplicationFocus.
        public static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour behaviour in Behaviours().ToArray())
                Call(behaviour, message, args);
        }

        /// Runs an event handler as the engine's event system does: an exception is printed.
        public static void Run(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception e)
            {
                Log(e);
            }
        }

        internal static void Add(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => !g.IsAsset).ToArray();
        }

        static IEnumerable<GameObject> Roots()
        {
            return Live().Where(g => g.transform.parentTransform == null);
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return Object.FindObjectsOfType<Behaviour>().Where(b => b.awake);
        }

        static bool IsActive(Behaviour behaviour)
        {
            return behaviour && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Only Awake is sent when an object becomes active; OnEnable and OnDisable are never sent,
        /// unlike Unity.
        /// </summary>
        internal static void Wake(GameObject gameObject)
        {
            if (loading > 0 || !gameObject || !gameObject.activeInHierarchy || gameObject.IsAsset)
                return;
            foreach (GameObject g in gameObject.Hierarchy())
            {
                foreach (Behaviour behaviour in g.components.OfType<Behaviour>().ToArray())
                {
                    if (!behaviour.awake && g.activeInHierarchy)
                    {
                        behaviour.awake = true;
                        Call(behaviour, "Awake");
                    }
                }
            }
        }

        static void Call(Object target, string message, params object[] args)
        {
            for (Type type = target.GetType(); type != typeof(Object); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(target, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Log(e.InnerException);
                    }
                    return;
                }
            }
        }

        static void Log(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!IsActive(coroutine.owner))
                {
                    coroutines.Remove(coroutine);
                    continue;
                }
                object wait = coroutine.waitFor;
                if (wait is WaitForEndOfFrame != endOfFrame || (!endOfFrame && coroutine.frame == frameCount))
                    continue;
                if (wait is WaitForSeconds && Time.time < coroutine.resumeTime)
                    continue;
                if (wait is CustomYieldInstruction && ((CustomYieldInstruction)wait).keepWaiting)
                    continue;
                Step(coroutine);
            }
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.frame = frameCount;
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                    return;
                }
            }
            catch (Exception e)
            {
                Log(e);
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.waitFor = coroutine.routine.Current;
            WaitForSeconds seconds = coroutine.waitFor as WaitForSeconds;
            if (seconds != null)
                coroutine.resumeTime = Time.time + seconds.seconds;
            if (coroutine.waitFor is CustomYieldInstruction custom && !custom.keepWaiting)
                Step(coroutine);
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            loading++;
            try
            {
                clone = Clone(source, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                clone.transform.position = source.transform.position;
            }
            finally
            {
                loading--;
            }
            Wake(clone);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component component in source.components.Skip(1))
                map[component] = clone.Attach(component.GetType());
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && (field.IsPublic && !field.IsNotSerialized || field.IsDefined(typeof(SerializeField), false)))
                        field.SetValue(target, Copy(field.GetValue(source), map));
                }
            }
        }

        /// <summary>
        /// A serializable class is rebuilt from only its public or SerializeField fields, so a
        /// List&lt;T&gt; comes out empty, unlike Unity, which copies its items.
        /// </summary>
        static object Copy(object value, Dictionary<Object, Object> map)
        {
            Object reference = value as Object;
            if (!ReferenceEquals(reference, null))
            {
                Object mapped;
                return map.TryGetValue(reference, out mapped) ? mapped : reference;
            }
            Array array = value as Array;
            if (array != null)
            {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    array.SetValue(Copy(array.GetValue(i), map), i);
                return array;
            }
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum
                || (value.GetType().Attributes & TypeAttributes.Serializable) == 0)
                return value;
            object copy = value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType());
            CopyFields(value, copy, value.GetType(), map);
            return copy;
        }

        /// <summary>
        /// Everything is destroyed at once, including OnDestroy, and tests false right away, unlike
        /// Unity, which delays destruction until after the current frame's updates.
        /// </summary>
        internal static void Destroy(IEnumerable<Object> targets)
        {
            var dying = new List<Object>();
            foreach (Object target in targets)
            {
                if (target is GameObject gameObject)
                    dying.AddRange(gameObject.Hierarchy().SelectMany(g => new Object[] { g }.Concat(g.components)));
                else if (target)
                    dying.Add(target);
            }
            dying = dying.Where(o => !o.ending).ToList();
            foreach (Object o in dying)
                o.ending = true;
            foreach (Behaviour behaviour in dying.OfType<Behaviour>().Where(b => b.awake))
                Call(behaviour, "OnDestroy");
            foreach (Object o in dying)
            {
                o.destroyed = true;
                if (o is GameObject gameObject)
                {
                    objects.Remove(gameObject);
                    Transform parent = gameObject.transform.parentTransform;
                    if (parent != null && !parent.ending)
                        parent.children.Remove(gameObject.transform);
                }
                else if (o is Component component && !component.gameObject.ending)
                {
                    component.gameObject.components.Remove(component);
                }
            }
        }
    }
}
