// Stand-in for Unity's engine: objects, components, scenes and the player loop, only as far as the
// game's scripts and the example host use them. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Destroying a component only sets a flag that nothing here reads, so the component keeps
        /// running; Unity removes it.
        /// </summary>
        public static void Destroy(Object obj) => obj.destroyed = true;

        /// <summary>
        /// The rotation is ignored here. Components are memberwise copies, and their references are
        /// not remapped to the clone as Unity remaps them.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, false) { }

        /// <summary>A prefab is kept out of the running scene until it is instantiated.</summary>
        public GameObject(string name, bool prefab)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (!prefab) SceneManager.objects.Add(this);
        }

        internal bool live => !destroyed && activeSelf;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)PlayerLoop.Method(GetType(), methodName).Invoke(this, null);
            PlayerLoop.Step(new PlayerLoop.Routine { owner = this, steps = routine });
        }
    }

    public struct Scene
    {
        public string name;

        /// <summary>
        /// Inactive roots are left out here, whereas Unity's GetRootGameObjects also returns them.
        /// </summary>
        public GameObject[] GetRootGameObjects() => SceneManager.objects.Where(o => o.live).ToArray();
    }

    /// <summary>Runs frames as Unity's player loop does, 0.02 s of frame time each.</summary>
    public static class PlayerLoop
    {
        public const float step = 0.02f;
        static float time;
        static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
        }

        internal static MethodInfo Method(Type type, string name) =>
            type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (behaviour.gameObject.live)
                Method(behaviour.GetType(), message)?.Invoke(behaviour, args.Length == 0 ? null : args);
        }

        internal static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext()) return;
            var wait = routine.steps.Current as WaitForSecondsRealtime;
            // Waits here count frame time at 0.02 s per frame, not real time as
            // WaitForSecondsRealtime does in Unity.
            routine.resumeAt = time + (wait?.waitTime ?? step);
            routines.Add(routine);
        }

        public static void RunFrame()
        {
            time += step;
            var objects = SceneManager.objects.Where(o => o.live).ToList();
            var behaviours = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            behaviours.ForEach(b => Send(b, "FixedUpdate"));
            Physics2D.Simulate(step);
            behaviours.ForEach(b => Send(b, "Update"));
            foreach (var routine in routines.ToList())
            {
                if (routine.owner.gameObject.live && routine.resumeAt > time + 0.001f) continue;
                routines.Remove(routine);
                if (routine.owner.gameObject.live) Step(routine);
            }
            SceneManager.objects.RemoveAll(o => o.destroyed);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host builds the scene of the name it is given.</summary>
        public static Action<string> builder;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static Scene active;

        public static void LoadScene(string sceneName)
        {
            // Loading happens at once, inside this call, whereas Unity completes a LoadScene in
            // the next frame.
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            active = new Scene { name = sceneName };
            builder?.Invoke(sceneName);
        }

        public static Scene GetActiveScene() => active;
    }
}
