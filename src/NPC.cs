/*
 * Talking character: its sprite shows only while colliding with an object named Player, and
 * pressing C during such a collision starts its dialogue.
 */
using UnityEngine;


public class NPC : Collidable
{
    public Dialogue dialogue;

    protected SpriteRenderer sprite;

    protected override void Start()
    {
        base.Start();
        sprite = GetComponent<SpriteRenderer>();
    }

    protected override void OnCollide(Collider2D coll)
    {
        if (coll.name == "Player")
        {
            sprite.enabled = true;
        }
        else
        {
            sprite.enabled = false;
        }

        if (coll.name == "Player" && Input.GetKeyDown(KeyCode.C))
        {
            DialogueManager.instance.StartDialogue(dialogue);
        }
    }
}
