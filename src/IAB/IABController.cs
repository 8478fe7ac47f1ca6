/*
 * Picks and initializes a billing plugin when this component wakes, then forwards purchase
 * requests to it. Awake runs Init, which builds the plugin from the serialized data through the
 * initializer. PurchaseItem dereferences the plugin field, so it must not be called before Init
 * has run.
 */
using UnityEngine;
using UnityEngine.UI;
using IAB.Plugin;
using IAB.Plugin.Initializer;

namespace IAB
{
    public class IABController : MonoBehaviour
    {
        public IABControllerData data;

        /// <summary>
        /// Set only by Init; PurchaseItem calls through it without a null check.
        /// </summary>
        private IABPlugin plugin;

        private void Awake()
        {
            /*
             *  Init Plugin
             */
            Init(OnInitCallback);
        }

        public void Init(System.Action<IABInitState, string> onInitCallback)
        {
            /*
             *  Select Plugin & Init
             */
            plugin = new IABPluginInitializer().Initialize(data, onInitCallback);
        }

        private void OnInitCallback(IABInitState state, string errorDesc)
        {
            if (state == IABInitState.Completed)
            {
                Debug.Log("IAB Initialized Successful !!!");
            }
        }

        public void PurchaseItem(string itemId, System.Action<PurchaseState, string> onPurchasedCallback)
        {
            plugin.Purchase(itemId, onPurchasedCallback);
        }
    }
}
