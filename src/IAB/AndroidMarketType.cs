/*
 * Two Android market choices; GooglePlay has the value 0.
 */
namespace IAB
{
    public enum AndroidMarketType
    {
        GooglePlay, YandexMarket
    }
}
