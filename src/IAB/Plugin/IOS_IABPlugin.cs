/*
 * iOS billing backend built on OpenIAB, with the same flow as the Android backend. Initialize
 * saves the product IDs, hooks the billing-support events, maps SKUs, starts the library and
 * reports completion at once. Purchase attaches paired success and failure handlers. On the first
 * outcome, those handlers detach themselves, invoke the stored callback and clear it.
 */
using UnityEngine;
using OnePF;
using System;

namespace IAB.Plugin
{
    public class IOS_IABPlugin : IABPlugin
    {
        string[] _productIDs;
        Action<PurchaseState, string> onPurchaseCallback = null;


        public override void Initialize(PluginInitOptions options, Action<IABInitState, string> onInitializedCallback)
        {
            _productIDs = options.productIDs;

            OpenIABEventManager.billingNotSupportedEvent += OnBillingUnSupported;
            OpenIABEventManager.billingSupportedEvent += OnBillingSupported;

            MapSKU(options);

            InitOpenIAB(options);

            onInitializedCallback(IABInitState.Completed, null);
        }


        /// <summary>
        /// Uses the same timeouts, verify mode and search strategy as the Android backend, but sets
        /// no store keys.
        /// </summary>
        void InitOpenIAB(PluginInitOptions options)
        {
            /*
             *  Settings for custom params
             */
            var opts = new Options();
            opts.checkInventoryTimeoutMs = 20000;
            opts.discoveryTimeoutMs = 10000;
            opts.checkInventory = false;
            opts.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
            opts.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

            OpenIAB.init(opts);
        }

        /// <summary>
        /// Each product ID is mapped to itself under the iOS store name, so IDs pass through
        /// unchanged.
        /// </summary>
        void MapSKU(PluginInitOptions options)
        {
            foreach (var id in options.productIDs)
            {
                OpenIAB.mapSku(id, OpenIAB_iOS.STORE, id);
            }
        }

        /// <summary>
        /// The stored delegate is combined with +=; whichever outcome fires removes the handler
        /// pair again.
        /// </summary>
        public override void Purchase(string productID, Action<PurchaseState, string> onPurchaseCallback)
        {
            this.onPurchaseCallback += onPurchaseCallback;

            OpenIABEventManager.purchaseSucceededEvent += OnPurchaseComplete;
            OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;

            OpenIAB.purchaseProduct(productID, string.Empty);
        }


        void OnPurchaseComplete(Purchase purchase)
        {
            OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseComplete;
            OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;

            onPurchaseCallback(PurchaseState.Completed, purchase.Sku);

            onPurchaseCallback = null;
        }

        /// <summary>
        /// The error code is discarded; the description is passed to the callback.
        /// </summary>
        void OnPurchaseFailed(int errorCode, string errorDesc)
        {
            OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseComplete;
            OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;

            onPurchaseCallback(PurchaseState.Failed, errorDesc);

            onPurchaseCallback = null;
        }


        /// <summary>
        /// Queries inventory for the IDs saved in Initialize once the library reports billing
        /// support.
        /// </summary>
        void OnBillingSupported()
        {
            OpenIAB.queryInventory(_productIDs);
        }

        void OnBillingUnSupported(string errorMessage)
        {

        }
    }
}
