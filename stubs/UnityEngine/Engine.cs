// Stand-in for the Unity engine's player loop (not Unity's code): the shown scene's objects, the frame that calls
// the scripts' Awake, Start, Update and other messages by name, the Animator clips, and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The host builds the objects of the scene with this index (new GameObjects join the scene).
        public static Action<int> BuildScene;
        public static readonly List<GameObject> Roots = new List<GameObject>();
        internal static int PendingScene = -1;

        public static IEnumerable<GameObject> Objects(bool shownOnly) => Roots.ToList().SelectMany(root => Walk(root, shownOnly));

        static IEnumerable<GameObject> Walk(GameObject gameObject, bool shownOnly) =>
            shownOnly && !gameObject.activeSelf
                ? Enumerable.Empty<GameObject>()
                : gameObject.transform.ToList().SelectMany(child => Walk(child.gameObject, shownOnly)).Prepend(gameObject);

        static List<T> Shown<T>() => Objects(true).SelectMany(gameObject => gameObject.components).OfType<T>().ToList();

        public static void Send(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        // A message to every shown behaviour, as OnApplicationPause and OnApplicationQuit are sent.
        public static void SendToAll(string method, params object[] args)
        {
            foreach (var behaviour in Shown<MonoBehaviour>())
            {
                Send(behaviour, method, args);
            }
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = Shown<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
            {
                Send(behaviour, "Update");
            }
            foreach (var animator in Objects(false).SelectMany(gameObject => gameObject.components).OfType<Animator>().ToList())
            {
                animator.Advance(deltaTime);
            }
            if (PendingScene >= 0)
            {
                Roots.Clear();
                BuildScene(PendingScene);
                PendingScene = -1;
                SendToAll("Awake");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is replaced at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.PendingScene = sceneBuildIndex;
    }
}
