/*
 * A serializable pairing of a weapon's 2D rigidbody with its anchor transform, so both can be set
 * in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class WeaponProp
{
    public Rigidbody2D weapon;
    public Transform anchor;
}
