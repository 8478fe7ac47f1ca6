/*
 * Inspector settings for PlatformController: whether to detect the platform, which platform to
 * force otherwise, and which platform type an Android device maps to.
 */
using System;

namespace Common.Platform
{
    [Serializable]
    public class PlatformData
    {
        public PlatformType forcePlatform = default(PlatformType);
        public PlatformType preferedPlatformForAndroid = default(PlatformType);
        public bool autodetect = true;
    }
}
