// Stand-in for Unity's UnityEngine.SceneManagement: the host registers the code that builds each
// scene of the build; a load unloads everything and builds the scene at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builds = new Dictionary<int, Action>();
        static int active = -1, requested = -1;

        // Host: the code that builds the scene of this build index and sets its fields.
        public static void Register(int buildIndex, Action build) => builds[buildIndex] = build;

        public static void LoadScene(int buildIndex) => requested = buildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        // Wakes the active objects once the whole scene is built.
        internal static void LoadRequested()
        {
            if (requested < 0) return;
            PlayerLoop.Unload();
            active = requested;
            requested = -1;
            builds[active]();
            foreach (var g in GameObject.live.Where(g => g.activeSelf).ToList()) g.Wake();
        }
    }
}
