// Stand-in for Unity (not Unity itself): time, animation, physics, audio, rendering settings,
// saved preferences and the other engine services that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, real;
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)real; } }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal double resumeAt;
        internal bool realtime, stopped;
        internal int frame;
    }

    public enum HumanBodyBones { Chest }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }

    // Keeps its parameters; a trigger stays set (GetBool reads it) until it is set false.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public string state;

        float Get(string n) { float v; return parameters.TryGetValue(n, out v) ? v : 0f; }
        public void SetBool(string n, bool value) { parameters[n] = value ? 1f : 0f; }
        public bool GetBool(string n) { return Get(n) != 0f; }
        public void SetInteger(string n, int value) { parameters[n] = value; }
        public int GetInteger(string n) { return (int)Get(n); }
        public void SetFloat(string n, float value) { parameters[n] = value; }
        public float GetFloat(string n) { return Get(n); }
        public void SetTrigger(string n)
        {
            parameters[n] = 1f;
            // Setting any trigger at once calls OnStateMachineEnter on every listed behaviour,
            // with a path hash of 0; Unity calls it only when a transition enters a state machine
            // during the animator's update.
            foreach (var b in behaviours) b.OnStateMachineEnter(this, 0);
        }
        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// Returns the first descendant, inactive ones included, whose name equals the enum name
        /// (such as "Chest"); Unity maps bones through the humanoid avatar instead.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones bone) { return GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == bone.ToString()); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Box { get { return Vector3.zero; } }
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 Box { get { return size; } } }
    public class SphereCollider : Collider { public float radius = 0.5f; internal override Vector3 Box { get { return Vector3.one * (2 * radius); } } }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 Box { get { return new Vector3(2 * radius, height, 2 * radius); } }
    }
    public class Collision { }
    public class Rigidbody : Component { public bool isKinematic; }

    public struct RaycastHit { public Collider collider; }

    public static class Physics
    {
        // Each collider counts as the box of its centre and size (or radius and height), turned
        // with its object.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (var o in Host.objects.Where(o => o.activeInHierarchy))
                foreach (var c in o.GetComponents<Collider>())
                {
                    // Triggers are always skipped, while Unity's linecast hits them by default.
                    if (!c.enabled || c.isTrigger) continue;
                    Quaternion inv = Quaternion.Inverse(c.transform.rotation);
                    Vector3 a = inv * (start - c.transform.position) - c.center, d = inv * (end - c.transform.position) - c.center - a;
                    float enter = 0f, leave = 1f;
                    bool inside = true;
                    for (int i = 0; i < 3; i++)
                    {
                        // The box ignores the object's scale, while Unity sizes colliders by their
                        // transform's scale.
                        float h = c.Box[i] / 2;
                        inside &= Math.Abs(a[i]) <= h;
                        if (Math.Abs(d[i]) < 1e-6f) { if (Math.Abs(a[i]) > h) leave = -1f; continue; }
                        float t1 = (-h - a[i]) / d[i], t2 = (h - a[i]) / d[i];
                        enter = Math.Max(enter, Math.Min(t1, t2));
                        leave = Math.Min(leave, Math.Max(t1, t2));
                    }
                    if (!inside && enter <= leave && enter < nearest)
                    {
                        nearest = enter;
                        hitInfo.collider = c;
                    }
                }
            return hitInfo.collider != null;
        }
    }

    public class Light : Behaviour { public LightShadowResolution shadowResolution; }
    public class Camera : Behaviour { public Color backgroundColor; }
    public class AudioListener : Behaviour { }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    // Plays nothing: a sound counts as playing from Play or PlayOneShot until Stop.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Replaces clip here, while Unity's PlayOneShot leaves clip unchanged.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { clip = oneShot; isPlaying = true; }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class SpriteRenderer : Component { public Sprite sprite; }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Host.loadedLevel; } }
        /// <summary>
        /// Opens nothing: the address only goes to the console.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
    }

    /// <summary>
    /// Does nothing and returns nothing, where Unity returns an AsyncOperation.
    /// </summary>
    public static class Resources { public static void UnloadUnusedAssets() { } }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message)
        {
            Host.errors.Add(message.ToString());
            Console.WriteLine("Error: " + message);
        }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
}
