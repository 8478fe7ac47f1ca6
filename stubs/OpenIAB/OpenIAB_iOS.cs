// Stand-in for the OpenIAB plugin's OnePF.OpenIAB_iOS: the App Store name.
namespace OnePF
{
	public static class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}
}
