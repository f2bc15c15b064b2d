// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation: scenes are code that builds objects (engine stub; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single = 0, Additive = 1 }

public struct Scene
{
    internal Scene(string name, int index) { this.name = name; buildIndex = index; }
    public string name { get; }
    public int buildIndex { get; }
    public bool isLoaded => name != null;
    public bool IsValid() => name != null;
    /// <summary>
    /// Every Scene value returns the same list here: all live root objects not marked to be kept,
    /// whatever scene they came from. In Unity, the list holds only the roots that belong to that
    /// scene.
    /// </summary>
    public GameObject[] GetRootGameObjects() => Engine.roots.FindAll(g => !g._dead && !g._keep).ToArray();
    public static bool operator ==(Scene a, Scene b) => a.name == b.name && a.buildIndex == b.buildIndex;
    public static bool operator !=(Scene a, Scene b) => !(a == b);
    public override bool Equals(object o) => o is Scene s && s == this;
    public override int GetHashCode() => buildIndex;
}

public static class SceneManager
{
    static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
    static readonly List<AsyncOperation> ops = new List<AsyncOperation>();
    static int pendingIndex = -1;
    static LoadSceneMode pendingMode;
    static Scene active = new Scene(null, -1);

    /// <summary>Stand-in only: appends a scene to the build list; build() creates its objects.</summary>
    public static void AddToBuild(string name, Action build) => buildList.Add((name, build));
    /// <summary>Stand-in only: empties the build list.</summary>
    public static void ClearBuild() => buildList.Clear();
    public static int sceneCountInBuildSettings => buildList.Count;
    public static Scene GetActiveScene() => active;

    static int IndexOf(string name)
    {
        int i = buildList.FindIndex(s => s.name == name);
        if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        return i;
    }
    static bool Valid(int i)
    {
        if (i >= 0 && i < buildList.Count) return true;
        Debug.LogError("Cannot load scene: Invalid scene index " + i);
        return false;
    }

    /// <summary>Outside a frame the scene loads at once; inside a frame, at the end of that frame.</summary>
    public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
    public static void LoadScene(string sceneName, LoadSceneMode mode) { int i = IndexOf(sceneName); if (i >= 0) Request(i, mode); }
    public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
    public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { if (Valid(sceneBuildIndex)) Request(sceneBuildIndex, mode); }
    static void Request(int i, LoadSceneMode mode)
    {
        if (Engine.inFrame) { pendingIndex = i; pendingMode = mode; }
        else Load(i, mode);
    }

    public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { int i = IndexOf(sceneName); return i < 0 ? null : Async(i, mode); }
    public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
    public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Valid(sceneBuildIndex) ? Async(sceneBuildIndex, mode) : null;
    static AsyncOperation Async(int i, LoadSceneMode mode) { var op = new AsyncOperation { sceneIndex = i, mode = mode }; ops.Add(op); return op; }

    static void Load(int i, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Single) Engine.Unload();
        // The loaded scene becomes the active one in both modes. In Unity, an additive load leaves
        // the active scene unchanged.
        active = new Scene(buildList[i].name, i);
        Time.levelLoadTime = Time.time;
        Engine.Build(buildList[i].build);
    }

    /// <summary>Called by the engine at the end of each frame: async loads progress 0.3 a frame up to 0.9, then load once allowed.</summary>
    internal static void EndOfFrame()
    {
        if (pendingIndex >= 0) { int i = pendingIndex; pendingIndex = -1; Load(i, pendingMode); }
        foreach (var op in ops.ToArray())
        {
            if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
            if (!op.allowSceneActivation) continue;
            ops.Remove(op);
            Load(op.sceneIndex, op.mode);
            op.Finish();
        }
    }
    internal static void ResetState() { ops.Clear(); pendingIndex = -1; active = new Scene(null, -1); }
}
