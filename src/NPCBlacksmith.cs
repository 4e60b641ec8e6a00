/*
 * Same collision rules as NPC, but after starting the dialogue it also raises DialogueManager's
 * isBlackSmith flag.
 */
using UnityEngine;

public class NPCBlacksmith : NPC
{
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
            DialogueManager.instance.isBlackSmith=true;
        }
    } 
}
