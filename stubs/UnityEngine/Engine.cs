// Stand-in of the Unity engine (not Unity's code): the host's side of it. The one scene, its
// loading, frames of 1/60 s, input for one frame, Instantiate and Destroy. Unity has no such
// class; the example and the tests drive the stand-in through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static bool loaded;
        internal static int frameCount;

        /// <summary>Every GameObject in the scene, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => scene;

        /// <summary>An empty scene, time at 0 and timeScale at 1, no input.</summary>
        public static void Reset()
        {
            scene.Clear();
            destroying.Clear();
            loaded = false;
            frameCount = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Clear();
            Physics2D.Reset();
        }

        /// <summary>The scene loads: every active behaviour gets Awake.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (var behaviour in Behaviours()) Wake(behaviour);
        }

        /// <summary>A key that is down in the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.key = key;

        /// <summary>A left click at a screen point in the next frame.</summary>
        public static void Click(Vector3 screenPoint)
        {
            Input.click = true;
            Input.mousePosition = screenPoint;
        }

        /// <summary>One frame: physics, Start and Update, coroutines, then destroys.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Physics2D.Step();
            foreach (var behaviour in Behaviours())
                if (Runs(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            foreach (var behaviour in Behaviours())
                if (Runs(behaviour) && behaviour.started) behaviour.Send("Update");
            foreach (var coroutine in Behaviours().SelectMany(b => b.routines).ToList())
                if (coroutine.Due) coroutine.Step();
            foreach (var gameObject in destroying.ToList()) Remove(gameObject);
            destroying.Clear();
            Input.Clear();
        }

        static bool Runs(MonoBehaviour behaviour)
            => !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        internal static List<MonoBehaviour> Behaviours()
            => scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!loaded || behaviour.awoken || !behaviour.gameObject.activeInHierarchy) return;
            behaviour.awoken = true;
            behaviour.Send("Awake");
        }

        /// <summary>Activation wakes the subtree; deactivation stops its coroutines and sends
        /// OnDisable to the awoken ones.</summary>
        internal static void ActiveChanged(GameObject gameObject, bool active)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                if (active) Wake(behaviour);
                else if (behaviour.awoken)
                {
                    behaviour.StopAllCoroutines();
                    if (behaviour.enabled) behaviour.Send("OnDisable");
                }
            foreach (Transform child in gameObject.transform)
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            foreach (Transform child in gameObject.transform) Remove(child.gameObject);
            gameObject.destroyed = true;
            foreach (var component in gameObject.components)
            {
                component.destroyed = true;
                (component as MonoBehaviour)?.StopAllCoroutines();
            }
            gameObject.ownTransform.SetParent(null);
            scene.Remove(gameObject);
        }

        /// <summary>Copies the object with its own active flag and no parent, and its components'
        /// fields; an active copy wakes at once.</summary>
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(clone, field.GetValue(component));
                if (component is Behaviour behaviour) ((Behaviour)clone).enabled = behaviour.enabled;
                copy.Attach(clone);
            }
            foreach (var behaviour in copy.components.OfType<MonoBehaviour>().ToList()) Wake(behaviour);
            return copy;
        }
    }
}
