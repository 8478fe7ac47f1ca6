/*
 * Editor backend that completes every step at once. Init reports completed, and each purchase
 * reports completed with the requested product ID, with no store involved.
 */
using IAB.Plugin;
using System;

namespace IAB.Plugin
{
    public class UnityEditor_IABPlugin : IABPlugin
    {
        #region IABPlugin implementation
        public override void Initialize(PluginInitOptions initOptions, Action<IABInitState, string> onInitCallback)
        {
            /*
             *  Invoked when Editor complete IAB Init
             */
            onInitCallback(IABInitState.Completed, null);
        }

        /// <summary>
        /// The callback runs synchronously, before Purchase returns.
        /// </summary>
        public override void Purchase(string productID, Action<PurchaseState, string> onPurchasedCallback)
        {
            /*
             *  Invoked when Editor complete Purchase
             */
            onPurchasedCallback(PurchaseState.Completed, productID);
        }
        #endregion
    }
}
