/*
 * Lists the store platforms and the editor as distinct values.
 */
namespace Common.Platform {
    public enum PlatformType {
        IOS_AppStore,
        Android_GooglePlay,
        Android_Amazon,
        Android_YandexMarket,
        Windows_Editor
    }
}
