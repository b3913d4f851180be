// Stand-in for Unity (not Unity itself): UI components, events, the navigation agent, scene loading
// and the shadow setting.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text = ""; }
    public class Image : MonoBehaviour { public Sprite sprite; public float fillAmount = 1f; }
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.AI
{
    // No navigation mesh: while enabled it moves its object straight toward the destination.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        bool hasDestination;
        Vector3 destination;

        /// <summary>
        /// Always reports success; Unity's SetDestination returns false when the destination cannot
        /// be requested.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }
        public float remainingDistance { get { return hasDestination ? Vector3.Distance(transform.position, destination) : 0f; } }

        void Update()
        {
            float left = remainingDistance - stoppingDistance + 0.01f;
            if (!hasDestination || left <= 0f) return;
            Vector3 way = destination - transform.position;
            // Only the position moves; Unity's agent also turns its object toward its motion by
            // default.
            transform.position = transform.position + way.normalized * Math.Min(speed * Time.deltaTime, Math.Min(left, way.magnitude));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is loaded at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = sceneBuildIndex; }
    }
}

namespace UnityEngine.Rendering
{
    public enum LightShadowResolution { FromQualitySettings = -1, Low, Medium, High, VeryHigh }
}
