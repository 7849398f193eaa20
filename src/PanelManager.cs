using UnityEngine;

/// <summary>
/// Holds one menu panel's cards; registers with the GameManager as its level or car panel.
/// </summary>
public class PanelManager : MonoBehaviour
{
    public DisplayCard[] cards;

    void Awake()
    {
        if (cards[0].card is LevelCard)
            GameManager.instance.setLevelPanel(this);
        else
            GameManager.instance.setCarPanel(this);
    }

    public void updateCards()
    {
        foreach (DisplayCard display in cards)
        {
            GameManager.instance.getUpdatedCard(display.card);
        }
    }

    /// <summary>
    /// A supporter gets every level: each level's record is marked purchased and saved.
    /// </summary>
    public void purchasedSupport()
    {
        foreach (DisplayCard display in cards)
        {
            LevelInfo info = GameManager.instance.requestLevelInfo((LevelCard)display.card);
            info.purchased = true;
            GameManager.instance.saveLevelInfo(info.ToString());
        }
        updateCards();
    }
}
