using UnityEngine;

public class Fighter : MonoBehaviour
{
    public int HP = 10;
    public int maxHP = 10;

    // окно неуязвимости после удара
    public float immuneTime = 1.0f;
    protected float lastImmune;

    // отбрасывание
    public Vector3 knockBackDirection;
    public float knockBackRecoverySpeed = 0.2f;

    /// <summary>
    /// Inside the immunity window a hit does nothing; otherwise it opens a new window, takes the
    /// damage off HP and pushes the fighter away from the damage's origin.
    /// </summary>
    protected virtual void RecieveDamage(Damage dmg)
    {
        if (Time.time - lastImmune > immuneTime)
        {
            lastImmune = Time.time;
            HP -= dmg.damageAmount;
            knockBackDirection = (transform.position - dmg.origin).normalized * dmg.knockBack;

            if (HP <= 0)
            {
                Death();
            }
        }
    } //получение урона

    /// <summary>
    /// Any fighter but the player is an enemy: it is remembered as died and removed.
    /// </summary>
    protected virtual void Death()
    {
        GameGlobalController.instance.diedEnemies.Add(name);
        Destroy(gameObject);
    } //смерть врага
}
