/*
 * A card asset that records only whether it has been purchased.
 */
using UnityEngine;

public class Card : ScriptableObject
{
    public bool purchased;
}
