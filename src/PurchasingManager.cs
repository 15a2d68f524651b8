/*
 * Wraps Unity IAP for consumable products and acts as its IStoreListener. Awake registers each ID
 * from the serialized list, mapped to Google Play, and starts initialization; OnInitialized stores
 * the controller and extensions. One pending callback is kept from BuyConsumable until the result
 * is known: true from ProcessPurchase, or false from OnPurchaseFailed or from BuyProductID when
 * the store is not ready or the product is unavailable. Each path clears the callback after
 * calling it, so it fires at most once per purchase.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class PurchasingManager : Singleton<PurchasingManager>, IStoreListener
{
    /// <summary>
    /// These fields are static, so they are shared by every instance; IsInitialized needs both
    /// fields, and only OnInitialized sets them.
    /// </summary>
    private static IStoreController _storeController;
    private static IExtensionProvider _storeExtensionProvider;

    [SerializeField]
    private List<string> kProductCodeGooglePlayConsumable = new List<string>();

    private Action<bool> purchaingCallback;

    protected override void Awake()
    {
        base.Awake();

        InitializePurchasing();
    }

    private void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < kProductCodeGooglePlayConsumable.Count; i++)
        {
            // The Google Play store ID is the same string as the product ID.
            builder.AddProduct(kProductCodeGooglePlayConsumable[i], ProductType.Consumable, new IDs() { { kProductCodeGooglePlayConsumable[i], "GooglePlay" } });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return _storeController != null && _storeExtensionProvider != null;
    }

    /// <summary>
    /// The index must be valid for the list. A new call replaces any earlier pending callback, and
    /// the replaced callback is never called.
    /// </summary>
    public void BuyConsumable(int index, Action<bool> callback)
    {
        purchaingCallback = callback;
        BuyProductID(kProductCodeGooglePlayConsumable[index]);
    }

    private void BuyProductID(string productId)
    {
        if(IsInitialized())
        {
            Product product = _storeController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                _storeController.InitiatePurchase(product);
            }
            else
            {
                if(purchaingCallback != null)
                {
                    purchaingCallback(false);
                    purchaingCallback = null;
                }
            }
        }
        else
        {
            if (purchaingCallback != null)
            {
                purchaingCallback(false);
                purchaingCallback = null;
            }
        }
    }

    /// <summary>
    /// Does nothing if initialization has not finished, and restores only on iPhone or macOS
    /// players; on other platforms the callback is not called.
    /// </summary>
    public void RestorePurchases(Action<bool> callback = null)
    {
        if (!IsInitialized())
        {
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions(result =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _storeController = controller;
        _storeExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    /// <summary>
    /// Returns Complete for every product, listed or not, so the store treats each transaction as
    /// finished; the pending callback gets true only when the product ID is in the list.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        for (int i = 0; i < kProductCodeGooglePlayConsumable.Count; i++)
        {
            if (String.Equals(args.purchasedProduct.definition.id, kProductCodeGooglePlayConsumable[i], StringComparison.Ordinal))
            {
                if (purchaingCallback != null)
                {
                    purchaingCallback(true);
                    purchaingCallback = null;
                }

                return PurchaseProcessingResult.Complete;
            }
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (purchaingCallback != null)
        {
            purchaingCallback(false);
            purchaingCallback = null;
        }
    }
}
