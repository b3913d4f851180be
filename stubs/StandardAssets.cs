// Replaces Unity's Standard Assets (outside code, not in this repository): only the members the game
// calls, written from those calls.
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float speedForward = 2f;
    }

    /// <summary>Each frame, while it has a target, its agent heads for the target's position.</summary>
    public class AICharacterControl : MonoBehaviour
    {
        public NavMeshAgent agent;
        public Transform target;

        void Awake() { agent = GetComponent<NavMeshAgent>(); }

        void Update()
        {
            if (target != null) agent.SetDestination(target.position);
        }
    }
}

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public float m_MoveSpeed = 3f;
    }
}
