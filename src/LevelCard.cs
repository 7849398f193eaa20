/*
 * Card asset that adds the scene index LevelInfo copies as sceneIndex.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Cards/LevelCard")]
public class LevelCard : Card
{
    public int sceneLoader;

}
