// Stands in for the Unity engine's player loop: one world of objects, frames of a fixed 0.02 s,
// coroutines, delayed destroys, and the clock, log and input that the scripts read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the world for a fresh scene.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            Physics.Reset();
            Input.Reset();
            Time.time = 0f;
            Random.state = new System.Random(0);
        }

        /// <summary>Runs one frame: Start, FixedUpdate, the physics step, Update, coroutines, then the destroys that are due.</summary>
        public static void RunFrame()
        {
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (Behaviour behaviour in Running())
            {
                if (!behaviour.started && behaviour.isOn)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame, before the physics step. Unity runs it zero
            // or more times per frame on its own fixed timestep.
            foreach (Behaviour behaviour in Running()) if (behaviour.isOn) Call(behaviour, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            foreach (Behaviour behaviour in Running()) if (behaviour.isOn) Call(behaviour, "Update");
            // Every coroutine advances once each frame whatever it yielded. Unity instead waits on
            // the yielded instruction, such as WaitForSeconds or a web request.
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                if (!routine.MoveNext()) coroutines.Remove(routine);
            }
            foreach (var due in destroys.ToArray())
            {
                if (due.time > Time.time) continue;
                destroys.Remove(due);
                DestroyNow(due.target);
            }
        }

        static List<Behaviour> Running()
        {
            var running = new List<Behaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is Behaviour behaviour && behaviour.isOn) running.Add(behaviour);
                }
            }
            return running;
        }

        internal static void Destroy(Object target, float delay)
        {
            // Only GameObjects can be destroyed here; a component passed in throws on the cast,
            // while Unity removes just that component.
            destroys.Add(((GameObject)target, Time.time + delay));
        }

        static void DestroyNow(GameObject target)
        {
            if (target.destroyed) return;
            var tree = Tree(target);
            foreach (GameObject gameObject in tree) gameObject.destroyed = true;
            Refresh(target);
            foreach (GameObject gameObject in tree)
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is Behaviour behaviour && behaviour.awoken) Call(behaviour, "OnDestroy");
                }
                objects.Remove(gameObject);
            }
            target.transform.SetParent(null);
        }

        static List<GameObject> Tree(GameObject root)
        {
            var tree = new List<GameObject> { root };
            foreach (Transform child in root.transform.children.ToArray()) tree.AddRange(Tree(child.gameObject));
            return tree;
        }

        /// <summary>Sends OnEnable or OnDisable to each behaviour below root whose active and enabled state has changed.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (GameObject gameObject in Tree(root))
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (!(component is Behaviour behaviour)) continue;
                    bool active = gameObject.activeInHierarchy;
                    bool on = active && behaviour.enabled;
                    behaviour.awoken |= active;
                    if (on == behaviour.isOn) continue;
                    behaviour.isOn = on;
                    Call(behaviour, on ? "OnEnable" : "OnDisable");
                }
            }
        }

        /// <summary>Calls the named method on every running behaviour of the object, as SendMessage and the physics messages do.</summary>
        internal static void Send(GameObject target, string methodName, object argument = null)
        {
            foreach (Component component in target.components.ToArray())
            {
                if (component is Behaviour behaviour && behaviour.isOn) Call(behaviour, methodName, argument);
            }
        }

        static void Call(Behaviour behaviour, string methodName, object argument = null)
        {
            var key = (behaviour.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
            catch (Exception exception)
            {
                // As in the engine, a failing script is logged and the frame goes on.
                Debug.Log(exception);
            }
        }

        /// <summary>Copies an object tree with its components; references into the tree point at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, copies);
            foreach (var pair in copies)
            {
                if (pair.Key is Component component && !(component is Transform)) CopyFields(component, (Component)pair.Value, copies);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(false);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (!(component is Transform)) copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies).SetActive(child.gameObject.activeSelf);
            }
            return copy;
        }

        static void CopyFields(Component original, Component copy, Dictionary<Object, Object> copies)
        {
            // Like the engine, a script's public fields are copied and its private ones start anew.
            for (Type type = original.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = type.Assembly == typeof(Engine).Assembly;
                    // Private script fields marked SerializeField are skipped here, while Unity's
                    // Instantiate copies them.
                    if (engineField ? field.IsDefined(typeof(NonSerializedAttribute)) : !field.IsPublic) continue;
                    object value = field.GetValue(original);
                    if (value is Object reference && copies.TryGetValue(reference, out Object mapped)) value = mapped;
                    field.SetValue(copy, value);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is fixed at 0.02 s each frame, while in Unity it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
