// Replaces the Invector third-person template (outside code, not in this repository): only the
// members the game calls, written from those calls.
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;

namespace Invector.CharacterController
{
    public class vThirdPersonMotor : MonoBehaviour
    {
        public float currentHealth = 100f;
        public float currentArmor;
        public float currentThirst;
        public float staminaRecovery = 1f;
        public bool freeWalkByDefault;
        public bool isCrouching;

        /// <summary>The armour takes the damage first; the rest lowers the health, not below 0.</summary>
        public void CustomDamage(int damage, bool hitReaction = true)
        {
            float onArmor = System.Math.Min(currentArmor, damage);
            currentArmor -= onArmor;
            currentHealth = System.Math.Max(0f, currentHealth - (damage - onArmor));
        }
    }

    public class vThirdPersonController : vThirdPersonMotor { }

    public class vHUDController : MonoBehaviour
    {
        public Image ArmorFill;
        public Image ThirstFill;
    }
}

public class vPoint : MonoBehaviour
{
    public Vector3 position { get { return transform.position; } }
}

public class vHitInfo { }

public class vMeleeAttackObject : MonoBehaviour
{
    public bool damageActive;
    public void SetActiveDamage(bool value) { damageActive = value; }
}
