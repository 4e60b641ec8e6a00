/*
 * The player's weapon: Z starts a swing animation and sound, limited by a cooldown. Any collider
 * it touches that is tagged Fighter and not named Player gets damage for the current weapon level,
 * and the level also picks the sprite from GameManager.weaponSprites.
 */
using UnityEngine;

public class Weapon : Collidable
{
    public int[] damagePoint = { 1, 3, 5, 10, 15, 25};
    public float knockBack = 2f;

    public int weaponLevel = 0;
    private SpriteRenderer spriteRenderer;
    private Animator anim;


    private float lastSwing;
    /// <summary>
    /// Swings are at least 0.75 s apart: after a swing at 2.0 s the next one is accepted only after
    /// 2.75 s.
    /// </summary>
    private float coolDown = 0.75f;


    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Z))
        {
            if (GameManager.instance.player.isAlive && GameManager.instance.player.canBeControlled && Time.time - lastSwing > coolDown)
            {
                lastSwing = Time.time;
                GetComponent<AudioSource>().Play();
                anim.SetTrigger("Swing");
            }
        }
    }

    protected override void OnCollide(Collider2D coll)
    {
        // Damage goes by SendMessage to the target's RecieveDamage(Damage); damagePoint gives 1 at
        // level 0 and 25 at level 5.
        if (coll.tag == "Fighter" && coll.name != "Player")
        {
            Damage dmg = new Damage
            {
                damageAmount = damagePoint[weaponLevel],
                origin = transform.position,
                knockBack = knockBack
            };
            coll.SendMessage("RecieveDamage", dmg);
        }
    }

    /// <summary>
    /// Both weaponSprites and damagePoint need an entry for the new level.
    /// </summary>
    public void UpgradeWeapon()
    {
        weaponLevel++;
        spriteRenderer.sprite = GameManager.instance.weaponSprites[weaponLevel];
    }

    public void SetWeaponLevel(int level)
    {
        weaponLevel = level;
        spriteRenderer.sprite = GameManager.instance.weaponSprites[weaponLevel];
    }
}
