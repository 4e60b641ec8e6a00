using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the dialogue box's Canvas. A dialogue that NPCBlacksmith marked with isBlackSmith opens
/// the blacksmith's upgrade menu when it ends.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public static DialogueManager instance;
    public Text nameText;
    public Text dialogueText;
    public GameObject blacksmithMenu;
    public bool isBlackSmith;

    private Queue<string> sentences = new Queue<string>();

    private void Awake()
    {
        if (DialogueManager.instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DialogueManager.instance = this;
    }

    public void StartDialogue(Dialogue dialogue)
    {
        GetComponent<Canvas>().enabled = true;
        nameText.text = dialogue.name;

        // Lines left over from an unfinished dialogue are dropped.
        sentences.Clear();
        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        // With no sentences, this closes the box at once.
        DisplayNextSentence();
    } //начало диалога

    public void DisplayNextSentence()
    {
        // The call after the last sentence closes the box.
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        dialogueText.text = sentences.Dequeue();
    } //следующая реплика

    private void EndDialogue()
    {
        GetComponent<Canvas>().enabled = false;

        if (isBlackSmith)
        {
            blacksmithMenu.GetComponent<Canvas>().enabled = true;
            // The flag is cleared so that only the dialogue that set it opens the menu.
            isBlackSmith = false;
        }
    } //конец диалога
}
