using UnityEngine;

/// <summary>
/// Sits on the object tagged TrickBlock and passes each trick to the trick label.
/// </summary>
public class TrickScriptHelper : MonoBehaviour
{
    public ExecuteLabels labels;

    public void executeTrick(string trick)
    {
        labels.queueLabel(trick);
    }
}
