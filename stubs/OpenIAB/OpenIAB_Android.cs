// Stand-in for the OpenIAB plugin's OnePF.OpenIAB_Android: the Android store names.
namespace OnePF
{
	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
		public const string STORE_YANDEX = "com.yandex.store";
	}
}
