/*
 * Base contract for platform billing backends: initialize with options and a callback, and
 * purchase one product ID.
 */
using System;

namespace IAB.Plugin
{
    public abstract class IABPlugin 
    {
        public abstract void Initialize(PluginInitOptions options, Action<IABInitState, string> onInitializedCallback);
        public abstract void Purchase(string productID, Action<PurchaseState, string> onPurchaseCallback);
    }
}
