using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Sells three consumable diamond packs and a non-consumable ad removal through Unity IAP. It
/// routes result messages to on-screen text objects.
/// </summary>
public class InAppPurchase : MonoBehaviour, IStoreListener
{
    // Start is called before the first frame update
    void Start()
    {
        // The controller is static, so any later instance of this component skips setup once one
        // has initialized. After OnInitializeFailed it stays null, and a new Start tries again.
        if (m_StoreController == null)
        {
            // Begin to configure our connection to IAP
            InitializePurchasing();        
        }
    }

    public static string kProductIDConsumable1 = "plexroll.diamonds1";
    public static string kProductIDConsumable2 = "plexroll.diamonds2";
    public static string kProductIDConsumable3 = "plexroll.diamonds3";
    /// <summary>
    /// The iOS string is also the general product id used in AddProduct and BuyProductID. Each
    /// Android id is registered only as the Google Play store-specific id of the same product.
    /// </summary>
    public static string kProductIDConsumable1_ios = "plexroll.diamonds1"; // bundle id - IOS
    public static string kProductIDConsumable2_ios = "plexroll.diamonds2"; // bundle id - IOS
    public static string kProductIDConsumable3_ios = "plexroll.diamonds3"; // bundle id - IOS
    public static string kProductIDConsumable1_android = "plexroll.d1"; // Android
    public static string kProductIDConsumable2_android = "plexroll.d2"; // Android
    public static string kProductIDConsumable3_android = "plexroll.d3"; // Android
    public static string kProductIDRemoveADS = "plexroll.removeads";

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.    

    private static System.Action<bool> ap;

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
        // Create a builder, first passing in the suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductIDConsumable1_ios, ProductType.Consumable, new IDs(){
            {kProductIDConsumable1_ios, AppleAppStore.Name},
            {kProductIDConsumable1_android, GooglePlay.Name}
    
        } );
        builder.AddProduct(kProductIDConsumable2_ios, ProductType.Consumable, new IDs(){
            {kProductIDConsumable2_ios, AppleAppStore.Name},
            {kProductIDConsumable2_android, GooglePlay.Name}
    
        } );
        builder.AddProduct(kProductIDConsumable3_ios, ProductType.Consumable, new IDs(){
            {kProductIDConsumable3_ios, AppleAppStore.Name},
            {kProductIDConsumable3_android, GooglePlay.Name}
    
        } );
        // This product has no store-specific ids, so its general id is used on every store.
        builder.AddProduct(kProductIDRemoveADS, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void BuyDiamonds1()
    {
       // Only a DeviceOS of exactly "1" selects the iOS id. Any other value, including null or
       // empty, selects the Android id.
       if (GetComponent<Database>().DeviceOS == "1")
       {
        BuyProductID(kProductIDConsumable1_ios);
       }
       else
       {
        BuyProductID(kProductIDConsumable1_android);
       }
    }
    public void BuyDiamonds2()
    {
       if (GetComponent<Database>().DeviceOS == "1")
       {
        BuyProductID(kProductIDConsumable2_ios);
       }
       else
       {
        BuyProductID(kProductIDConsumable2_android);
       }
    }
    public void BuyDiamonds3()
    {
       if (GetComponent<Database>().DeviceOS == "1")
       {
        BuyProductID(kProductIDConsumable3_ios);
       }
       else
       {
        BuyProductID(kProductIDConsumable3_android);
       }
    }
    public void RemoveAdverts()
    {
       // A value of 1 means the removal was already granted. Then a message is shown instead of
       // starting a second purchase.
       if (GetComponent<Adverts>().RemoveAdverts != 1)
       {
              BuyProductID(kProductIDRemoveADS);       }
       else
       {
        // Every text update in this class is skipped when the screen width is one of these four
        // values. On those widths the player gets no message at all.
        if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
        {
            // When a SettingsPanel exists, messages go to the restore text. Otherwise they go to
            // the store text, and both objects are found by name each time.
            if(GameObject.Find("SettingsPanel") == null)
            {
                GameObject.Find("StoreErrorCode").GetComponent<Text>().color = Color.green;
                GameObject.Find("StoreErrorCode").GetComponent<Text>().text = "YOU ALREADY HAVE PURCHASED THE ITEM";
            }
            else
            {
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().color = Color.green;
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().text = "YOU ALREADY HAVE PURCHASED THE ITEM";
            }
        }
       }
    }
    /// <summary>
    /// This only starts a purchase. The outcome arrives later in ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Or ... the transaction failed
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                        if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
                        {
                            if(GameObject.Find("SettingsPanel") == null)
                            {
                                GameObject.Find("StoreErrorCode").GetComponent<Text>().color = Color.red;
                                GameObject.Find("StoreErrorCode").GetComponent<Text>().text = "THE PRODUCT DOESNT EXIST";
                            }
                            else
                            {
                                GameObject.Find("RestoreErrorCode").GetComponent<Text>().color = Color.red;
                                GameObject.Find("RestoreErrorCode").GetComponent<Text>().text = "THE PRODUCT DOESNT EXIST";
                            }
                        }
            }
        }
        // Transaction failed
        else
        {
        if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
        {
            if(GameObject.Find("SettingsPanel") == null)
            {
                GameObject.Find("StoreErrorCode").GetComponent<Text>().color = Color.red;
                GameObject.Find("StoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS FAILED";
            }
            else
            {
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().color = Color.red;
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS FAILED";
            }
        }
        }
    }

    /// <summary>
    /// Both references are set together, which is exactly what IsInitialized checks.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    /// <summary>
    /// Each incoming product id matches at most one branch, either by its iOS or its Android
    /// string. Pack 1 grants 20 diamonds, pack 2 grants 50 and pack 3 grants 100.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {


        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1_ios, StringComparison.Ordinal) || String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1_android, StringComparison.Ordinal))
        {
            GetComponent<Shop>().Diamonds += 20;
            // The new balance is saved before the purchase is registered.
            GetComponent<Shop>().Save();
            // ProductCode is assigned before RegisterPurchase starts, and it always gets the
            // iOS-form id whichever store sent the purchase.
            GetComponent<Database>().ProductCode = "plexroll.diamonds1";
            StartCoroutine(GetComponent<Database>().RegisterPurchase());
            // Consumable successes always write to the store text, even when a SettingsPanel is
            // open.
            if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
            {
                GameObject.Find("StoreErrorCode").GetComponent<Text>().color = Color.green;
                GameObject.Find("StoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS SUCCESSFUL";
            }
        }
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2_ios, StringComparison.Ordinal) || String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2_android, StringComparison.Ordinal))
        {
            GetComponent<Shop>().Diamonds += 50;
            GetComponent<Shop>().Save();
            GetComponent<Database>().ProductCode = "plexroll.diamonds2";
            StartCoroutine(GetComponent<Database>().RegisterPurchase());
            if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
            {
                GameObject.Find("StoreErrorCode").GetComponent<Text>().color = Color.green;
                GameObject.Find("StoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS SUCCESSFUL";
            }
        }
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3_ios, StringComparison.Ordinal) || String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3_android, StringComparison.Ordinal))
        {
            GetComponent<Shop>().Diamonds += 100;
            GetComponent<Shop>().Save();
            GetComponent<Database>().ProductCode = "plexroll.diamonds3";
            StartCoroutine(GetComponent<Database>().RegisterPurchase());
            if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
            {
                GameObject.Find("StoreErrorCode").GetComponent<Text>().color = Color.green;
                GameObject.Find("StoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS SUCCESSFUL";
            }
        }
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDRemoveADS, StringComparison.Ordinal))
        {
            GetComponent<Adverts>().SetRemoveAdverts();
            GetComponent<Database>().ProductCode = "plexroll.removeads";
            StartCoroutine(GetComponent<Database>().RegisterPurchase());
            
        if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
        {
            if(GameObject.Find("SettingsPanel") == null)
            {
                GameObject.Find("StoreErrorCode").GetComponent<Text>().color = Color.green;
                GameObject.Find("StoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS SUCCESSFUL";
            }
            else
            {
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().color = Color.green;
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS SUCCESSFUL";
            }
        }

        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }
    /// <summary>
    /// Restoring runs only on iPhone and macOS players. Every other platform, and an uninitialized
    /// store, gets the failure text.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
            {
            GameObject.Find("RestoreErrorCode").GetComponent<Text>().color = Color.red;
            GameObject.Find("RestoreErrorCode").GetComponent<Text>().text = "FAILED TO RESTORE THE PURCHASES";
            }
            return; //  We are not initialized.
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem and begin the asynchronous process of restoring purchases.
            // Expect a confirmation response in the Action<bool> below, and ProcessPurchase if there are
            // previously purchased products to restore.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback only reports that restoring finished. Restored items reach the player
            // through ProcessPurchase, one call per product.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
                {

                // The callback result is shown in red, whether it is true or false.
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().color = Color.red;
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().text = "RESTORE PURCHASES CONTINUING: " + result + ". IF NO FURTHER MESSAGES, NO PURCHASES AVALIABLE TO RESTORE.";
                }
            });
        }
        // Otherwise ...
        else
        {
            if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
            {
            GameObject.Find("RestoreErrorCode").GetComponent<Text>().color = Color.red;
            GameObject.Find("RestoreErrorCode").GetComponent<Text>().text = "FAILED TO RESTORE THE PURCHASES";
            }
        }
    }

    /// <summary>
    /// The store's reason is appended directly after the fixed text, with no separator.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (Screen.width != 2048 && Screen.width != 1668 && Screen.width != 1536 && Screen.width != 768)
        {
            if(GameObject.Find("SettingsPanel") == null)
            {
                GameObject.Find("StoreErrorCode").GetComponent<Text>().color = Color.red;
                GameObject.Find("StoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS FAILED" + failureReason.ToString();
            }
            else
            {
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().color = Color.red;
                GameObject.Find("RestoreErrorCode").GetComponent<Text>().text = "THE PURCHASE WAS FAILED" + failureReason.ToString();
            }
        }
    }
}
