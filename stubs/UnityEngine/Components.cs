// Stand-in for Unity's built-in components and services (UnityEngine): camera, screen, time,
// input, sprites and renderers, 2D colliders and point raycasts, audio, log, application,
// PlayerPrefs and Social (sign-in stand-in: the local player signs in at once).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so nothing adds the required component, unlike Unity, which adds it
        /// along with this component.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order) { }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Takes the first enabled camera and ignores tags, unlike Unity, which returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size that the host may set, not the device's screen as in Unity.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Time
    {
        public static float time => Engine.frame * Engine.FRAME_TIME;
        /// <summary>
        /// Every frame lasts the same fixed time, so time and deltaTime never follow the real frame
        /// rate as they do in Unity.
        /// </summary>
        public static float deltaTime => Engine.FRAME_TIME;
    }

    public enum KeyCode
    {
        None, Escape
    }

    public enum TouchPhase
    {
        Began, Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// Mouse button 0 and keys, each down or up for one frame as the host sets them; no touches.
    /// </summary>
    public static class Input
    {
        internal static bool mouseDown;
        internal static bool mouseUp;
        internal static KeyCode keyDown;

        public static Vector3 mousePosition { get; internal set; }

        public static Touch[] touches => new Touch[0];

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        public static bool GetKeyDown(KeyCode key) => key == keyDown;

        internal static void clear()
        {
            mouseDown = false;
            mouseUp = false;
            keyDown = KeyCode.None;
        }
    }

    /// <summary>
    /// Blank art: only a size in world units.
    /// </summary>
    public class Sprite : Object
    {
        public Vector2 size = Vector2.one;
    }

    public abstract class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;

        protected abstract Vector2 rawSize { get; }

        /// <summary>
        /// The raw size times the object's scale, centred on it, whether shown or not.
        /// </summary>
        public Bounds bounds => Bounds.scaledAround(transform, rawSize);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        protected override Vector2 rawSize => sprite is null ? Vector2.zero : sprite.size;
    }

    public class MeshRenderer : Renderer
    {
        /// <summary>
        /// The mesh's size, given by the scene.
        /// </summary>
        public Vector2 meshSize = Vector2.one;

        protected override Vector2 rawSize => meshSize;
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds => Bounds.scaledAround(transform, size);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Every call in the game is a point test: the first enabled collider on an active object
        /// in the layer mask whose bounds hold the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Direction and distance are ignored, and the first match in component order wins, not
            // the nearest hit along the ray as in Unity.
            foreach (Component c in Engine.components)
            {
                if (c is Collider2D collider && collider.isEnabled && !c.destroyed && c.gameObject.activeInHierarchy
                    && (layerMask & (1 << c.gameObject.layer)) != 0 && collider.bounds.contains(origin))
                {
                    return new RaycastHit2D { collider = collider };
                }
            }
            return new RaycastHit2D();
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Plays nothing, since the call is accepted and dropped, unlike Unity, which plays the
        /// clip.
        /// </summary>
        public void Play() { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.print("log: " + message);

        public static void LogWarning(object message) => Engine.print("warning: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the address, where Unity would open it.
        /// </summary>
        public static void OpenURL(string url) => Engine.print("open url: " + url);

        public static void Quit()
        {
            Engine.print("quit");
            Engine.quit = true;
        }
    }

    /// <summary>
    /// Kept as key=value lines in playerprefs.txt in the current directory, written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FILE = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> all
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FILE))
                    {
                        foreach (string line in File.ReadAllLines(FILE))
                        {
                            string[] pair = line.Split('=', 2);
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            all.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            all.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value) => all[key] = value.ToString(CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => all[key] = value.ToString("R", CultureInfo.InvariantCulture);

        public static void Save() => File.WriteAllLines(FILE, all.Select(pair => pair.Key + "=" + pair.Value));

        internal static void reset() => values = null;
    }

    public class LocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Engine.print("signed in");
            callback(true);
        }
    }

    public static class Social
    {
        static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static LocalUser localUser { get; private set; } = new LocalUser();

        /// <summary>
        /// Keeps the highest score for each board.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            boards[board] = Math.Max(score, boards.TryGetValue(board, out long best) ? best : score);
            Engine.print("score reported: " + board + " " + score);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievement, double progress, Action<bool> callback)
        {
            Engine.print("progress reported: " + achievement + " " + progress);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Engine.print("leaderboard:" + string.Concat(boards.Select(pair => " " + pair.Key + "=" + pair.Value)));
        }

        internal static void reset()
        {
            boards.Clear();
            localUser = new LocalUser();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>
    /// The load happens at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.loadScene(sceneName);

        public static void LoadScene(int sceneBuildIndex) => Engine.loadScene(sceneBuildIndex);

        public static Scene GetActiveScene() => Engine.activeScene;
    }
}
