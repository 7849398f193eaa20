using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// This Purchase Class handles making purchases in the app. 
/// </summary>
public class Purchaser : IStoreListener{
	// Unity IAPs fields
	private static IStoreController m_StoreController;

	// our store extension provider
	private static IExtensionProvider m_StoreExtensionProvider;

	//  reference to instance
	public static Purchaser Instance { get; private set; }

	/// <summary>
	/// Each id is used both as the product id and as the store-specific id on Google Play and the
	/// Apple App Store. It must equal the matching constant in PurchaseFufill.
	/// </summary>
	public static string SUPPORTER = "early_support";
    public static string BASE_0 = "base_0";
    public static string BASE_1 = "base_1";
    public static string BASE_2 = "base_2";
    public static string BASE_3 = "base_3";
    public static string BASE_4 = "base_4";
	// delegate for something
	static System.Action<bool> vg;


	// Use this for initialization
	public void Start() {
		// do nothing if purchase controller has been initialized
		if (m_StoreController == null) {
			// The controller is static, so a later Purchaser skips setup. Instance keeps the first
			// object that called Start.
			InitializePurchasing();
		}
		// set the reference if this is null
		if (Instance == null) {
			// set reference to this
			Instance = this;
		}
		
	}

	public void InitializePurchasing() {


		// check if purchasing has been initialized
		if (IsInitialized()) {
			// if so, do nothing
			return;
		}

		// construct our new builder
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// all products in game:
		builder.AddProduct(SUPPORTER, ProductType.NonConsumable, new IDs {
			{ SUPPORTER, GooglePlay.Name },
			{ SUPPORTER, AppleAppStore.Name }
		});
        // Coin packs are Consumable so they can be bought again. The supporter item is
        // NonConsumable, so the store keeps ownership and it can be restored.
        builder.AddProduct(BASE_0, ProductType.Consumable, new IDs {
            { BASE_0, GooglePlay.Name },
            { BASE_0, AppleAppStore.Name }
        });
        builder.AddProduct(BASE_1, ProductType.Consumable, new IDs {
            { BASE_1, GooglePlay.Name },
            { BASE_1, AppleAppStore.Name }
        });
        builder.AddProduct(BASE_2, ProductType.Consumable, new IDs {
            { BASE_2, GooglePlay.Name },
            { BASE_2, AppleAppStore.Name }
        });
        builder.AddProduct(BASE_3, ProductType.Consumable, new IDs {
            { BASE_3, GooglePlay.Name },
            { BASE_3, AppleAppStore.Name }
        });
        builder.AddProduct(BASE_4, ProductType.Consumable, new IDs {
            { BASE_4, GooglePlay.Name },
            { BASE_4, AppleAppStore.Name }
        });


		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class's instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}
   
	/// <summary>
	/// Both references are set together only in OnInitialized, so this stays false until the
	/// asynchronous initialization succeeds.
	/// </summary>
	private bool IsInitialized() {
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
   
	// this is our function
	public void BuyProductID(Product product ) {
			// buy the product identified by its ID
			BuyProductID(product.definition.id);
	}

	// private buy product id function
	private void BuyProductID(string productId) {

		// If Purchasing has been initialized ...
		if (IsInitialized()) {

			// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
			Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // Buy the product, expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }

        }
        // Otherwise ...
        else {
            // ... report the fact Purchasing has not succeeded initializing yet, it's required each time the game is started.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    // Restore purchases previously made by this user. Not necesssary on some platforms such as Android and Mac app stores.
    // On some platforms the user will be prompted to enter credentials.
    public void RestorePurchases() {

        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
            // Restored products arrive through ProcessPurchase, so Fulfill runs again for each of
            // them.
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases.
            // Expect a confirmation response in the Action<bool> below.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    // called on successful initialization. the controller is the interface used to initiate purchases, extensions interface is for advanced stuff.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;

        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// On failure the references stay null, so every later buy or restore only logs "Not
    /// initialized". Nothing here retries.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    // Triggered when the user has a successful purchase 
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// Returning Complete tells Unity IAP the purchase is finished, so coins must be granted
		// before this returns. This needs a PurchaseFufill in the loaded scene.
		Object.FindObjectOfType<PurchaseFufill>().Fulfill(args.purchasedProduct);
		return PurchaseProcessingResult.Complete;
	}

	//  if a product fails to be purchased, or fails validation
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		// Also needs a PurchaseFufill in the scene; the failure reason decides whether the
		// supporter unlock is still granted.
		Object.FindObjectOfType<PurchaseFufill>().Failure(product, failureReason);
	}
	
}
