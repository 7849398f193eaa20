using UnityEngine;

/// <summary>
/// Sits on a card's button and holds the card it shows.
/// </summary>
public class DisplayCard : MonoBehaviour
{
    public Card card;
}
