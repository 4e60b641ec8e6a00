/*
 * Persistent player character, moved by raw input each physics step while alive and controllable.
 * It keeps gold, experience, gender and armour level for GameManager and cuts incoming damage by
 * armour. It redraws the health bar after damage, level-up and respawn, and on death waits one
 * second before showing the death menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : Mover
{

    private static Player instance;

    public int armourLevel;
    /// <summary>
    /// Damage reduction per armour level; armourLevel indexes it, so it must stay within 0..5.
    /// </summary>
    public int[] armourDefence = {0, 1, 4, 6, 10, 14};

    public SpriteRenderer playerSprite;
    public Animator anim;
    public int gold;
    public int experience;
    public int gender;

    public bool isAlive = true;
    public bool canBeControlled;
    /// <summary>
    /// True while GameManager.LoadGame replays level-ups, so OnLevelUp skips its sound and text.
    /// </summary>
    public bool isLoaded;


    private void Awake()
    {
        if (Player.instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Player.instance = this;
        DontDestroyOnLoad(gameObject);
    } 

    protected override void Start()
    {
        base.Start();
        playerSprite = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");
        if (isAlive)
        {
            UpdateMotor(new Vector3(horizontal, vertical, 0));
        }
        // Sent every step so the Animator's gender parameter follows changes from character
        // selection or loading.
        anim.SetInteger("gender", gender);
    } 


    #region PlayerMovement

    protected override void UpdateMotor(Vector3 input)
    {

        if (canBeControlled)
        {
            base.UpdateMotor(input);
            // moveDelta includes knockback, so being pushed also counts as running and plays the
            // step sound.
            if (moveDelta != Vector3.zero)
            {
                anim.SetBool("isRunning", true);
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
            }
            else
            {
                anim.SetBool("isRunning", false);
                if (GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Stop();
                }
            }
        }
    }

    #endregion

    #region Player XP and health recovery



    public void OnLevelUp()
    {
        // Two more max HP is one more heart on the health bar, and health is refilled.
        maxHP += 2;
        HP = maxHP;
        if (isLoaded == false)
        {
            AudioManager.instance.Play("sound_lvlup");
            GameManager.instance.showText("+Уровень", 32, Color.magenta, transform.position, Vector3.up * 50, 1.0f);
        }
        GameManager.instance.healthBar.DrawHearts();
    }

    protected override void RecieveDamage(Damage dmg)
    {
        if (isAlive && canBeControlled)
        {
            // The hurt animation plays only outside the immunity window kept by lastImmune and
            // immuneTime.
            if (Time.time - lastImmune > immuneTime)
            {
                anim.SetTrigger("getHurt");
            } 
            // Armour subtracts a flat amount with a floor of 1: at armourLevel 2 (defence 4) a hit
            // of 10 becomes 6 and a hit of 3 becomes 1.
            if (dmg.damageAmount - armourDefence[armourLevel] >= 1)
            {
                dmg.damageAmount = dmg.damageAmount - armourDefence[armourLevel];
            }
            else
            {
                dmg.damageAmount = 1;
            }
            base.RecieveDamage(dmg);
            GameManager.instance.healthBar.DrawHearts();
        }
    }
    #endregion

    #region Player upgrades
    public void UpgradeArmour()
    {
        armourLevel++;
    }
    #endregion

    #region Player respawn
    protected override void Death()
    {
        // isAlive makes this run once; the one-second Invoke leaves time for the death animation.
        if (isAlive)
        {
            isAlive = false;
            canBeControlled = false;
            AudioManager.instance.Play("sound_death");
            anim.SetTrigger("death");
            Invoke("ShowDeathScreen", 1f);
        }
    }

    private void ShowDeathScreen()
    {
        GameManager.instance.deathMenu.GetComponent<Canvas>().enabled = true;
    }

    public void Respawn()
    {
        isAlive = true;
        canBeControlled = true;
        HP = maxHP;
        // Restarting lastImmune opens a fresh immunity window right after respawning.
        lastImmune = Time.time;
        knockBackDirection = Vector3.zero;
        GameManager.instance.healthBar.DrawHearts();
        anim.SetTrigger("spawn");
    }

    #endregion
}
