// Stand-in for UnityEngine.SceneManagement.SceneManager and AsyncOperation: scenes are the host's
// description files <ScenesFolder>/<buildIndex>.scene; loading one replaces every root object that is not
// DontDestroyOnLoad with the new scene's roots. LoadSceneAsync rises to 0.9 over a few frames and waits
// there while allowSceneActivation is false. sceneLoaded is raised once the new roots are in.
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int m_scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static int s_active = -1;
        static readonly List<AsyncOperation> s_pending = new List<AsyncOperation>();

        /// <summary>Host: the folder of the scene description files.</summary>
        public static string ScenesFolder { get; set; } = "";

        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation { m_scene = sceneBuildIndex };
            s_pending.Add(op);
            return op;
        }

        /// <summary>Host: loads a scene file now (build index or a tool scene's name).</summary>
        public static void LoadSceneNow(string name)
        {
            string file = Path.Combine(ScenesFolder, name + ".scene");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no " + file);
                return;
            }
            EngineHost.DestroySceneRoots();
            int index;
            s_active = int.TryParse(name, out index) ? index : -1;
            Debug.Log("Loading scene " + name);
            Descriptions.LoadScene(File.ReadAllText(file), file);
            sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        }

        // Each frame: the first pending load advances; it activates at 0.9 when allowed.
        internal static void Tick()
        {
            if (s_pending.Count == 0) return;
            AsyncOperation op = s_pending[0];
            if (op.progress < 0.9f)
            {
                op.progress = Mathf.Min(op.progress + 0.3f, 0.9f);
                return;
            }
            if (!op.allowSceneActivation) return;
            s_pending.RemoveAt(0);
            LoadSceneNow(op.m_scene.ToString());
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
