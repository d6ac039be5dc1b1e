// Stand-in for the Unity engine: scenes, registered by the start as name -> builder, loaded by SceneManager.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string scene;
        internal int frames;
        internal bool done;
        internal float loadProgress;

        public bool isDone => done;

        public float progress => loadProgress;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;

        public string name => sceneName;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static string active = "";
        static string pending;

        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { sceneName = active };
        }

        // at the end of the current frame; outside the frame loop at once
        public static void LoadScene(string sceneName)
        {
            if (Engine.inStep)
                pending = sceneName;
            else
                Load(sceneName);
        }

        // completes over the next frames: progress goes up to 0.9, then the scene loads and isDone is true
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            loading.Add(op);
            return op;
        }

        internal static void EndOfFrame()
        {
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Load(name);
            }
            foreach (AsyncOperation op in loading.ToArray())
            {
                op.frames++;
                if (op.frames < 3)
                    op.loadProgress = 0.45f * op.frames;
                else
                {
                    loading.Remove(op);
                    Load(op.scene);
                    op.loadProgress = 1f;
                    op.done = true;
                }
            }
        }

        // the old scene's objects go (not DontDestroyOnLoad ones); objects the builder makes get Awake/OnEnable after it
        static void Load(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            Engine.UnloadScene();
            active = sceneName;
            Engine.suspend++;
            try
            {
                build();
            }
            finally
            {
                Engine.suspend--;
            }
            Engine.SyncAll();
        }

        internal static void Clear()
        {
            builders.Clear();
            loading.Clear();
            active = "";
            pending = null;
        }
    }
}
