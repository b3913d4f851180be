/*
 * A serializable UnityEvent carrying a vHitInfo, so hit listeners can be wired in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class vOnHitEvent : UnityEvent<vHitInfo>
{ }
