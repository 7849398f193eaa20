/*
 * Forwards an animation-complete call to ExecuteLabels so the next label runs.
 */
using UnityEngine;

public class LabelHelper : MonoBehaviour
{
    public ExecuteLabels exeLabels;
    
    public void animationComplete() { 
        exeLabels.executeNext();
    }

}
