// Stand-in for the OpenIAB plugin's OnePF.Options: the settings passed to OpenIAB.init.
using System.Collections.Generic;

namespace OnePF
{
	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}
}
