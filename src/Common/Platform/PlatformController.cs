/*
 * Decides the current platform in Awake and maps it to a connectivity test address. With
 * autodetect on, the running platform decides: iPhone, Android (which uses the configured
 * preference) or the Windows editor. With autodetect off, data.forcePlatform is used. Awake also
 * stores this instance in the static Instance, which CheckInternet reads.
 */
using UnityEngine;

namespace Common.Platform
{
    public class PlatformController : MonoBehaviour
    {
        public static PlatformController Instance { get; private set; }

        public PlatformData data;
        public PlatformType CurrentPlatform { get; private set; }

        public void Awake()
        {
            Instance = this;

            if (data.autodetect)
            {
                // Any other runtime platform leaves CurrentPlatform at its default value.
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        CurrentPlatform = PlatformType.IOS_AppStore;
                        break;
                    case RuntimePlatform.Android:
                        CurrentPlatform = data.preferedPlatformForAndroid;
                        break;
                    case RuntimePlatform.WindowsEditor:
                        CurrentPlatform = PlatformType.Windows_Editor;
                        break;
                }
            }
            else
            {
                CurrentPlatform = data.forcePlatform;
            }
        }

        public string GetConnectionString()
        {
            switch (CurrentPlatform)
            {
                case PlatformType.IOS_AppStore:
                    return TestConnectionAddress.IOS_APPSTORE;
                case PlatformType.Android_GooglePlay:
                    return TestConnectionAddress.ANDROID_GOOGLEPLAY;
                case PlatformType.Windows_Editor:
                    return TestConnectionAddress.WINDOWS_EDITOR;
                default:
                    // Platforms without a test address get an empty string, including any Android
                    // preference other than Google Play.
                    return string.Empty;
            };
        }
    }
}
