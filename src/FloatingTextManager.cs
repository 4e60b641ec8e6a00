/*
 * Pools on-screen texts. Show takes the first hidden text in the list, or instantiates a new one
 * from the prefab under the container, then sets its content, place, motion and duration and
 * starts its timer. Each Update moves every shown text and hides it once its time is up, leaving
 * it in the list to be reused by a later Show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FloatingTextManager : MonoBehaviour
{
    public GameObject textContainer;
    public GameObject textPrefab;

    private List<FloatingText> floatingTexts = new List<FloatingText>();

    private void Update()
    {
        foreach (FloatingText txt in floatingTexts)
        {
            txt.UpdateFloatingText();
        }
    }

    public void Show(string msg, int fontSize, Color color, Vector3 position, Vector3 motion, float duration)
    {
        FloatingText floatingText = GetFloatingText();

        floatingText.txt.text = msg;
        floatingText.txt.fontSize = fontSize;
        floatingText.txt.color = color;
        floatingText.go.transform.position = position;
        floatingText.motion = motion;
        floatingText.duration = duration;

        floatingText.Show();
    } //показ текста

    /// <summary>
    /// A hidden text is reused; a new one is made from the prefab only when all are shown.
    /// </summary>
    private FloatingText GetFloatingText()
    {
        // Find returns the first hidden text in list order, or null when every text is shown or
        // the list is empty.
        FloatingText txt = floatingTexts.Find(t => !t.active);

        if (txt == null)
        {
            txt = new FloatingText();
            txt.go = Instantiate(textPrefab);
            txt.go.transform.SetParent(textContainer.transform);
            txt.txt = txt.go.GetComponent<Text>();
            floatingTexts.Add(txt);
        }

        return txt;
    }
}

public class FloatingText
{
    public bool active;
    public GameObject go;
    public Text txt;
    public Vector3 motion;
    public float duration;
    public float lastShown;

    public void Show()
    {
        active = true;
        lastShown = Time.time;
        go.SetActive(active);
    }

    public void Hide()
    {
        active = false;
        go.SetActive(active);
    }

    public void UpdateFloatingText()
    {
        if (!active)
        {
            return;
        }

        // Strictly greater: a text shown at time 2 with duration 1 hides on the first frame after
        // time 3, and it still moves on that frame.
        if (Time.time - lastShown > duration)
        {
            Hide();
        }

        // Motion is in units per second. For example, (0, 30, 0) over a 0.02 s frame moves the
        // text 0.6 units.
        go.transform.position += motion * Time.deltaTime;
    }
}
