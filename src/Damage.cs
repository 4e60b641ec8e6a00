using UnityEngine;

/// <summary>
/// A value type: Player.RecieveDamage edits its own copy and the sender's value is unchanged.
/// </summary>
public struct Damage
{
    public Vector3 origin; //точка источника урона
    public int damageAmount; //количество урона
    public float knockBack; //сила отбрасывания
}
