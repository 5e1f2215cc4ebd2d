// Stand-in for the Unity engine: physics as the host reports it, renderers, sound, input, saved
// preferences, UI, scenes and the event system. Nothing is drawn or heard; missing art and sound
// are blank placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float mass = 1f;

        public void AddForce(Vector2 force)
        {
            // Velocity changes at once here, while Unity applies a force during its next physics
            // step.
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// It has no shape and reports no contacts; contacts come only from SendMessage.
    /// </summary>
    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Material material;
    }

    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[2];
        public float widthMultiplier = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public int positionCount { get { return positions.Length; } set { System.Array.Resize(ref positions, value); } }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public MainModule main { get; } = new MainModule();

        public class MainModule
        {
            public MinMaxGradient startColor;
            public MinMaxCurve startSize = new MinMaxCurve(1f, 1f);
        }

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient { color = color }; }
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("AudioSource played " + clip.name); }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Unity's Animator keeps no such list; the stub records every SetTrigger name in order.
        /// </summary>
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    // Nothing is drawn, so screen points are world points.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity returns the enabled camera tagged MainCamera; the stub returns the first active
        /// Camera of any tag.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public static class Resources
    {
        /// <summary>
        /// Never null here: any path gives a blank object of that name, unlike Unity, which returns
        /// null when nothing is there.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void Save() { }
        public static void DeleteAll() { values.Clear(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name) { return new Sprite { name = name }; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static Scene active;
        public static Scene GetActiveScene() { return active; }

        // Every root object not kept by DontDestroyOnLoad goes with the old scene.
        public static void LoadScene(string sceneName)
        {
            // The old scene goes at once and no objects of the new one are made, unlike Unity,
            // which finishes the load in the next frame.
            foreach (GameObject gameObject in GameObject.all.ToArray())
                if (!gameObject.kept && gameObject.transform.parent == null) gameObject.Remove();
            active.name = sceneName;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }

        /// <summary>
        /// The UI objects that the host has placed, each with its screen rectangle.
        /// </summary>
        public readonly List<(GameObject target, Vector2 min, Vector2 max)> uiObjects = new List<(GameObject, Vector2, Vector2)>();

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            Vector2 p = eventData.position;
            foreach (var ui in uiObjects)
                if (p.x >= ui.min.x && p.x <= ui.max.x && p.y >= ui.min.y && p.y <= ui.max.y)
                    raycastResults.Add(new RaycastResult { gameObject = ui.target });
        }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
