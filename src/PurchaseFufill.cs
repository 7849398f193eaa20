/*
 * Applies the effects of a store purchase. Fulfill maps the product ID to a coin grant or to the
 * supporter flag, then saves. Failure acts only for the supporter product, and only when the store
 * reports a duplicate transaction, in which case it restores the flag. Awake finds the GameManager
 * on the object tagged AudioManager and starts a Purchaser if none exists. That Purchaser's store
 * callbacks look up this component and call these two methods.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// This Script Fulfills the Purchase of a product. 
/// </summary>
public class PurchaseFufill : MonoBehaviour {
	/// <summary>
	/// These IDs must match the strings Purchaser registers with the store, because both switches
	/// compare them against product.definition.id.
	/// </summary>
	public const string SUPPORTER = "early_support";
    public const string BASE_0 = "base_0";
    public const string BASE_1 = "base_1";
    public const string BASE_2 = "base_2";
    public const string BASE_3 = "base_3";
    public const string BASE_4= "base_4";

    // reference to the audio manager
    GameManager manager;
    public PanelManager levelManager;
    public void Awake() {
        manager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<GameManager>();
        // Purchaser assigns Instance only inside Start, so calling Start here both begins store
        // initialization and registers the instance. Later Awakes then skip this step.
        if (Purchaser.Instance == null) new Purchaser().Start();
    }
    // what to do after a purchase has been fulfilled
    public void Fulfill(Product product) {
        // check if we have a product
        if (product != null) {
			// switch
			switch (product.definition.id) {
				// early supporter
				case SUPPORTER:
					// set boolean to true
					StaticVariables.earlySupporter = true;
					// refresh system
					manager.purchaseSupport();
                    levelManager.purchasedSupport();
					break;
				case BASE_0:
                        StaticVariables.coins += 250000;
						break;
				case BASE_1:
                        StaticVariables.coins += 750000;
						break;
                case BASE_2:
                        StaticVariables.coins += 1500000;
					break;
                case BASE_3:
                        StaticVariables.coins += 10000000;
					break;
                case BASE_4:
                        StaticVariables.coins += 50000000;
						break;
				default:
					Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
					break;
			}
			// This runs for every non-null product, unrecognized IDs included, so each coin grant
			// is persisted right away.
			manager.saveData();
		}
	}

	public void Failure(Product product, PurchaseFailureReason reason) {
		if (product != null) {
			// switch
			switch (product.definition.id) {
				// early supporter
				case SUPPORTER:
					// A duplicate transaction on the non-consumable is treated as proof of
					// ownership. Unlike Fulfill, this path neither notifies levelManager nor
					// saves.
					if (reason == PurchaseFailureReason.DuplicateTransaction) {
						StaticVariables.earlySupporter = true;
						manager.purchaseSupport();
					}
					break;
                case BASE_0:
					break;
				case BASE_1:
					break;
				case BASE_2:
					break;
                case BASE_3:
					break;
                case BASE_4:
					break;
				default:
					Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
					break;
			}
		}
	}

}
