// Stand-in for Unity's runtime services: Time, Input (fed by the host), Debug (prints),
// Resources (files under the build's Resources folder), JsonUtility, Application, SceneManager,
// Camera, Animator and the sound and sprite components (no sound and no pixels).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => PlayerLoop.frameTime;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { time += dt; timeSinceLevelLoad += dt; deltaTime = dt; frameCount++; }
        internal static void Reset() { time = timeSinceLevelLoad = deltaTime = 0; frameCount = 0; }
    }

    public enum KeyCode { None, Space, Return, Escape, A, B, D, J, K, L, S, W, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseDown;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>The project's one button, "Jump", is the space bar.</summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && down.Contains(KeyCode.Space);

        // The host's side: what the player does before the next frame.
        public static void Tap() => mouseDown = true;
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown = false; }
        internal static void Reset() { EndFrame(); held.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    /// <summary>Loads from the Resources folder beside the build: data as .json or .txt, art and sound as placeholders.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue(typeof(T).Name + path, out var cached)) return cached as T;
            var file = Path.Combine(root, path);
            var dir = Path.GetDirectoryName(file);
            var match = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            if (match == null) return null;
            Object asset;
            if (typeof(T) == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(match));
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T))) asset = (Object)JsonUtility.FromJson(File.ReadAllText(match), typeof(T));
            else asset = (Object)Activator.CreateInstance(typeof(T));
            asset.name = Path.GetFileName(path);
            loaded[typeof(T).Name + path] = asset;
            return (T)asset;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        /// <summary>
        /// Public properties are filled as well as fields, whereas Unity's JsonUtility fills only
        /// serializable fields.
        /// </summary>
        public static object FromJson(string json, Type type) => JsonSerializer.Deserialize(json, type, options);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// This can be set here, so the host chooses the value, whereas Unity's
        /// internetReachability is read-only and reports the device's network.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// This only sets quitRequested and logs, whereas Unity closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public class Camera : Behaviour
    {
        public float aspect = 16f / 9f;
        public float orthographicSize = 5f;
        /// <summary>
        /// This returns any camera found, whereas Unity's main is the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        /// <summary>
        /// This treats the camera as orthographic and unrotated and adds p.z to the camera's z,
        /// whereas Unity also handles perspective and rotated cameras.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name, tag;
        public bool IsName(string stateName) => name == stateName;
        public bool IsTag(string stateTag) => tag == stateTag;
    }

    /// <summary>Holds parameters, layer weights and the state last played on each layer; no clips run.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>The controller's data: the tag of each state.</summary>
        public Dictionary<string, string> stateTags = new Dictionary<string, string>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, float> weights = new Dictionary<int, float>();
        Dictionary<int, string> states = new Dictionary<int, string>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out var w) ? w : layer == 0 ? 1f : 0f;
        /// <summary>
        /// A layer of -1 writes to layer 0, whereas in Unity it plays the first state with that
        /// name on any layer.
        /// </summary>
        public void Play(string stateName, int layer = -1) => states[Math.Max(layer, 0)] = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            // Before any Play the state name is empty, whereas Unity reports the layer's default
            // state.
            var name = states.TryGetValue(layer, out var s) ? s : "";
            return new AnimatorStateInfo { name = name, tag = stateTags.TryGetValue(name, out var t) ? t : "" };
        }
        internal override void OnCloned()
        {
            parameters = new Dictionary<string, object>(parameters);
            weights = new Dictionary<int, float>(weights);
            states = new Dictionary<int, string>(states);
        }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, since no clip runs to its end here, whereas in Unity it
        /// turns false when the clip finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip oneShot) { }
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// Loads a scene at the start of the next frame: every object not kept by DontDestroyOnLoad
    /// goes, then sceneLoaded is raised, where the host builds the scene's objects.
    /// </summary>
    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        static Scene active;
        static (string name, AsyncOperation op)? pending;

        public static Scene GetActiveScene() => active;
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending = (sceneName, op);
            return op;
        }

        internal static void Process()
        {
            if (pending == null) return;
            var (name, op) = pending.Value;
            pending = null;
            foreach (var go in PlayerLoop.all.ToArray())
                if (go.transform.parent == null && !go.persistent) PlayerLoop.Kill(go);
            active = new Scene { name = name };
            Time.timeSinceLevelLoad = 0;
            PlayerLoop.Build(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
            op.isDone = true;
        }
        internal static void Reset() { pending = null; active = default; }
    }
}
