using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// On the HQ radio: receives the instruction IDs that GHQCommunication sends all at once and shows
/// them one at a time, each for showTime seconds of game time.
/// </summary>
public class InstructionsManager : MonoBehaviour
{
    public Text instructionText;
    public float showTime = 3f;

    Queue<string> queue = new Queue<string>();
    bool showing;
    bool paused;

    public void ShowInstruction(string id)
    {
        queue.Enqueue(id);
        if (!showing)
        {
            Next();
        }
    }

    void Next()
    {
        showing = queue.Count > 0;
        if (showing)
        {
            instructionText.text = queue.Dequeue();
            Invoke("Next", showTime);
        }
        instructionText.gameObject.SetActive(showing && !paused);
    }

    public void StopInstructions()
    {
        CancelInvoke("Next");
        queue.Clear();
        Next();
    }

    public void GamePaused(bool paused)
    {
        this.paused = paused;
        instructionText.gameObject.SetActive(showing && !paused);
    }
}
