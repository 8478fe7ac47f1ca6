/*
 * Android billing backend built on the OpenIAB library. Initialize saves the product IDs,
 * subscribes to the billing-support events, registers per-store SKU mappings, then configures and
 * starts the library. Purchase attaches a success handler and a failure handler for the pending
 * purchase; whichever fires first detaches both, invokes the stored callback and clears it. When
 * the library signals billing support, the inventory for the saved product IDs is queried.
 */
using UnityEngine;
using OnePF;
using System;

namespace IAB.Plugin
{
    public class Android_IABPlugin : IABPlugin
    {
        /// <summary>
        /// Kept for the inventory query fired from the billing-supported event.
        /// </summary>
        string[] _productIDs;
        /// <summary>
        /// Callback of the purchase in flight; set to null after either outcome handler runs.
        /// </summary>
        Action<PurchaseState, string> onPurchaseCallback = null;


        public override void Initialize(PluginInitOptions options, Action<IABInitState, string> onInitializedCallback)
        {
            _productIDs = options.productIDs;

            OpenIABEventManager.billingNotSupportedEvent += OnBillingUnSupported;
            OpenIABEventManager.billingSupportedEvent += OnBillingSupported;

            MapSKU(options);

            InitOpenIAB(options);

            // Completion is reported right after the init call, without waiting for the
            // billing-support events.
            onInitializedCallback(IABInitState.Completed, null);
        }


        void InitOpenIAB(PluginInitOptions options)
        {
            /*
             *  Settings for custom params
             */
            var opts = new Options();
            // Timeouts are in milliseconds, so 20 s for inventory checks and 10 s for store
            // discovery; no inventory check is run at start.
            opts.checkInventoryTimeoutMs = 20000;
            opts.discoveryTimeoutMs = 10000;
            opts.checkInventory = false;
            opts.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;

            /*
            *   Creating store keys for each android store name
            */
            var storeKeys = new System.Collections.Generic.Dictionary<string, string>();

            // Only Google Play and Yandex entries yield a key, and other market types are skipped.
            // Dictionary.Add throws if two entries have the same market type.
            foreach (AndroidStoreData store in options.storeData)
            {
                switch (store.type)
                {
                    case AndroidMarketType.GooglePlay:

                        storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, store.publicKey);

                        break;

                    case AndroidMarketType.YandexMarket:

                        storeKeys.Add(OpenIAB_Android.STORE_YANDEX, store.publicKey);

                        break;
                }
            }

            opts.storeKeys = storeKeys;

            /*
             *  At first OpenIAB check all installed market apps
             *  and than will got the best one for billing
             */
            opts.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

            OpenIAB.init(opts);
        }

        /// <summary>
        /// For every product ID and every configured store, one mapping call is made, so 3 products
        /// and 2 stores give 6 calls. Arguments are the store's appSKU, the store name and the
        /// product ID, in that order.
        /// </summary>
        void MapSKU(PluginInitOptions options)
        {
            foreach (var id in options.productIDs)
            {
                foreach (AndroidStoreData s in options.storeData)
                {
                    switch (s.type)
                    {
                        case AndroidMarketType.GooglePlay:

                            OpenIAB.mapSku(s.appSKU, OpenIAB_Android.STORE_GOOGLE, id);

                            break;

                        case AndroidMarketType.YandexMarket:

                            OpenIAB.mapSku(s.appSKU, OpenIAB_Android.STORE_YANDEX, id);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handlers are attached on each call and removed when either fires, so they stay attached
        /// only while a purchase is pending. The callback is combined into the stored delegate with
        /// +=.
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

            // Reports the SKU taken from the library's purchase record.
            onPurchaseCallback(PurchaseState.Completed, purchase.Sku);

            onPurchaseCallback = null;
        }

        void OnPurchaseFailed(int errorCode, string errorDesc)
        {
            OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseComplete;
            OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;

            // The numeric error code is dropped; only the description reaches the caller.
            onPurchaseCallback(PurchaseState.Failed, errorDesc);

            onPurchaseCallback = null;
        }


        /// <summary>
        /// Raised by the library once billing is available; queries inventory for the IDs saved in
        /// Initialize.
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
