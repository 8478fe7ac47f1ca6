namespace IAB
{
    /// <summary>
    /// Inspector data of the IABController: the products and each platform's store settings.
    /// </summary>
    [System.Serializable]
    public class IABControllerData
    {
        public string[] productIDs;
        public AndroidStoreData[] androidStoreData;
        public IOSStoreData iosStoreData;
    }
}
