using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside the CoinScore text and counts the coins earned in this run.
/// </summary>
public class UpdateCoins : MonoBehaviour
{
    public int coinsEarned;

    public void addCoins(int amount, bool save)
    {
        coinsEarned += amount;
        StaticVariables.coins += amount;
        GetComponent<Text>().text = string.Format("{0:N0}", coinsEarned);
        if (save)
        {
            GameManager.instance.saveData();
        }
    }
}
