// Stand-in for the Unity engine's player loop and its static services (Application, Time, Screen, Input,
// Debug). Engine is this stand-in's own face to the host: it registers the levels that the engine's scene
// files would hold, runs frames, and takes clicks, touches and keys the way a device would hand them over.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        private static bool building;
        private static int? pendingLevel;
        private static int pendingFrames;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

        public static bool QuitRequested;
        public static int LevelLoads { get; private set; }

        public static void RegisterLevel(int index, Action build) { levels[index] = build; }

        // Destroys the current level's objects, builds the level, then wakes its active objects in creation order.
        public static void LoadLevel(int index)
        {
            foreach (GameObject gameObject in Objects.ToList())
                Object.Destroy(gameObject);
            Objects.Clear();
            Behaviours.Clear();
            touching.Clear();
            pendingLevel = null;
            building = true;
            try
            {
                levels[index]();
            }
            finally
            {
                building = false;
            }
            Application.loadedLevel = index;
            LevelLoads++;
            foreach (MonoBehaviour behaviour in Behaviours.ToList())
                Wake(behaviour);
        }

        internal static void RequestLevel(int index, int framesToWait)
        {
            pendingLevel = index;
            pendingFrames = framesToWait;
        }

        internal static bool IsLevelPending { get { return pendingLevel != null; } }

        internal static void ComponentAdded(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null)
                return;
            Behaviours.Add(behaviour);
            if (!building)
                Wake(behaviour);
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || behaviour.destroyed || !behaviour.gameObject.active)
                return;
            behaviour.awoken = true;
            behaviour.Invoke("Awake");
        }

        // One frame: Awakes of objects shown since, pending Starts, Update, LateUpdate, triggers, coroutines, then OnGUI; a requested level loads at its end.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            GUI.BeginFrame();
            // objects that a Start shows get woken and started in the same frame
            for (bool starting = true; starting; )
            {
                starting = false;
                foreach (MonoBehaviour behaviour in Behaviours.ToList())
                    Wake(behaviour);
                foreach (MonoBehaviour behaviour in Running(false).Where(b => !b.started))
                {
                    starting = behaviour.started = true;
                    behaviour.Invoke("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Running(true))
                behaviour.Invoke("Update");
            foreach (MonoBehaviour behaviour in Running(true))
                behaviour.Invoke("LateUpdate");
            Collide();
            foreach (MonoBehaviour behaviour in Running(true))
                behaviour.StepCoroutines();
            foreach (MonoBehaviour behaviour in Running(true))
            {
                GUI.BeginOnGUI();
                behaviour.Invoke("OnGUI");
            }
            Input.EndFrame();
            GUI.EndFrame();
            if (pendingLevel != null && pendingFrames-- <= 0)
                LoadLevel(pendingLevel.Value);
        }

        // As the physics engine delivers triggers: when the boxes of two active objects come to overlap, OnTriggerEnter
        // goes once to each one's scripts with the other's collider; nothing while time stands still.
        private static void Collide()
        {
            List<BoxCollider> boxes = FindAll<BoxCollider>().ToList();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count && Time.timeScale > 0; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    var pair = Tuple.Create(a, b);
                    if (!a.Overlaps(b))
                        touching.Remove(pair);
                    else if (a && b && touching.Add(pair))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        if (b)
                            b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Running(bool started)
        {
            return Behaviours.ToList().Where(b => !b.destroyed && b.awoken && b.enabled && b.gameObject.active && (b.started || !started));
        }

        public static void Click(Vector2 screenPoint) { GUI.pendingClick = screenPoint; }

        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        // The controls drawn in the last frame, in drawing order.
        public static IList<GUI.Control> Controls { get { return GUI.lastFrame; } }

        public static IEnumerable<T> FindAll<T>() where T : Component
        {
            return Objects.Where(o => !o.destroyed && o.active).SelectMany(o => o.components).OfType<T>().ToList();
        }
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int loadedLevel { get; internal set; }
        public static bool isLoadingLevel { get { return Engine.IsLevelPending; } }

        public static void LoadLevel(int index) { Engine.RequestLevel(index, 0); }

        // Loads at the end of the next whole frame, so that frame still runs while the level loads.
        public static void LoadLevelAsync(int index) { Engine.RequestLevel(index, 1); }

        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 960;
    }

    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();

        public static void Log(object message) { Lines.Add(message == null ? "Null" : message.ToString()); }
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public enum KeyCode { Escape, H, S }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void EndFrame()
        {
            keysDown.Clear();
            touches = new Touch[0];
        }
    }

    public enum TextAnchor { UpperLeft, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }

    public enum TextureFormat { RGB24 }
}
