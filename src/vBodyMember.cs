/*
 * Links a named body-part transform to its melee attack object; SetActiveDamage passes the on or
 * off state through.
 */
using UnityEngine;

[System.Serializable]
public class vBodyMember
{
    public Transform transform;
    public string bodyPart;
    public vMeleeAttackObject attackObject;
    public bool isHuman;
    public void SetActiveDamage(bool active)
    {
        attackObject.SetActiveDamage(active);
    }
}
