using UnityEngine;
using Invector.CharacterController;

/// <summary>
/// The hero's own state beside its controller: armour bought and the sword objects, [0] LightSword
/// and [1] HeavySword, each named as the shop sells it.
/// </summary>
public class PlayerScript : MonoBehaviour {

	public vThirdPersonController vtdc;
	public bool hasArmor;
	public GameObject[] MeleeWeapons;
}
