/*
 * Chooses a billing backend by the running platform and fills the init options from the controller
 * data. It then initializes that backend with the caller's callback and returns it.
 */
using UnityEngine;
using System;

namespace IAB.Plugin.Initializer
{
    public class IABPluginInitializer 
    {
        public virtual IABPlugin Initialize(IABControllerData data, Action<IABInitState, string> onInitCallback)
        {
            IABPlugin pluginInstance = null;
            
            PluginInitOptions initOptions = new PluginInitOptions();
            // Product IDs are shared by all platforms; the store data set below depends on the
            // platform.
            initOptions.productIDs = data.productIDs;

            switch (Application.platform)
            {
                case RuntimePlatform.Android:

                    pluginInstance = new Android_IABPlugin();

                    initOptions.storeData = data.androidStoreData;

                    break;


                case RuntimePlatform.IPhonePlayer:

                    pluginInstance = new IOS_IABPlugin();

                    // iOS has a single store entry, so it is wrapped in a one-element array.
                    initOptions.storeData = new StoreData[] { data.iosStoreData };

                    break;

                case RuntimePlatform.WebGLPlayer:

                    break;

                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:

                    // Editor backends get no store data, so that option field stays unset.
                    pluginInstance = new UnityEditor_IABPlugin();

                    break;
            }

            pluginInstance.Initialize(initOptions, onInitCallback);

            return pluginInstance;
        }
    }
}
