using UnityEngine;

[CreateAssetMenu(fileName = "Cards/LevelCard")]
public class LevelCard : Card
{
    /// <summary>
    /// Scene index that this card loads.
    /// </summary>
    public int sceneLoader;

}
