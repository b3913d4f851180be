/*
 * Keeps the melee weapons found by EnemyAI_Alternate.InitializeWeapons and equips one, switching
 * the enemy's attack type to MeleeWeapon.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeleeWeapons : MonoBehaviour {

	private EnemyAI_Alternate eai;

	public List<HitCheck> AvailableMeleeWeapon;
	public HitCheck Current_Equipped_Weapon;

	void Awake()
	{
		eai = GetComponent<EnemyAI_Alternate> ();
	}

	public void EquipMeleeWeapon(){
		if (eai.Current_Attack_Type != EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon) {
			eai.Current_Attack_Type = EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon;
		}


		// The loop does not stop at the first match: every weapon with hasWeapon is activated, and
		// the last one stays equipped and sets the stopping distance.
		for (int i = 0; i < AvailableMeleeWeapon.Count; i++) {
			if (AvailableMeleeWeapon[i].hasWeapon) {
				Current_Equipped_Weapon = AvailableMeleeWeapon[i];
				Current_Equipped_Weapon.gameObject.SetActive (true);

				eai.nma.stoppingDistance = Current_Equipped_Weapon.Weapon_Attack_Range;
			}
		}

	}

}
