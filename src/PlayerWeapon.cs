/*
 * A hasBought flag component; GameScene adds it to both swords.
 */
using UnityEngine;

public class PlayerWeapon : MonoBehaviour {

	public bool hasBought;
}
