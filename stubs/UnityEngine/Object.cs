// Stand-in of the Unity engine (not Unity's code): objects, components and behaviours, with the
// life cycle messages called by name as Unity does. Only what src/ and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(GameObject obj) => Engine.destroying.Add(obj);

        /// <summary>
        /// Unity's Instantiate copies the object's children too and points the copy's references to
        /// its own parts at the copies. This stub copies only the object's components, with their
        /// field values as they are, and no children.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
            => Engine.Copy(original, position, rotation);

        public static T FindObjectOfType<T>() where T : Object
            => Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>A destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => this == other as Object;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => $"{name} ({GetType().FullName})";
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform ownTransform = new Transform();
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(ownTransform);
            Engine.scene.Add(this);
        }

        /// <summary>Throws once the object is destroyed, as Unity does.</summary>
        public Transform transform => destroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.") : ownTransform;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            if (component is MonoBehaviour behaviour) Engine.Wake(behaviour);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, value);
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>World position and rotation; children are kept in order.</summary>
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        internal Transform() { }

        /// <summary>
        /// Position is a world position stored on the transform itself. Unlike in Unity, moving a
        /// parent leaves its children where they are.
        /// </summary>
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Runs the routine to its first yield; on an inactive object it starts nothing.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.WriteLine($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in routines) coroutine.done = true;
            routines.Clear();
        }

        /// <summary>Calls the script's method of that name, public or private, if it has one; an
        /// exception is printed and the frame goes on.</summary>
        internal void Send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        float resumeAt;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Due in a later frame once its wait, in scaled time, has passed.</summary>
        internal bool Due => !done && Engine.frameCount > frame && Time.time >= resumeAt;

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                done = true;
            }
            if (done)
            {
                owner.routines.Remove(this);
                return;
            }
            frame = Engine.frameCount;
            // Only WaitForSeconds delays the resume. Any other yielded value, including another
            // Coroutine, resumes in the next frame, whereas Unity would wait for that coroutine to
            // finish.
            resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }
}
