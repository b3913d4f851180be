/*
 * Holds hand-to-hand settings; Hand2Hand_Attack_Speed is the wait in seconds before each punch.
 */
using UnityEngine;

public class HandToHandCombat : MonoBehaviour {

	public float Hand2Hand_AttackRange;
	public float Hand2Hand_Attack_Speed = 3f;
}
