// Stand-in for the Unity engine: scene loading, with builders that the host registers in place of scene files.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "", pending;

        /// <summary>Stand-in only: what builds the named scene's objects when it is loaded.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        /// <summary>At the end of the frame every object is destroyed and the scene's builder runs.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void Apply()
        {
            string name = pending;
            pending = null;
            if (name == null)
                return;
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            Engine.Clear();
            active = name;
            build();
        }
    }
}
