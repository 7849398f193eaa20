using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the queued trick names on the label one at a time; the end of the label's animation
/// calls executeNext.
/// </summary>
public class ExecuteLabels : MonoBehaviour
{
    public Text label;
    private Queue<string> queued = new Queue<string>();

    public void queueLabel(string trick)
    {
        queued.Enqueue(trick);
        if (!label.gameObject.activeSelf)
        {
            executeNext();
        }
    }

    public void executeNext()
    {
        if (queued.Count == 0)
        {
            label.gameObject.SetActive(false);
            return;
        }
        label.text = queued.Dequeue();
        label.gameObject.SetActive(true);
    }
}
