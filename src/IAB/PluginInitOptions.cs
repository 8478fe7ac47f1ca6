namespace IAB
{
    /// <summary>
    /// What a billing plugin is initialized with: the products and the platform's store data.
    /// </summary>
    public class PluginInitOptions
    {
        public string[] productIDs;
        public StoreData[] storeData;
    }
}
