/*
 * Sits on an enemy's fist or weapon collider and damages the player through CustomDamage only when
 * the touched object's tag is listed in HitObjectTags, the owning EnemyAI_Alternate is mid-swing,
 * the player's health is above zero and this collider's type matches the enemy's attack type.
 */
using UnityEngine;
using System.Collections.Generic;
using Invector.CharacterController;

public class HitCheck : MonoBehaviour {

	public enum AttackType
	{
		Hand2Hand, MeleeWeapon
	}

	public AttackType Attack_Type;
	public float Weapon_ReHit_Time;
	public float Weapon_Attack_Range;
	public string[] MeleeWeapon_Animation;
	public bool hasWeapon;
	public EnemyAI_Alternate eai;
	public List<string> HitObjectTags;
	public int damage;
	
	void Start () {
		
	}

	void OnTriggerEnter(Collider col)
	{
		if (HitObjectTags.Contains(col.gameObject.tag))
		{
			if (eai)
			{
				if (eai.hitting)
				{
					// Any object whose tag is in HitObjectTags must carry a vThirdPersonMotor.
					if (col.GetComponent<vThirdPersonMotor>().currentHealth > 0)
					{
						if (eai.Current_Attack_Type == EnemyAI_Alternate.ATTACK_TYPE.HandToHand)
						{
							if (Attack_Type == AttackType.Hand2Hand)
							{
								col.GetComponent<vThirdPersonMotor>().CustomDamage(damage,true);
								// Clearing hitting limits each swing to one hit.
								eai.hitting = false;
							}
						}
						else if (eai.Current_Attack_Type == EnemyAI_Alternate.ATTACK_TYPE.MeleeWeapon)
						{
							if (Attack_Type == AttackType.MeleeWeapon)
							{
								col.GetComponent<vThirdPersonMotor>().CustomDamage(damage,true);
								eai.hitting = false;
							}
						}
					}
				}
			}
		}
	}

}
