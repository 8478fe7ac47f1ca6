/*
 * Holds serializable per-store settings. StoreData is an empty base, so Android, iOS and WebGL
 * entries can share one options field typed as StoreData arrays.
 */
using System;

namespace IAB
{
    public abstract class StoreData
    {

    }

    [Serializable]
    public class AndroidStoreData : StoreData
    {
        public AndroidMarketType type;
        public string publicKey;
        public string appSKU;
    }

    [Serializable]
    public class IOSStoreData : StoreData
    {
        public string iTunesSharedSecret;
        public string appSKU;
    }

    [Serializable]
    public class WebGLStoreData : StoreData
    {
        public WebGLPlatform platform;
    }
}
